/*
 * Tests for the intro, outro, sound and promo scenes. Each test builds a small hand-made scene
 * inside the callback it passes to Host.LoadScene, and keeps the built components in fields or
 * captured locals. It then steps or runs frames and asserts what became visible: balloon texts,
 * balloons, info text, audio source states, camera sizes, lasers, lights and door leaves, along
 * with the level loaded at the end. The game's static state (Preload.GAME_STARTED,
 * IntroAnimation.tempLevel, SoundEngine.soundManager, Player.state, PlayerPrefs) is set between
 * steps to drive each case.
 */
using System.Collections.Generic;
using System.Linq;
using Parse;
using StandIn;
using UnityEngine;
using Xunit;

public class CutsceneTests : GameTest
{
	/// <summary>An iTween event on target that sends message to receiver when it completes.</summary>
	static void Wire(GameObject target, string tween, GameObject receiver, string message)
	{
		// Single throws unless exactly one iTweenEvent on target has that tween name, so a
		// misspelt or repeated name fails the setup at once; the event is looked up twice, once
		// per field.
		target.GetComponents<iTweenEvent>().Single(e => e.tweenName == tween).oncomplete = message;
		target.GetComponents<iTweenEvent>().Single(e => e.tweenName == tween).oncompletetarget = receiver;
	}

	static GameObject[] Many(string name, int count, bool hidden = false)
	{
		// Names get an index suffix, e.g. Many("Talker", 2) gives "Talker 0" and "Talker 1";
		// hidden picks Scenes.Hidden instead of Scenes.Make for every item.
		return Enumerable.Range(0, count).Select(i => hidden ? Scenes.Hidden(name + " " + i) : Scenes.Make(name + " " + i)).ToArray();
	}

	/// <summary>
	/// Assigned inside LoadIntro's scene callback, so it is null until that callback has run.
	/// </summary>
	IntroAnimation intro;

	void LoadIntro()
	{
		Scenes.UseSceneLoader();
		Host.LoadScene(22, () =>
		{
			new GameObject("Prefs").AddComponent<PlayerPrefsManager>();
			intro = new GameObject("Intro").AddComponent<IntroAnimation>();
			// Wire below needs an iTweenEvent on the ship for each name it uses (CP_1, CP_2,
			// LookDown), so those names must stay in this list.
			GameObject ship = Scenes.Tweens("Ship", null, "CP_1", "LookLeft", "LookUp", "LookRight", "LookUpAgain", "CP_2", "LookDown", "CP_3", "LookUpLast", "CP_2_again");
			intro.animationObjects = new[] { ship, Scenes.Hidden("Guard") };
			intro.engineParticles = Scenes.Make("Engine Particles");
			intro.balloonText = Many("Balloon Text", 4).Select(g => g.AddComponent<UILabel>()).ToArray();
			intro.balloonAlphas = Many("Balloon", 4).Select(g => g.AddComponent<UIPanelAlpha>()).ToArray();
			intro.talkingObjects = Many("Talker", 4);
			intro.playerBalloon = Many("Player Balloon", 3).Select(g => g.transform).ToArray();
			intro.kingBalloon = Many("King Balloon", 3).Select(g => g.transform).ToArray();
			intro.skipButton = Scenes.Tweens("Skip", null, "SkipMovie");
			// Starts inactive; J34_Intro_Skip checks that it has been switched on after ten
			// seconds of play.
			intro.skipButton.SetActive(false);
			intro.teleportAnime = Scenes.Hidden("Teleport");
			Wire(ship, "CP_1", intro.gameObject, "ShowText");
			Wire(ship, "CP_2", intro.gameObject, "RoomSpeech");
			Wire(ship, "LookDown", intro.gameObject, "NextCheckPoint");
		});
	}

