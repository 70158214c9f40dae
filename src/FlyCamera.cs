using UnityEngine;

public class FlyCamera : MonoBehaviour 
{
	public float spd;
	
	void Start()
	{
		// Scales by the first frame's delta only, so the speed is fixed from then on and does not
		// track frame rate.
		spd = spd * Time.deltaTime;
	}
	
	void Update () 
	{
		// The keys gate the movement, but the amount comes from the input axis, so smoothing still
		// applies.
		if ( Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S)) 
			transform.Translate ( Input.GetAxis ("Vertical") * Vector3.up * spd);

		if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D)) 
			transform.Translate ( Input.GetAxis ("Horizontal")* Vector3.right * spd);
	}
}
