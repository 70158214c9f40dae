/*
 * Enables this object's Animation2D and EffectsEngine components when any camera sees its
 * renderer, and disables them when no camera does. A component that is missing is skipped.
 */
using UnityEngine;

[AddComponentMenu("RallaDor/Render Optimizer")]
public class RenderOptimizer : MonoBehaviour
{
	void OnBecameVisible()
	{
		if (transform.GetComponent<Animation2D>() != null)
			transform.GetComponent<Animation2D>().enabled = true;

		if (transform.GetComponent<EffectsEngine>() != null)
			transform.GetComponent<EffectsEngine>().enabled = true;

	}
	
	void OnBecameInvisible()
	{
		if (transform.GetComponent<Animation2D>() != null)
			transform.GetComponent<Animation2D>().enabled = false;

		if (transform.GetComponent<EffectsEngine>() != null)
			transform.GetComponent<EffectsEngine>().enabled = false;
	}
}
