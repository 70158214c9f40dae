/*
 * Sets a fixed player rotation speed. Once the entry trigger fires, it stops scrolling, widens the
 * orthographic view toward 6.5 and drifts the camera up and right while x stays below 37 and y
 * below 31.
 */
using UnityEngine;

public class PromoCam : MonoBehaviour {

	private CameraScrolling cameraScrolling;

	void Start (){
		cameraScrolling = GetComponent<CameraScrolling>();
		Player.rotateSpeed = -4;
	}
	
	void Update (){
		if (GetTrigger.enterTrigger == true){
			cameraScrolling.enabled = false;
		
			if (GetComponent<Camera>().orthographicSize < 6.5f)
				GetComponent<Camera>().orthographicSize += 0.05f;
			
			if (transform.position.x < 37f){
				if (transform.position.y < 31f){
					transform.Translate(new Vector3(37f, 0, 0) * Time.fixedDeltaTime / 10f);
					transform.Translate(new Vector3(37f, 30f, 0) * Time.fixedDeltaTime / 10f);
				}
			}
		}
	}
}
