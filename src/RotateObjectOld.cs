/*
 * Turns the object about its own Y axis by minus rotateSpeed degrees each second.
 */
using UnityEngine;

public class RotateObjectOld : MonoBehaviour
{
	public float rotateSpeed = 1f;

	void Start ()
	{
	}

	void Update ()
	{
		gameObject.transform.Rotate (0f, -Time.deltaTime * rotateSpeed, 0f);
	}
}
