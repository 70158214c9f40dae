using UnityEngine;

/// <summary>
/// The main camera's follow behaviour. Each LateUpdate the camera eases toward its target, using the
/// target's CameraTargetAttributes and the level's LevelLogic.distanceModifier for its distance; a
/// snap jumps there at once.
/// </summary>
public class CameraScrolling : MonoBehaviour
{
	public float springiness = 4f;

	private Transform target;
	private CameraTargetAttributes targetAttributes;
	private Rigidbody targetRigidbody;

	public void SetTarget(Transform newTarget, bool snap)
	{
		target = newTarget;
		targetAttributes = target.GetComponent<CameraTargetAttributes>();
		targetRigidbody = target.GetComponent<Rigidbody>();

		if (snap)
			transform.position = GetGoalPosition();
	}

	void LateUpdate()
	{
		if (target == null)
			return;

		transform.position = Vector3.Lerp(transform.position, GetGoalPosition(), Time.deltaTime * springiness);
	}

	/// <summary>
	/// The level's distance is scaled by the target's own distanceModifier; the look-ahead follows the
	/// target's velocity, clamped to maxLookAhead on each axis.
	/// </summary>
	Vector3 GetGoalPosition()
	{
		Vector3 goal = target.position;
		float distance = LevelLogic.distanceModifier;

		if (targetAttributes != null)
		{
			goal += targetAttributes.Offset;
			distance *= targetAttributes.distanceModifier;

			if (targetRigidbody != null)
			{
				Vector3 lookAhead = targetRigidbody.velocity * targetAttributes.velocityLookAhead;
				goal.x += Mathf.Clamp(lookAhead.x, -targetAttributes.maxLookAhead.x, targetAttributes.maxLookAhead.x);
				goal.y += Mathf.Clamp(lookAhead.y, -targetAttributes.maxLookAhead.y, targetAttributes.maxLookAhead.y);
			}

			if (targetAttributes.FixedHeight)
				goal.y = transform.position.y;
		}

		goal.z = target.position.z - distance;
		return goal;
	}
}
