using UnityEngine;

public class SoundEngine : MonoBehaviour 
{
	/// <summary>
	/// Each index maps to sounds[i]. Setting a flag true asks for that sound; LateUpdate plays it
	/// and clears the flag.
	/// </summary>
	public static bool[] soundManager = new bool[12];	// Directory of all the sounds. The way it works, you attach sound engine
	public static bool[] musicManager = new bool[10];	// script to the object that's going to play the sounds. Than you call
	public static float _soundVolume;	// it from any script you want. For example: SoundEngine.soundManager[2] = true
	private float _musicVolume;			// Then in late update it will trigger the switcher, that will play the selected sound
	
	public static bool updateSoundEngine;

	private AudioSource soundAudioSource;
	private AudioSource musicAudioSource;
	private AudioSource engineAudioSource;

	public AudioClip[] sounds;			// All the sounds
	public AudioClip[] music_theme;		// All the music

	bool musicStarted = false;			// Flag showing whether music already started or not

	private int _lastPlayedMusic = 0;	// Variable to remember last played music after exiting from pause menu

	void Start()
	{
		// Needs at least three AudioSources on this object, in the order sound, music, engine.
		AudioSource[] audios = gameObject.GetComponents<AudioSource>();	// Get all the audio sources on this object
		soundAudioSource = audios[0];
		musicAudioSource = audios[1];
		engineAudioSource = audios[2];

		_soundVolume = PlayerPrefs.GetFloat("sound_volume");			// Set volumes for sound and music		
		_musicVolume = PlayerPrefs.GetFloat("music_volume");
	}

	void LateUpdate()
	{
		// Picks theme 0 or 1 (int Range excludes 2) once per scene; level 22 starts its music
		// through musicManager instead.
		if(_musicVolume != 0 && !musicStarted && Application.loadedLevel != 22)	// Play only when volume != 0 and level is not intro level
		{
			PlayMusic(Random.Range(0,2));											// Pick a sound randomly from the array
			musicStarted = true;													// Set flag to true
		}

		// Volumes are read from prefs again every frame while paused, so changes in the pause menu
		// take effect live.
		if(Player.state == Player.STATE.PAUSE || updateSoundEngine)					// Update values once player enter pause menu, or other object called the variable "updateSoundEngine"(true)
		{
			_soundVolume = PlayerPrefs.GetFloat("sound_volume");					// Get updated player prefs
			_musicVolume = PlayerPrefs.GetFloat("music_volume");
			updateSoundEngine = false;												// Set flag to false
		}

		// Setting volumes separatly from the values in This object
		soundAudioSource.volume = _soundVolume;			
		musicAudioSource.volume = _musicVolume;
		engineAudioSource.volume = _soundVolume;
		
		OnSoundTrue ();					// Sound switcher
		OnMusicTrue ();					// Music switcher

		// GetComponent returns the first AudioSource, the same one as soundAudioSource.
		GetComponent<AudioSource>().volume = _soundVolume;				// Debug object sound volume setter
		// The engine source is paused every frame the player's engine flag is false.
		if(!Player.engineSoundPlay) engineAudioSource.Pause();			// Stop playing engine sound
	}
	
