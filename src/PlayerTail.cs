/*
 * Blocks Player rotation while a PlayerCollider-tagged collider overlaps this trigger, and
 * restores it on exit.
 */
using UnityEngine;

public class PlayerTail : MonoBehaviour 
{
	void OnTriggerEnter(Collider collide)
	{
		if (collide.tag == "PlayerCollider")
			Player.allowRotation = false;
	}
	
	void OnTriggerExit(Collider collide)
	{
		if (collide.tag == "PlayerCollider")
			Player.allowRotation = true;
	}
}
