using UnityEngine;

public class FlyCamera : MonoBehaviour 
{
	public float spd;
	
	void Update () 
	{
		// The keys gate the movement, but the amount comes from the input axis, so smoothing still
		// applies. Each frame's delta scales it, so the speed does not track frame rate.
		if ( Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S)) 
			transform.Translate ( Input.GetAxis ("Vertical") * Vector3.up * spd * Time.deltaTime);

		if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D)) 
			transform.Translate ( Input.GetAxis ("Horizontal")* Vector3.right * spd * Time.deltaTime);
	}
}
