/*
 * Each late frame, sets the AudioSource to a fifth of the global volume, or zero while paused.
 */
using UnityEngine;

public class ASourceCor : MonoBehaviour {

	private AudioSource ASource;

	private float soundVolume;

	void Start () {
		ASource = transform.GetComponent<AudioSource>();
	}

	void LateUpdate () {
		soundVolume = SoundEngine._soundVolume;
		
		if (Player.state == Player.STATE.PAUSE)
			ASource.volume = 0f;
		else
			ASource.volume = soundVolume / 5f;
	}
}