	[Fact]
	public void J34_Intro()
	{
		Preload.GAME_STARTED = true;
		// The level the intro moves on to; J34_Intro expects loadedLevel 4 at the end.
		IntroAnimation.tempLevel = 4;
		LoadIntro();
		var lines = new List<string>();
		bool particlesDuringFlight = false;
		// Runs until the scene changes, capped at 6000 frames so a stuck cutscene fails instead of
		// hanging.
		for (int i = 0; i < 6000 && Application.loadedLevel == 22; i++)
		{
			// The bool conversion of Object is false once the intro is destroyed, so after that no
			// labels are read.
			foreach (UILabel label in intro ? intro.balloonText : new UILabel[0])
				if (label.text != "" && !lines.Contains(label.text)) lines.Add(label.text);
			GameObject ship = GameObject.Find("Ship");
			// GameObject.Find only returns active objects, so this is true only when the particles
			// are on while the ship still has a tween running.
			if (ship && iTween.Count(ship) > 0 && GameObject.Find("Engine Particles")) particlesDuringFlight = true;
			Host.Step();
		}
		Host.Step();
		Assert.Equal(new[]
		{
			"Ehm...", "What the...", "Hey you!", "Yeah you!", "…me?", "Not you, him!", "HALT!", "You!", "..Ehm.\nYes?",
			"It's you! You're\nthe prophet!", "Pro.. Wait\nwhat?", "We will send you\nto SuperComp", "And you can give\nus the answer!",
			"How we can survive\nthe planet's collapse", "E..excuse me??", "VRX815!", "Teleport our\nprophet", "To the main\ntest room!",
			"Sir yes sir!", "Ehm.. W-wait\na minute?!!", "God bless."
		}, lines);
		Assert.True(particlesDuringFlight);
		Assert.Equal(4, Application.loadedLevel);
		// Analytics events must arrive in exactly this order, with nothing else recorded in
		// between.
		Assert.Equal(new[] { "Intro_Start", "Intro_Finish", "Level_Start" }, ParseAnalytics.events.Select(e => e.name));
	}

	[Fact]
	public void J34_Intro_Skip()
	{
		IntroAnimation.tempLevel = 6;
		LoadIntro();
		// Slightly more than ten seconds, so the skip button has had time to appear.
		Host.Run(10.1f);
		Assert.True(intro.skipButton.activeSelf);
		intro.SendMessage("SkipMovie");
		Host.Step();
		Assert.Equal(6, Application.loadedLevel);
	}

	OutroAnime outro;

	void LoadOutro()
	{
		Host.LoadScene(23, () =>
		{
			var logic = new GameObject("LevelLogic");
			logic.AddComponent<AudioSource>();
			logic.AddComponent<AudioSource>().Play();
			outro = new GameObject("Outro").AddComponent<OutroAnime>();
			GameObject ship = Scenes.Tweens("Ship", null, "CP_1", "LookUp", "MoveDown", "CP_2", "LookLeft", "CP_3", "LookLeftAgain", "CP_4", "RotToSC", "RotToRIP", "CP_5");
			outro.animationObjects = new[] { ship };
			outro.engineParticles = Scenes.Make("Engine Particles");
			// All 25 start hidden; the outro test records the order in which they become active.
			outro.BALLOONS = Many("Balloon", 25, true);
			foreach (GameObject b in outro.BALLOONS) b.AddComponent<MeshRenderer>();
			outro.balloonAlphas = Many("Panel", 3).Select(g => g.AddComponent<UIPanelAlpha>()).ToArray();
			outro.talkingObjects = Many("Talker", 2);
			outro.skipButton = Scenes.Tweens("Skip", null, "SkipMovie");
			outro.skipButton.SetActive(false);
			outro.teleportAnime = Scenes.Hidden("Teleport");
			outro.infoTextObject = Scenes.Make("Info");
			outro.infoLabel = outro.infoTextObject.AddComponent<UILabel>();
			outro.camera2D = Scenes.Tweens("2D Camera", null, "Camera Shaking");
			outro.explosionPrefab = Host.Prefab("Explosion").transform;
			outro.tvEnding = Scenes.Hidden("TV");
			Wire(ship, "CP_4", outro.gameObject, "TalkToSuperComp");
			Wire(ship, "RotToSC", outro.gameObject, "TalkToSCafterRot");
		});
	}

