/*
 * Each frame, moves this object to the target's position plus a fixed x/y offset, keeping the
 * target's z.
 */
using UnityEngine;

public class FollowingBalloon : MonoBehaviour {
	
	Transform thisTransform;
	public Transform target;
	LevelLogic LL;
	
	public float xOffset = 0.5f;
	public float yOffset = 0.5f;
	
	void Start ()
	{
		thisTransform = transform;		
	}
	
	void Update ()
	{		
		thisTransform.position = target.position + new Vector3(xOffset, yOffset, 0);
	}
}
