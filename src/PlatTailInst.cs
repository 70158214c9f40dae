/*
 * Works as an editor helper that also runs in edit mode. When timeToInst is ticked and no object
 * tagged TailTrigger exists, it places a PlatTail prefab from Resources on every Platform-tagged
 * object and on the StartPlatform, with matching position and rotation. It then narrows each
 * tail's box collider to fit and parents the tails under this object.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlatTailInst : MonoBehaviour {

	public bool timeToInst;
	public GameObject[] allLevelPlatforms;
	public GameObject startPlatform;
	public GameObject[] tailTriggers;
	// Use this for initialization
	void Start () {
		// Platforms are gathered only here, so platforms added after Start get no tails until
		// Start runs again.
		startPlatform = GameObject.FindGameObjectWithTag ("StartPlatform");
		allLevelPlatforms = GameObject.FindGameObjectsWithTag ("Platform");
	}
	
	// Update is called once per frame
	void Update () {
		// Searched every frame; a single TailTrigger anywhere skips creation, and timeToInst then
		// stays set.
		tailTriggers = GameObject.FindGameObjectsWithTag ("TailTrigger");

		if (tailTriggers.Length == 0) {
		if (timeToInst) {
				for (int i = 0; i < allLevelPlatforms.Length; i++) {
					
				GameObject tailClone = Instantiate (Resources.Load ("Prefabs/PlatTail"),
				          new Vector3 (allLevelPlatforms[i].transform.position.x, allLevelPlatforms[i].transform.position.y, allLevelPlatforms[i].transform.position.z),
					allLevelPlatforms[i].transform.rotation) as GameObject;
					
							// Tail ir Platform BoxColliderių sutapdinimas
					BoxCollider boxCol = tailClone.GetComponent<BoxCollider> ();
					// Size x is divided by 68 and center x by 67. For example, a platform collider
					// 680 wide centred at x 67 gives a tail 10 wide centred at 1.
					boxCol.size = new Vector3 (allLevelPlatforms [i].GetComponent<BoxCollider> ().size.x / 68f, boxCol.size.y, boxCol.size.z);
					boxCol.center = new Vector3 (allLevelPlatforms [i].GetComponent<BoxCollider> ().center.x / 67f, boxCol.center.y, boxCol.center.z); 
					tailClone.transform.parent = transform;
			}

			GameObject tailStartClone = Instantiate (Resources.Load ("Prefabs/PlatTail"),
			                                    new Vector3 (startPlatform.transform.position.x, startPlatform.transform.position.y, startPlatform.transform.position.z),
			                                    startPlatform.transform.rotation) as GameObject;
			
			// Tail ir StartPlatform BoxColliderių sutapdinimas
			BoxCollider boxColStart = tailStartClone.GetComponent<BoxCollider> ();
			boxColStart.size = new Vector3 (startPlatform.GetComponent<BoxCollider> ().size.x / 68f, boxColStart.size.y, boxColStart.size.z);
			boxColStart.center = new Vector3 (startPlatform.GetComponent<BoxCollider> ().center.x / 67f, boxColStart.center.y, boxColStart.center.z); 
			tailStartClone.transform.parent = transform;
		
	}
// Cleared after one pass, so each tick of the flag makes tails once.
timeToInst = false;
	}
	}
}