	private void PlaySound(int clipToPlay)					// Sound function
	{
		switch(clipToPlay)									// Flow convethrol statement
		{
		case 0:
			GetComponent<AudioSource>().PlayOneShot(sounds[0],_soundVolume);	// Play selected sound, and also set volume from the variable
			break;
		case 1:
			GetComponent<AudioSource>().PlayOneShot(sounds[1],_soundVolume); 
			break;
		case 2:
			GetComponent<AudioSource>().PlayOneShot(sounds[2],_soundVolume); 
			break;
		case 3:
			// The engine clip loops on its own source and is restarted only on request, so
			// repeated requests do not stack one-shot copies.
			engineAudioSource.clip = sounds[3];		// Special case - all engine sounds are playing on engine audio source
			engineAudioSource.Play();				// This way we can play engine sounds continiously (otherwise it will overflow)
			soundManager[3] = false;				// Set bool to off
			break;
		case 4:
			GetComponent<AudioSource>().PlayOneShot(sounds[4],_soundVolume); 
			break;
		case 5:
			GetComponent<AudioSource>().PlayOneShot(sounds[5],_soundVolume); 
			break;
		case 6:
			GetComponent<AudioSource>().PlayOneShot(sounds[6],_soundVolume); 
			break;
		case 7:
			GetComponent<AudioSource>().PlayOneShot(sounds[7],_soundVolume);
			break;
		case 8:
			GetComponent<AudioSource>().PlayOneShot(sounds[8],_soundVolume); 
			break;
		case 9:
			GetComponent<AudioSource>().PlayOneShot(sounds[9],_soundVolume); 
			break;
		case 10:
			GetComponent<AudioSource>().PlayOneShot(sounds[10],_soundVolume); 
			break;
		case 11:
			GetComponent<AudioSource>().PlayOneShot(sounds[11],_soundVolume); 
			break;
		}
	}

	public void PlayMusic(int musicToPlay)									// Music function
	{
		switch(musicToPlay)													// Flow convethrol statement
		{
		case 0:
			_lastPlayedMusic = 0;
			musicAudioSource.clip = music_theme[0];							// Play selected sound
			musicAudioSource.Play(); 
			break;
		case 1:
			_lastPlayedMusic = 1;
			musicAudioSource.clip = music_theme[1];
			musicAudioSource.Play();
			break;
		}
	}

	/// <summary>
	/// Plays at most one sound per frame. The lowest index wins and the other flags wait for later
	/// frames.
	/// </summary>
	private void OnSoundTrue()												// Sound switcher
	{
		if(_soundVolume != 0){												// If sound volume isn't 0 - play all sounds		

			#region Sounds
			if(soundManager[0])												// If the bool: true - play sound.
			{
				PlaySound(0);												
				soundManager[0] = false;									// Set bool to false
			}
			else if(soundManager[1])
			{
				PlaySound(1);
				soundManager[1] = false;
			}
			else if(soundManager[2])
			{
				PlaySound(2);
				soundManager[2] = false;
			}
			else if(soundManager[3])
			{
				PlaySound(3);
				soundManager[3] = false;
			}
			else if(soundManager[4])
			{
				PlaySound(4);
				soundManager[4] = false;
			}
			else if(soundManager[5])
			{
				PlaySound(5);
				soundManager[5] = false;
			}
			else if(soundManager[6])
			{
				PlaySound(6);
				soundManager[6] = false;
			}
			else if(soundManager[7])
			{
				PlaySound(7);
				soundManager[7] = false;
			}
			else if(soundManager[8])
			{
				PlaySound(8);
				soundManager[8] = false;
			}
			else if(soundManager[9])
			{
				PlaySound(9);
				soundManager[9] = false;
			}
			else if(soundManager[10])
			{
				PlaySound(10);
				soundManager[10] = false;
			}
			else if(soundManager[11])
			{
				PlaySound(11);
				soundManager[11] = false;
			}
			#endregion
		}else{
			// With sound muted, pending requests are dropped, not queued for when volume returns.
			for(int i=0;i<soundManager.Length;i++){						// When sound volume == 0, just go through all the sounds and set bools to false
				soundManager[i] = false;
			}
		}
	}
	
	private void OnMusicTrue()											// Music switcher
	{
		if(_musicVolume != 0)											// Switcher. Same as Sound switcher, but just for music
		{
			if(musicManager[0])
			{
				PlayMusic(0);
				musicManager[0] = false;
			}
			else if(musicManager[1])
			{
				PlayMusic(1);
				musicManager[1] = false;
			}
			
		}else{															// If music volume is 0
			// With music muted, the last theme is flagged, so it restarts from the beginning once
			// volume is above 0 again.
			musicAudioSource.Pause();									// Pause music
			musicManager[_lastPlayedMusic] = true;						// Remember the last song
		}
	}
}
