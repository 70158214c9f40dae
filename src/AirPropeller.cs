using UnityEngine;

/// <summary>
/// Pushes the ship in the direction the propeller faces when the player enters its air trigger.
/// </summary>
public class AirPropeller : MonoBehaviour 
{
	public static float airSpeed = 0.05f;
	private Transform airPropeller;

	void Update () 
	{
		// Clearing enterAirTrigger applies the force once per trigger event. If no branch matches,
		// the flag is left set.
		if (Player.enterAirTrigger)
		{
			airPropeller = Player.collidedGameObject.transform.parent;

			if (airPropeller != null)
			{
				// The direction comes from the parent's Z angle, rounded so float drift still
				// matches (359.99 reads as 0): 0 means right, 270 down, other angles of 180 or more
				// left, and 90 up. For example, 200 pushes left. The 270 check must stay before the
				// >=180 one.
				float angleZ = Mathf.Round(airPropeller.transform.eulerAngles.z) % 360;
				if (angleZ == 0)
				{
					Player.playerRigidbody.AddForce(Vector3.right * airSpeed);
					Player.enterAirTrigger = false;
				}
				else if (angleZ == 270)
				{
					Player.playerRigidbody.AddForce(-Vector3.up * airSpeed);
					Player.enterAirTrigger = false;
				}
				else if (angleZ >= 180)
				{
					Player.playerRigidbody.AddForce(-Vector3.right * airSpeed);
					Player.enterAirTrigger = false;
				}
				else if (angleZ == 90)
				{
					Player.playerRigidbody.AddForce(Vector3.up * airSpeed);
					Player.enterAirTrigger = false;
				}
			}
			else
			{
				Player.enterAirTrigger = false;
			}
		}
	}
}
