/*
 * Every frame resets this object's world rotation to zero, undoing any turn.
 */
using UnityEngine;

public class LockObjRot : MonoBehaviour {
	
	void Update () 
	{
		transform.eulerAngles = new Vector3(0,0,0);
	}
}
