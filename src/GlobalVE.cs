/*
 * Holds one static Vector3 that any script can read or set without an instance.
 */
using UnityEngine;

public class GlobalVE : MonoBehaviour {

	public static Vector3 mapObjGlowColor;
}
