using UnityEngine;

public class SecretDebugger : MonoBehaviour
{
	/// <summary>
	/// Static so other scripts read the flag without a reference.
	/// </summary>
	public static bool secretDebugger = false;
	public static int secretLevel = 0;

	void Update ()
	{
		SecretDebug ();
	}

	/// <summary>
	/// The levels follow a touch count of one, two, one, two, one, then none, one step per frame.
	/// </summary>
	void SecretDebug ()
	{
		if (Input.touchCount == 1 && secretLevel == 0) {
			secretLevel = 1;
		} else if (Input.touchCount == 2 && secretLevel == 1) {
			secretLevel = 2;
		} else if (Input.touchCount == 1 && secretLevel == 2) {
			secretLevel = 3;
		} else if (Input.touchCount == 2 && secretLevel == 3) {
			secretLevel = 4;
		} else if (Input.touchCount == 1 && secretLevel == 4) {
			secretLevel = 5;
		} else if (Input.touchCount == 0 && secretLevel == 5) {
			secretDebugger = true;
			secretLevel = 0;
		}
	}
}
