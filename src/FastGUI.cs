/*
 * Attaches as a component, but its Start and Update do nothing.
 */
using UnityEngine;

public class FastGUI : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