	[Fact]
	public void J35_Outro()
	{
		// Came from a level entered from the level select; the menu the outro ends in marks unlocked achievements.
		MainMenu.IN_MENU = false;
		// Loads scene 0 first so that PlayerPrefsManager exists before achievement_3 is stored;
		// the menu at the end must show it unlocked at objArrayUnlocked[2].
		Host.LoadScene(0, () => new GameObject("Seed").AddComponent<PlayerPrefsManager>());
		PlayerPrefs.SetString("achievement_3", "true");
		Scenes.UseSceneLoader();
		LoadOutro();
		var shown = new List<int>();
		var infoTexts = new List<string>();
		// Stops once 20 balloons have shown, or after 6000 frames; shown keeps first-activation
		// order, which must be 0 through 19.
		for (int i = 0; i < 6000 && shown.Count < 20; i++)
		{
			for (int b = 0; b < 25; b++) if (outro.BALLOONS[b].activeSelf && !shown.Contains(b)) shown.Add(b);
			if (outro.infoLabel.text != "" && !infoTexts.Contains(outro.infoLabel.text)) infoTexts.Add(outro.infoLabel.text);
			Host.Step();
		}
		Assert.Equal(Enumerable.Range(0, 20), shown);
		// Each text is typed out: its shorter beginnings show first.
		Assert.Equal(new[] { "All data discs decrypted", "Master key is...", "C.E.L.A.N.I-673", "Initializing door opening protocol..." },
			infoTexts.Where(v => !infoTexts.Any(o => o != v && o.StartsWith(v))));
		Assert.Contains("C.E.L.A.", infoTexts);
		Assert.Equal(1, LevelLogic.containersCollected);

		// The trigger collider is named _trRipShip; after one step the ship must be gone and an
		// explosion clone present.
		Scenes.Make("Ripper").AddComponent<GetTrigger>().SendMessage("OnTriggerEnter", Box("_trRipShip"));
		Host.Step();
		Assert.False(outro.animationObjects[0].activeSelf);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		// 1060 more frames for the last five balloons, indexes 20 to 24, to appear.
		for (int i = 0; i < 1060; i++)
		{
			for (int b = 20; b < 25; b++) if (outro.BALLOONS[b].activeSelf && !shown.Contains(b)) shown.Add(b);
			Host.Step();
		}
		Assert.Equal(Enumerable.Range(0, 25), shown);
		Assert.True(outro.tvEnding.activeSelf);
		Assert.False(GameObject.Find("LevelLogic").GetComponents<AudioSource>()[1].isPlaying);
		Host.Run(3.6f);
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(MenuButtons.menuMusic);
		Assert.True(GameObject.Find("UI Root (3D)/Camera/Achievements").GetComponent<AchieveMenu>().objArrayUnlocked[2].activeSelf);
	}

	[Fact]
	public void J35_Outro_Skip()
	{
		LoadOutro();
		outro.SendMessage("SkipMovie");
		Host.Step();
		Assert.Equal(0, Application.loadedLevel);
		// Find skips inactive and destroyed objects, so null here means the outro object is no
		// longer live and active.
		Assert.Null(GameObject.Find("Outro"));
	}

	/// <summary>
	/// A trigger collider on a new object with the given name, which the tests hand to
	/// OnTriggerEnter.
	/// </summary>
	static Collider Box(string name)
	{
		BoxCollider box = new GameObject(name).AddComponent<BoxCollider>();
		box.isTrigger = true;
		return box;
	}

	SoundEngine sound;

	void LoadSound(int level)
	{
		Host.LoadScene(level, () =>
		{
			new GameObject("Prefs").AddComponent<PlayerPrefsManager>();
			sound = new GameObject("Sound").AddComponent<SoundEngine>();
			// Three sources: the asserts use [0] for one-shot sounds, [1] for music and [2] for
			// the engine loop.
			for (int i = 0; i < 3; i++) sound.gameObject.AddComponent<AudioSource>();
			sound.sounds = Enumerable.Range(0, 12).Select(i => new AudioClip { name = "sound " + i }).ToArray();
			sound.music_theme = new[] { new AudioClip { name = "theme 0" }, new AudioClip { name = "theme 1" } };
			Scenes.Make("Ambient").AddComponent<AudioSource>().gameObject.AddComponent<ASourceCor>();
		});
		Host.Step();
	}

	[Fact]
	public void J36_Sound()
	{
		LoadSound(3);
		AudioSource[] sources = sound.GetComponents<AudioSource>();
		Assert.True(sources[1].isPlaying);
		Assert.StartsWith("theme", sources[1].clip.name);
		Assert.Equal(0.15f, sources[1].volume);

		// Both flags are set in the same frame, yet after one step only sound 2 has played, and
		// sound 5 follows on the next step.
		SoundEngine.soundManager[5] = true;
		SoundEngine.soundManager[2] = true;
		Host.Step();
		Assert.Equal(("sound 2", 0.7f), (sources[0].oneShots.Single().clip.name, sources[0].oneShots.Single().volume));
		Host.Step();
		Assert.Equal("sound 5", sources[0].oneShots.Last().clip.name);

		Player.engineSoundPlay = true;
		SoundEngine.soundManager[3] = true;
		Host.Step();
		Assert.Equal("sound 3", sources[2].clip.name);
		Assert.True(sources[2].isPlaying);
		Player.engineSoundPlay = false;
		Host.Step();
		Assert.False(sources[2].isPlaying);

		AudioSource ambient = GameObject.Find("Ambient").GetComponent<AudioSource>();
		Assert.Equal(0.14f, ambient.volume, 4);
		// Changing the stored volumes alone leaves the ambient volume at 0.14; only the
		// updateSoundEngine flag on the next step applies them.
		PlayerPrefs.SetFloat("sound_volume", 0f);
		PlayerPrefs.SetFloat("music_volume", 0f);
		Host.Step();
		Assert.Equal(0.14f, ambient.volume, 4);
		SoundEngine.soundManager[1] = true;
		SoundEngine.updateSoundEngine = true;
		Host.Step();
		// The flag is cleared but no third one-shot is added, so a sound requested at zero volume
		// is dropped.
		Assert.False(SoundEngine.soundManager[1]);
		Assert.Equal(2, sources[0].oneShots.Count);
		Assert.False(sources[1].isPlaying);
		Assert.Equal(0f, ambient.volume);

		PlayerPrefs.SetFloat("sound_volume", 0.5f);
		PlayerPrefs.SetFloat("music_volume", 0.5f);
		// While paused at half volume, music plays at 0.5 but the ambient source stays at 0; it
		// returns, at 0.1, only after play resumes.
		Player.state = Player.STATE.PAUSE;
		Host.Step(2);
		Assert.True(sources[1].isPlaying);
		Assert.Equal(0.5f, sources[1].volume);
		Assert.Equal(0f, ambient.volume);
		Player.state = Player.STATE.PLAY;
		Host.Step();
		Assert.Equal(0.1f, ambient.volume, 4);
	}

