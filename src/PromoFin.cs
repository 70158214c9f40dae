/*
 * Camera script for a finale scene that disables bloom, sets the player rotation and
 * containersGot, then reacts to shared static flags each frame. A raised turnOffLasers shuts five
 * lasers one by one. The first time containersCollected equals 1, eight lights come on and
 * timeToOpen is then set for other code to read. After the entry trigger the view zooms in, and
 * scrolling stops once the size drops below 3.8.
 */
using UnityEngine;
using System.Collections;

public class PromoFin : MonoBehaviour {

	public GameObject[] lasers;
	public GameObject[] lights;
	public GameObject door;
	private OnKeyDoorTrigger doorScript;
	private CameraScrolling cameraScrolling;
	public static bool turnOffLasers;
	public static bool timeToOpen;
	private bool doorsOpened;

	void Start (){
		(GetComponent<Camera>().GetComponent("BloomOptimized") as MonoBehaviour).enabled = false;
		doorScript = door.GetComponent<OnKeyDoorTrigger>();
		cameraScrolling = GetComponent<CameraScrolling>();
		Player.rotateSpeed = -4;
		LevelLogic.containersGot = 1;
	}

	void Update (){
		if (turnOffLasers == true){
			// The flag is cleared first, so each raise runs one shutdown.
			turnOffLasers = false;
			StartCoroutine(LasersOFF(0.3f));
		}
		if (LevelLogic.containersCollected == 1 && doorsOpened == false){
			doorsOpened = true;
			StartCoroutine(OpenDoor(0.2f));
		}
		if (GetTrigger.enterTrigger == true){
			// Shrinks by fixedDeltaTime / 1.1 per rendered frame, about 0.018 at a 0.02 step.
			if (GetComponent<Camera>().orthographicSize >= 3.8f)
				GetComponent<Camera>().orthographicSize -= Time.fixedDeltaTime / 1.1f;
		}
		if (GetComponent<Camera>().orthographicSize < 3.8f)
			cameraScrolling.enabled = false;
	}

	private IEnumerator LasersOFF(float _time){
		lasers[0].active = false;
		yield return new WaitForSeconds(_time);
		lasers[1].active = false;
		yield return new WaitForSeconds(_time);
		lasers[2].active = false;
		yield return new WaitForSeconds(_time);
		lasers[3].active = false;
		yield return new WaitForSeconds(_time);
		lasers[4].active = false;
	}

	/// <summary>
	/// Lights pair off from both ends toward the middle, 0 and 7 first and 3 and 4 last; timeToOpen
	/// is set 1.6 s after the start.
	/// </summary>
	private IEnumerator OpenDoor(float _time){
		lights[0].active = true;
		yield return new WaitForSeconds(_time);
		lights[7].active = true;
		yield return new WaitForSeconds(_time);
		lights[1].active = true;
		yield return new WaitForSeconds(_time);
		lights[6].active = true;
		yield return new WaitForSeconds(_time);
		lights[2].active = true;
		yield return new WaitForSeconds(_time);
		lights[5].active = true;
		yield return new WaitForSeconds(_time);
		lights[3].active = true;
		yield return new WaitForSeconds(_time);
		lights[4].active = true;
		yield return new WaitForSeconds(_time);
		timeToOpen = true;
	}
}
