/*
 * Holds per-target camera settings as public fields and has no behavior of its own.
 */
using UnityEngine;

public class CameraTargetAttributes : MonoBehaviour
{
    public bool FixedHeight;
	public Vector3 Offset = Vector2.zero;
	
	public float distanceModifier = 2.0f;
	public float velocityLookAhead = 0.15f;
	public Vector2 maxLookAhead = new Vector2(3.0f, 3.0f);
}