	[Fact]
	public void J36_Sound_NoMusicOnTheIntroLevel()
	{
		LoadSound(22);
		Host.Step(3);
		// The music source stays silent on level 22, unlike level 3 in J36_Sound.
		Assert.False(sound.GetComponents<AudioSource>()[1].isPlaying);
	}

	[Fact]
	public void J37_PromoLevel()
	{
		// Captured by the scene callback and assigned only when Host.LoadScene runs it.
		Camera zoomCam = null, finCam = null;
		GameObject trigger = null, door = null;
		GameObject[] lasers = null, lights = null;
		Host.LoadScene(2, () =>
		{
			zoomCam = new GameObject("Promo Camera").AddComponent<Camera>();
			zoomCam.gameObject.AddComponent<CameraScrolling>();
			zoomCam.gameObject.AddComponent<PromoCam>();
			finCam = new GameObject("Final Camera").AddComponent<Camera>();
			finCam.gameObject.AddComponent<BloomOptimized>();
			finCam.gameObject.AddComponent<CameraScrolling>();
			PromoFin fin = finCam.gameObject.AddComponent<PromoFin>();
			fin.lasers = lasers = Many("Laser", 5);
			fin.lights = lights = Many("Light", 8, true);
			fin.door = door = new GameObject("Door");
			// Both door leaves start turned -90 degrees about x; the test ends by checking
			// Door_A's local height.
			foreach (string leaf in new[] { "Door_A", "Door_B" }) Scenes.Make(leaf, door.transform).transform.localRotation = Quaternion.Euler(-90, 0, 0);
			door.AddComponent<Door>();
			Scenes.Make("Ship").AddComponent<GetTrigger>();
			trigger = Box("CameraMoveTrigger").gameObject;
		});
		Host.Step();
		Assert.False(finCam.GetComponent<BloomOptimized>().enabled);
		Assert.Equal(1, LevelLogic.containersGot);

		// Asserted with no Step in between, so the trigger takes effect during the SendMessage
		// call itself.
		GameObject.Find("Ship").SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());
		Assert.True(GetTrigger.enterTrigger);
		Assert.False(trigger.activeSelf);
		Host.Run(1f);
		Assert.False(zoomCam.GetComponent<CameraScrolling>().enabled);
		Assert.True(zoomCam.transform.position.x > 0);
		Host.Run(2f);
		Assert.Equal(6.5f, zoomCam.orthographicSize, 1);
		Assert.True(finCam.orthographicSize < 3.8f);
		Assert.False(finCam.GetComponent<CameraScrolling>().enabled);

		GameObject.Find("Ship").SendMessage("OnTriggerEnter", Box("_trLaserOFF"));
		Host.Step();
		// One step turns off only the first laser; the other four are off within 1.25 seconds.
		Assert.Equal(new[] { false, true, true, true, true }, lasers.Select(l => l.activeSelf));
		Host.Run(1.25f);
		Assert.All(lasers, l => Assert.False(l.activeSelf));

		// Collecting a container starts the lights: only the first is on after one step, the last
		// is on after a further 0.21 seconds, and all are on within about 1.6 seconds.
		LevelLogic.containersCollected = 1;
		Host.Step();
		Assert.Equal(new[] { true, false, false, false, false, false, false, false }, lights.Select(l => l.activeSelf));
		Host.Run(0.21f);
		Assert.True(lights[7].activeSelf);
		Host.Run(1.4f);
		Assert.All(lights, l => Assert.True(l.activeSelf));
		Assert.True(PromoFin.timeToOpen);
		Host.Run(8f);
		// After eight seconds Door_A's local y must lie between 2.9 and 2.92.
		Assert.InRange(door.transform.Find("Door_A").localPosition.y, 2.9f, 2.92f);
	}
}
