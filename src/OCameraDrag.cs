using UnityEngine;

// For ad-time only
public class OCameraDrag : MonoBehaviour
{
	void Start () {

	}

	void Update () {

	}
}
