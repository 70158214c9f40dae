/*
 * Slides both child door halves forward along their local axis each frame once PromoFin.timeToOpen
 * is set, stopping when Door_A's local y exceeds 2.9.
 */
using UnityEngine;

public class Door : MonoBehaviour {

	private Transform doorA;
	private Transform doorB;
	public  bool openThisDoor;
	float doorOpenSpeed = 0.55f;
	
	void Start () {
		doorA = this.transform.Find("Door_A");
		doorB = this.transform.Find("Door_B");
	}
	
	void Update () {
		if(PromoFin.timeToOpen){
			if(doorA.transform.localPosition.y <= 2.9f){
				doorA.transform.Translate(Vector3.forward * doorOpenSpeed * Time.deltaTime);
				doorB.transform.Translate(Vector3.forward * doorOpenSpeed * Time.deltaTime);
			}
		}
	}
}
