/*
 * Snaps one axis of each found scene object with a matching name to newPos, doing one pass each
 * time the update flag is raised, in the editor as well as in play.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("RallaDor/Fix Obj's Pos")]

public class FixObjectsPos : MonoBehaviour
{
	public string objectsName;
	public enum AXIS {X, Y, Z};
	public AXIS axis;
	public bool update = false;
	public float newPos = -0.05f;

	void Awake()
	{
		// Awake always resets the axis to Z, overriding the inspector choice.
		axis = AXIS.Z;
	}

	void Update () 
	{
		if(update)
		{
			GameObject[] o = FindObjectsOfType(typeof(GameObject)) as GameObject[];
			foreach(GameObject go in o)
			{
				if(go.name == objectsName)
				{
					switch(axis)
					{
					case AXIS.X:
						go.transform.position = new Vector3(newPos, go.transform.position.y , go.transform.position.z); 
						break;
					case AXIS.Y:
						go.transform.position = new Vector3(go.transform.position.x, newPos, go.transform.position.z); 
						break;
					case AXIS.Z:
						go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, newPos); 
						break;
					}
				}
			}
			// Clearing the flag keeps this from moving objects every frame.
			update = false;
		}
	}
}
