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
	/// The levels follow a touch count of one, two, one, two, one, then none.
	/// </summary>
	void SecretDebug ()
	{
		if (Input.touchCount == 1) {
			secretLevel = 1;
			if (Input.touchCount == 2 && secretLevel == 1) {
				secretLevel = 2;
				if (Input.touchCount == 1 && secretLevel == 2) {
					secretLevel = 3;
					if (Input.touchCount == 2 && secretLevel == 3) {
						secretLevel = 4;
						if (Input.touchCount == 1 && secretLevel == 4) {
							secretLevel = 5;
							if (Input.touchCount == 0 && secretLevel == 5) {
								secretDebugger = true;
								secretLevel = 0;
							}
						}
					}
				}
			}
		}
	}
}
