/*
 * Snaps this object once to the Player's world x and y and local z on the first frame
 * CameraFocus.isScouting holds; each Start re-arms the static reposition flag.
 */
using UnityEngine;

public class RepositionToTarget : MonoBehaviour 
{
	public static bool reposition;
	private GameObject target;
	private GameObject targetStartPos;
	
	void Start()
	{
		reposition = true;
		target = GameObject.FindWithTag("Player");
	}
	
	void Update () 
	{
		if(CameraFocus.isScouting && reposition)
		{
			transform.position = new Vector3(target.transform.position.x,target.transform.position.y,
		                                                                 target.transform.localPosition.z);
			reposition = false;
		}
	}
}
