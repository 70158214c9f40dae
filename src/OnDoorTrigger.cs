using UnityEngine;

/// <summary>
/// On door trigger. This script craetes a doors that open when player exits from a certain level.
/// </summary>
public class OnDoorTrigger : MonoBehaviour 
{
	/// <summary>
	/// Static, so doorOpen and doorClose apply to every door; doorOpen still opens only the door
	/// the player collided with.
	/// </summary>
	public static bool doorOpen = false;	// Are the doors open?

	private Transform doorA;
	private Transform doorB;

	public static bool doorClose;			// Should i close the door?

	public bool openThisDoor;				// Opens THIS door

	public float doorOpenSpeed = 0.65f;		// Doors open speed

	void Start () {
		// Speeds below 0.65 are raised to 0.65, so doors cannot be slowed below that.
		if(doorOpenSpeed < 0.65f)
			doorOpenSpeed = 0.65f;		// If i forgot to set open speed
		// Needs children named Door_A and Door_B; without them the Translate calls below throw.
		doorA = transform.Find("Door_A");// Get objects
		doorB = transform.Find("Door_B");
	}

	void LateUpdate(){
		if(doorOpen && gameObject == Player.collidedGameObject)								// Open the door
		{
			// Only door A's height is checked, so door B moves in step with A and is assumed to
			// start level with it.
			if(doorA.transform.localPosition.y <= 2.9f)
			{
				doorA.transform.Translate(Vector3.forward * doorOpenSpeed * Time.deltaTime);// Need Y axis only to move, so i use 'forward'
				doorB.transform.Translate(Vector3.forward * doorOpenSpeed * Time.deltaTime);// b/c object orientation differs from places
			}
		}
		
		if(doorClose)																		// Close the door
		{
			// Closing stops once door A drops below local y 1.5; opening stops above 2.9.
			if(doorA.transform.localPosition.y >= 1.5f)
			{
				doorA.transform.Translate(-Vector3.forward * doorOpenSpeed * Time.deltaTime);// 'backward'
				doorB.transform.Translate(-Vector3.forward * doorOpenSpeed * Time.deltaTime);
			}
		}

		// openThisDoor opens just this door without the shared flags. If a close runs too, the two
		// moves cancel each other.
		if(openThisDoor)																	// Open this door when player enters
		{
			if(doorA.transform.localPosition.y <= 2.9f)
			{
				doorA.transform.Translate(Vector3.forward * doorOpenSpeed * Time.deltaTime);
				doorB.transform.Translate(Vector3.forward * doorOpenSpeed * Time.deltaTime);
			}
		}
	}
}
