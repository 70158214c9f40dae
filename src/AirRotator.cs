/*
 * Each frame, turns the player's body by rotateSpeed degrees about Z while a left or right rotator
 * flag is set, then clears that flag.
 */
using UnityEngine;

public class AirRotator : MonoBehaviour
{
	public float rotateSpeed = 1f;

	void Update () 
	{
		ShipRotator();
	}

	void ShipRotator () 
	{
		if (Player.enterAirRotator_left)
		{
			Player.playerRigidbody.transform.Rotate(-Vector3.forward * rotateSpeed);
			Player.enterAirRotator_left = false;
		}
		else if (Player.enterAirRotator_right)
		{
			Player.playerRigidbody.transform.Rotate(Vector3.forward * rotateSpeed);
			Player.enterAirRotator_right = false;
		}
	}
}
