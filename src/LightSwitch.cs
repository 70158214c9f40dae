using UnityEngine;

public class LightSwitch : MonoBehaviour {

	// Use this for initialization
	void Start () {
            // Lights in this scene are switched off when the scene loads over a paused game.
            if (Player.state == Player.STATE.PAUSE)
                gameObject.SetActive(false);
	}
}
