/*
 * Converts trigger entries, matched by collider name, into static flags, including
 * PromoFin.turnOffLasers; camera triggers are also deactivated so they fire once.
 */
using UnityEngine;

public class GetTrigger : MonoBehaviour {

	public static bool enterTrigger;
	public static bool ripShip;
	
	void Start () {
		enterTrigger = false;
	}
	
	void OnTriggerEnter(Collider col){
		if(col.name == "CameraMoveTrigger" || col.name == "_trCamScrollOFF"){
			enterTrigger = true;
			col.gameObject.active = false;
		}
		if(col.name == "_trLaserOFF"){
			PromoFin.turnOffLasers = true;
		}
		if(col.name == "_trRipShip"){
			ripShip = true;
		}
	}
}
