using UnityEngine;

[AddComponentMenu("RallaDor/Effects Engine")]

public class EffectsEngine : MonoBehaviour 
{
	// Levitate Variables
	public bool levitatiOn;						// On/off flag
	public float levitationDistance;			// In what range it should move
	private float _objStartPosition;			// Position of the GameObject on start
	private float _objCurrPosition;				// Position while movinng the GameObject
	private float _objEndPosition;				// Distance of the movemnt
	private bool _objMoveUP;					// Flag whether levitation are going up or down
	private float _randomSpeed;					// Random speed variable

	// Parallax variables
	public bool parallaxOn;						// On/off flag
	public Transform parallaxLayer1;			// First object to move (closer)
	public Transform parallaxLayer2;			// Second object to move (farther)
	public float offset_x;						// Second oject X position
	public float offset_y;						// Second object Y position
	private float layer1ScaleFactor = 0.25f;	// Scaling factor of the first object (smaller)
	private float layer2ScaleFactor = 0.5f;		// Scaling factor of the second object (bigger)
	public float layer1Depth = 10.0f;			// Depths of images like in the real world
	public float layer2Depth = 20.0f;
	
	private void Start()
	{
		if(levitatiOn)								// If levitation is on
		{
			// Divisor for the movement step: with 4.7–5.0, speed is about 0.2 units per second,
			// slightly different per object.
			_randomSpeed = Random.Range(4.7f, 5.0f);// Random foat from 4.7 t0 5
			_objMoveUP = true;							// Set flag to 'move up'
			// A zero distance would make start and end equal and flip direction every frame, so
			// 0.1 is used instead.
			if(levitationDistance == 0) 			// If i don't specify levitation distance
				levitationDistance = 0.1f;			// Set to 0.1
			// Bounds are fixed at Start; moving the object later does not move the band it floats
			// in.
			_objStartPosition = gameObject.transform.position.y;		// Store object positions
			_objEndPosition = gameObject.transform.position.y + levitationDistance;		// Store object + levitation distance	
		}
	}

	private void Update() 
	{
		if(levitatiOn) Levitation();			// If ON, run levitation
		if(parallaxOn) Parallax();				// If ON, run Parallax
	}

	
	/* Levitation script for floating spaceships and particles */
	private void Levitation() 
	{

		// Reads world Y, but Translate below moves in local space, so bounds assume an unrotated
		// object.
		_objCurrPosition = gameObject.transform.position.y;		// Constantly getting & setting object position
		
		if(levitatiOn)											// If levitation on
		{
			if(!_objMoveUP) 									// If object shoudln't move up, move down
			{
				// Direction flips once the bound is crossed, so each cycle can overshoot by one
				// frame's step.
				if(_objCurrPosition > _objStartPosition)		// If current object position is < starting position 
				gameObject.transform.Translate(-Vector3.up * Time.deltaTime/_randomSpeed);		// Move down
				else											// Once object won't move-> call function to move UP
					_objMoveUP = true;							// Set flag to move UP
			}
			
			else if(_objMoveUP == true)								// If object should move UP
			{
				if(_objCurrPosition < _objEndPosition) 			// If current object position is > end position 
				gameObject.transform.Translate(Vector3.up * Time.deltaTime/_randomSpeed); // Move UP
				else 											// Once object won't move-> call function to move DOWN
					_objMoveUP = false;							// Set flag to move DOWN
			}

		}
	}


	private void Parallax() // Parallax background script for spaceships
	{
		if(parallaxLayer1 != null)  // If Layer 1 isn't empty
		{
			// Layer position is the camera offset scaled by a quarter, depth included: camera x 8,
			// offset 0 gives x 2, z 2.5.
			parallaxLayer1.position = new Vector3(
				(this.GetComponent<Camera>().transform.position.x - offset_x),
				(this.GetComponent<Camera>().transform.position.y - offset_y), layer1Depth)*layer1ScaleFactor;		// Parallax functionality calculations 
		}
		if(parallaxLayer2 != null)  // If Layer 2 isn't empty
		{
			// Same formula at half scale, so this layer follows the camera twice as fast: camera x
			// 8 gives x 4, z 10.
			parallaxLayer2.position = new Vector3(
				(this.GetComponent<Camera>().transform.position.x - offset_x),
				(this.GetComponent<Camera>().transform.position.y - offset_y), layer2Depth)*layer2ScaleFactor;		// Parallax functionality calculations 
		}
	}
}
