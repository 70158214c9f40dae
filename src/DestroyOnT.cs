using UnityEngine;

public class DestroyOnT : MonoBehaviour {

    public int destroyAfter = 2;

	// Use this for initialization
	void Start () {
        // Time is in seconds; the int converts to float.
        Destroy(gameObject, destroyAfter);
	}
}
