/*
 * Shows the application version, prefixed with "v.", in the UILabel on the same object when the
 * object starts.
 */
using UnityEngine;

public class NGameVersion : MonoBehaviour {

	private UILabel lbl_version;
	// Use this for initialization
	void Start () {
		lbl_version = transform.GetComponent<UILabel>();
		lbl_version.text = "v." + Application.version;
	}
}
