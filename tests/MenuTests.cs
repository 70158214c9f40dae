/*
 * Drives the main menu scene through the test host. LoadMenu builds it with the test scene loader
 * and keeps the MainMenu. Each test sends menu button messages and checks tweens, active objects,
 * saved prefs, frame rate, quit counts and opened links. Tests that seed prefs call LoadMenu again
 * so the menu is rebuilt from them. The pause tests open the menu over a level and return to it.
 */
using System.Linq;
using GooglePlayGames;
using StandIn;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Set inside LoadMenu's load callback.
	/// </summary>
	MainMenu menu;

	void LoadMenu()
	{
		// The test scene loader must be in place before scene 0 is loaded, and two frames let the
		// menu's start-up run.
		Scenes.UseSceneLoader();
		Host.LoadScene(0, () => menu = Scenes.Menu());
		Host.Step(2);
	}

	static GameObject Find(string path) { return GameObject.Find(path); }
	/// <summary>
	/// A main-menu button by name; null if absent.
	/// </summary>
	static Transform MenuButton(string name) { return Find("UI Root (3D)/Camera/MainMenu").transform.Find(name); }
	/// <summary>
	/// True while the object has at least one running iTween.
	/// </summary>
	static bool Playing(GameObject tweens) { return iTween.Count(tweens) > 0; }
	/// <summary>
	/// Throws if the path is absent, since .gameObject is read from the Find result.
	/// </summary>
	static GameObject MenuChild(string path) { return Find("UI Root (3D)/Camera").transform.Find(path).gameObject; }

	/// <summary>
	/// MenuStart starts one tween per menu panel. MenuOptions hides the shop and disables the
	/// options button, and a second MenuOptions brings both back between 0.4 s and 0.6 s later.
	/// MenuBack and MenuShop add tweens, and PlayOutro loads scene 23 on the next frame.
	/// </summary>
	[Fact]
	public void J05_MainMenu()
	{
		LoadMenu();
		menu.SendMessage("MenuStart");
		Assert.All(menu.tweens, t => Assert.Equal(1, iTween.Count(t)));
		Host.Run(1.1f);

		menu.SendMessage("MenuOptions");
		Assert.False(MenuButton("btn_shop").gameObject.activeSelf);
		Assert.False(MenuButton("btn_Options").GetComponent<Collider>().enabled);
		menu.SendMessage("MenuOptions");
		Host.Run(0.4f);
		Assert.False(MenuButton("btn_shop").gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.True(MenuButton("btn_shop").gameObject.activeSelf);
		Assert.True(MenuButton("btn_Options").GetComponent<Collider>().enabled);

		menu.SendMessage("MenuBack");
		Assert.Equal(1, iTween.Count(menu.tweens[0]));
		menu.SendMessage("MenuShop");
		Assert.Equal(2, iTween.Count(menu.tweens[1]));

		menu.SendMessage("PlayOutro");
		Host.Step();
		Assert.Equal(23, Application.loadedLevel);
	}

	[Fact]
	public void J05_MainMenu_KillSwitchBlocksStartUnlessLive()
	{
		LoadMenu();
		// With the server kill switch on, MenuStart starts no tweens unless isLive is set.
		Preload.useServerConfig = true;
		Preload.killGame = true;
		menu.SendMessage("MenuStart");
		Assert.All(menu.tweens, t => Assert.False(Playing(t)));

		Preload.isLive = true;
		menu.SendMessage("MenuStart");
		Assert.All(menu.tweens, t => Assert.True(Playing(t)));
	}

	[Fact]
	public void J06_MenuSettings()
	{
		LoadMenu();
		menu.musicSlider.sliderValue = 0.4f;
		menu.soundSlider.sliderValue = 0.9f;
		Host.Step();
		// The sliders are saved to prefs on the next frame and applied a frame or two later.
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("music_volume"));
		Assert.Equal(0.9f, PlayerPrefs.GetFloat("sound_volume"));
		Host.Step(2);
		Assert.Equal(0.4f, menu.menuAudioSource.volume);
		// NGUI sound volume is a tenth of the slider value: 0.9 gives 0.09.
		Assert.Equal(0.09f, NGUITools.soundVolume, 3);
		Assert.Equal(60, Application.targetFrameRate);
		PlayerPrefs.SetString("powerSave_enabled", "true");
		Host.Step();
		// Power save lowers the target frame rate from 60 to 33.
		Assert.Equal(33, Application.targetFrameRate);

		menu.SendMessage("AnalogJoySize", 0.5f);
		Assert.Equal("medium", menu.lbl_JoySlider.text);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("joy_size"));
		Assert.True(EasyJoystick.isJoySizeChanged);
		menu.SendMessage("AnalogJoySize", 0.3f);
		// Joystick sizes 0.5 and 0.3 both read as medium, though each value is saved as given.
		Assert.Equal("medium", menu.lbl_JoySlider.text);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("joy_size"));
	}

	[Fact]
	public void J07_PauseAndResume()
	{
		LoadMenu();
		// The menu is loaded a second time so it reads these prefs; the score saved for level 3
		// lets its button load that level directly.
		PlayerPrefs.SetString("show_intro", "false");
		PlayerPrefs.SetString("achievement_3", "true");
		PlayerPrefs.SetFloat("total_points_in_lvl_3", 10f);
		LoadMenu();
		Find("UI Root (3D)/Camera/LevelSelect/Level 3").SendMessage("OnClick");
		Host.Step(2);
		GameObject levelCamera = Find("Main Camera");
		Host.Hold("escape");
		Host.Step(2);
		Host.Release("escape");
		// Escape, held for two frames in level 3, pauses the game and opens the menu over the
		// still-loaded level.
		Assert.Equal(Player.STATE.PAUSE, Player.state);
		Assert.Equal(3, Application.loadedLevel);
		Assert.NotNull(Find("UI Root (3D)"));
		Assert.False(levelCamera.activeSelf);
		Assert.False(MenuButton("btn_start").gameObject.activeSelf);
		Assert.True(MenuButton("btn_resume").gameObject.activeSelf);
		Assert.False(Find("UI Root (3D)/Camera").GetComponent<AudioListener>().enabled);
		AchieveMenu achieves = Find("UI Root (3D)/Camera/Achievements").GetComponent<AchieveMenu>();
		// Achievement 3 is index 2 in the unlocked array.
		Assert.True(achieves.objArrayUnlocked[2].activeSelf);
		Assert.Equal("Tap on achieve to see\nits description!", achieves.achieveText.text);

		// The bloom button follows the saved pref while paused.
		PlayerPrefs.SetString("bloom", "false");
		Find("UI Root (3D)/Camera/MainMenu").SendMessage("MenuBloom");
		Assert.False(levelCamera.GetComponent<BloomOptimized>().enabled);

		PlayerPrefs.SetString("difficulty_level", "[00FF00]NORMAL");
		LevelLogic.Difficulty();
		Player.playerRigidbody.useGravity = false;
		Find("UI Root (3D)/Camera/MainMenu").SendMessage("MenuResume");
		Host.Step();
		Assert.Equal(Player.STATE.PLAY, Player.state);
		// Resuming on normal difficulty turns gravity back on, removes the menu and reactivates
		// the level camera.
		Assert.True(Player.playerRigidbody.useGravity);
		Assert.Null(Find("UI Root (3D)"));
		Assert.True(levelCamera.activeSelf);
	}

	[Fact]
	public void J07_PauseAndResume_OnMenuButtonAndEasyKeepsGravityOff()
	{
		Scenes.UseSceneLoader();
		Host.LoadScene(3, () => Scenes.Level(3));
		Host.Step(2);
		// Pausing via the GUI's OnMenu makes the ship kinematic; resuming on the default easy
		// difficulty clears that and leaves gravity off.
		Find("_GUI (3D)/Camera/Anchor/Panel GUI").SendMessage("OnMenu");
		Host.Step(2);
		Assert.Equal(Player.STATE.PAUSE, Player.state);
		Assert.True(Player.playerRigidbody.isKinematic);
		Find("UI Root (3D)/Camera/MainMenu").SendMessage("MenuResume");
		Host.Step(2);
		Assert.Equal(Player.STATE.PLAY, Player.state);
		Assert.False(Player.playerRigidbody.useGravity);
		Assert.False(Player.playerRigidbody.isKinematic);
	}

	[Fact]
	public void J08_QuitAndRate()
	{
		LoadMenu();
		// MenuQuit shows the rate window instead of quitting.
		menu.SendMessage("MenuQuit");
		Assert.True(menu.rateWindow.gameObject.activeSelf);
		Assert.Equal(0, Host.QuitCount);

		menu.SendMessage("MenuRateYes");
		Assert.Equal("true", PlayerPrefs.GetString("already_rated"));
		// Rating yes saves already_rated, opens the store page once and quits; rating no also
		// quits.
		Assert.Equal(new[] { "market://details?id=com.RallaDor.GravityBeats" }, Host.OpenedUrls);
		Assert.Equal(1, Host.QuitCount);
		menu.SendMessage("MenuRateNo");
		Assert.Equal(2, Host.QuitCount);

		MainMenu.ALREADY_RATED = true;
		menu.SendMessage("MenuQuit");
		// Once already rated, or when offline, MenuQuit quits at once.
		Assert.Equal(3, Host.QuitCount);
		MainMenu.ALREADY_RATED = false;
		Host.Reachability = NetworkReachability.NotReachable;
		menu.SendMessage("MenuQuit");
		Assert.Equal(4, Host.QuitCount);
	}

	[Fact]
	public void J09_Leaderboards()
	{
		// Offline, Leaderboards neither logs in nor shows a board; online, the first call logs in
		// and the second shows one.
		Host.Reachability = NetworkReachability.NotReachable;
		LoadMenu();
		menu.SendMessage("Leaderboards");
		Assert.False(NGooglePlayServices.UserLogged());
		Assert.Empty(PlayGamesPlatform.Instance.leaderboardsShown);

		Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		menu.SendMessage("Leaderboards");
		Assert.True(NGooglePlayServices.UserLogged());
		Assert.Empty(PlayGamesPlatform.Instance.leaderboardsShown);
		menu.SendMessage("Leaderboards");
		Assert.Single(PlayGamesPlatform.Instance.leaderboardsShown);

		// In a level the board is the level's own.
		Host.LoadScene(4, () => Scenes.Level(4));
		Host.Step();
		Find("_GUI (3D)/Camera/Anchor/Panel GUI").SendMessage("Leaderboards");
		// In a level, the board shown is that level's own.
		Assert.Equal("YOUR_LEADERBOARD_ID_LEVEL_4", PlayGamesPlatform.Instance.leaderboardsShown.Last());
	}

	[Fact]
	public void J10_AchievementsScreen()
	{
		LoadMenu();
		// AchieveShow turns on the second achievements camera after about 0.72 s, and AchieveHide
		// turns it off again within 0.42 s.
		menu.SendMessage("AchieveShow");
		Assert.True(menu.achieveCameras[0].activeSelf);
		Assert.False(menu.achieveCameras[1].activeSelf);
		Host.Run(0.72f);
		Assert.True(menu.achieveCameras[1].activeSelf);

		menu.SendMessage("AchieveHide");
		Host.Run(0.42f);
		Assert.False(menu.achieveCameras[1].activeSelf);
		Assert.True(menu.achieveCameras[0].activeSelf);
		menu.SendMessage("AchieveShow");
		Assert.False(menu.achieveCameras[1].activeSelf);
		Host.Run(0.8f);
		// A second show turns off the first camera within 0.8 s, and pressing achievements is
		// allowed again.
		Assert.False(menu.achieveCameras[0].activeSelf);
		Assert.True(MainMenu.canPressAchieve);
	}

	[Fact]
	public void J10_AchievementsScreen_MarksUnlockedAndShowsProgress()
	{
		// Seeds prefs in a bare scene before the menu reads them.
		Host.LoadScene(0, () => new GameObject("Seed").AddComponent<PlayerPrefsManager>());
		PlayerPrefs.SetString("achievement_3", "true");
		PlayerPrefs.SetInt("total_ship_crashed", 4);
		LoadMenu();
		AchieveMenu achieves = Find("UI Root (3D)/Camera/Achievements").GetComponent<AchieveMenu>();
		Assert.Equal("Tap on achieve to see\nits description!", achieves.achieveText.text);
		Assert.False(achieves.objArrayLocked[2].activeSelf);
		Assert.True(achieves.objArrayUnlocked[2].activeSelf);
		Assert.True(achieves.objArrayLocked[3].activeSelf);

		OnclickEvent click = Scenes.Make("Hint 20").AddComponent<OnclickEvent>();
		click.receiver = achieves.gameObject;
		click.functionName = "AchievementHint";
		click.intParameter = 20;
		click.SendMessage("OnClick");
		// Achievement 20's hint shows crash progress against 10, with its stroke at index 19.
		Assert.Equal("Crash 10 times total\n(4/10)", achieves.achieveText.text);
		Assert.True(achieves.strokesList[19].activeSelf);

		PlayerPrefs.SetInt("total_ship_crashed", 15);
		// Relaunch before loading the menu again so the new total of 15 is read; it is shown
		// capped at 10/10.
		Relaunch();
		LoadMenu();
		achieves = Find("UI Root (3D)/Camera/Achievements").GetComponent<AchieveMenu>();
		achieves.SendMessage("AchievementHint", 20);
		Assert.Equal("Crash 10 times total\n(10/10)", achieves.achieveText.text);
	}

	[Fact]
	public void J11_DevTools()
	{
		LoadMenu();
		LevelsManager levels = Find("UI Root (3D)/Camera/LevelSelect").GetComponent<LevelsManager>();
		PlayerPrefs.SetFloat("total_points_in_lvl_2", 70000f);
		menu.SendMessage("UnlockLevels");
		Host.Step();
		// UnlockLevels writes 10 to level 21's key but keeps a higher existing score, so 70000
		// stays and shows as silver.
		Assert.Equal(10f, PlayerPrefs.GetFloat("total_points_in_lvl_21"));
		Assert.Equal(70000f, PlayerPrefs.GetFloat("total_points_in_lvl_2"));
		Assert.All(levels.levels, l => Assert.True(l.activeSelf));
		Assert.Equal("MedalSilver", levels.sprites[1].spriteName);

		menu.SendMessage("DeleteSaves");
		Assert.False(PlayerPrefs.HasKey("music_volume"));
		Host.Step(2);
		// DeleteSaves removes saved prefs, and the volume key is still absent two frames later.
		Assert.False(LevelsManager.recheckLevels);
		Assert.False(PlayerPrefs.HasKey("music_volume"));

		MainMenu.SHOW_DEV_PANEL = true;
		Host.Step();
		Assert.True(menu.btn_devPanel.activeSelf);
		Assert.False(menu.developerPanel.activeSelf);
		MainMenu.SHOW_DEV_PANEL = true;
		Host.Step();
		Assert.False(menu.btn_devPanel.activeSelf);
		// Each frame that sees SHOW_DEV_PANEL flips the view: first the button shows, then the
		// panel.
		Assert.True(menu.developerPanel.activeSelf);
	}

	[Fact]
	public void J11_DevTools_ServerConfigShowsTheDevButton()
	{
		LoadMenu();
		Host.Run(0.5f);
		Assert.False(menu.btn_devPanel.activeSelf);
		Preload.useServerConfig = true;
		Preload.showDevPanel = true;
		Host.Run(0.3f);
		// The button stays hidden for the first 0.5 s; with server config and showDevPanel set, it
		// shows within 0.3 s.
		Assert.True(menu.btn_devPanel.activeSelf);
	}

	[Fact]
	public void J11_DevTools_SecretTouchSequenceSetsTheDebugger()
	{
		Host.LoadScene(0, () => new GameObject("Debugger").AddComponent<SecretDebugger>());
		// Touch counts stepped one per frame; the flag is only set on the frame after the last
		// touch, when the count is back to zero.
		foreach (int touches in new[] { 1, 1, 2, 1, 2, 2, 1 })
		{
			Host.TouchCount = touches;
			Host.Step();
		}
		Assert.False(SecretDebugger.secretDebugger);
		Host.TouchCount = 0;
		Host.Step();
		Assert.True(SecretDebugger.secretDebugger);
	}

	[Fact]
	public void J12_Giftiz()
	{
		LoadMenu();
		// Each click is counted once, and within six frames the icon sprite follows the binding's
		// button state: plain, badge on offer, warning on alert.
		menu.SendMessage("GifTiz");
		Assert.Equal(1, GiftizBinding.buttonClicks);
		Host.Step(6);
		Assert.Equal("giftiz_logo", menu.gifTizIcon.spriteName);
		GiftizBinding.giftizButtonState = GiftizBinding.GiftizButtonState.OFFER;
		Host.Step(6);
		Assert.Equal("giftiz_logo_badge", menu.gifTizIcon.spriteName);
		GiftizBinding.giftizButtonState = GiftizBinding.GiftizButtonState.ALERT;
		Host.Step(6);
		Assert.Equal("giftiz_logo_warning", menu.gifTizIcon.spriteName);
	}

	[Fact]
	public void J13_Credits()
	{
		LoadMenu();
		Transform left = Find("UI Root (3D)/Camera/LeftMenu").transform;
		Transform credits = left.Find("ScrollableCredits");
		credits.position = new Vector3(0, 2.44f, 0);
		Host.Step();
		Assert.False(MenuChild("btn_lvlChange").activeSelf);

		// Credits hide the title, achievements and menu buttons and show the scroll. The scroll
		// holds its start height for about 1.9 s and then moves down; a second press restores the
		// menu.
		left.SendMessage("BtnCredits");
		Assert.False(left.Find("lbl_title").gameObject.activeSelf);
		Assert.False(MenuChild("btn_achieves").activeSelf);
		Assert.False(MenuChild("Menu Buttons").activeSelf);
		Assert.True(credits.gameObject.activeSelf);
		Host.Run(1.9f);
		Assert.Equal(2.44f, credits.position.y, 4);
		Host.Run(0.5f);
		Assert.InRange(credits.position.y, 0.4548536f, 0.5f);

		left.SendMessage("BtnCredits");
		Assert.True(left.Find("lbl_title").gameObject.activeSelf);
		Assert.True(MenuChild("btn_achieves").activeSelf);
		Assert.False(credits.gameObject.activeSelf);

		Player.state = Player.STATE.PAUSE;
		Host.Step();
		// The level-change button shows only while the game is paused.
		Assert.True(MenuChild("btn_lvlChange").activeSelf);
	}

	[Fact]
	public void J14_LevelSelect()
	{
		Host.LoadScene(0, () => new GameObject("Seed").AddComponent<PlayerPrefsManager>());
		// Scores 160000, 100000, 60000, 11 and 10 for levels 1–5 unlock levels 1–5 but not 6, with
		// medals platinum, gold, silver, bronze and none.
		float[] scores = { 160000f, 100000f, 60000f, 11f, 10f };
		for (int i = 0; i < scores.Length; i++) PlayerPrefs.SetFloat("total_points_in_lvl_" + (i + 1), scores[i]);
		LoadMenu();
		LevelsManager levels = Find("UI Root (3D)/Camera/LevelSelect").GetComponent<LevelsManager>();
		Assert.Equal(new[] { true, true, true, true, true, false }, levels.levels.Take(6).Select(l => l.activeSelf));
		Assert.Equal(new[] { "MedalPlatinum", "MedalGold", "MedalSilver", "MedalBronze", "" }, levels.sprites.Take(5).Select(s => s.spriteName));
		levels.SendMessage("OnSelectionChange", "[FF0000]HARD");
		Assert.Equal("[FF0000] Real Gravity!!", levels.lbl_gravity.text);

		AudioSource music = Find("_PRELOAD").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Player.state = Player.STATE.PAUSE;
		levels.levels[5].SendMessage("OnClick");
		Host.Step();
		// While paused, clicking locked level 6 loads nothing.
		Assert.Equal(0, Application.loadedLevel);
		levels.levels[2].SendMessage("OnClick");
		Assert.Equal(Player.STATE.PLAY, Player.state);
		Assert.False(music.isPlaying);
		Assert.False(MenuButtons.menuMusic);
		Assert.Equal(3, IntroAnimation.tempLevel);
		Assert.Equal("false", PlayerPrefs.GetString("show_intro"));
		Host.Step();
		// Level 3 resumes play, stops the preload music, stores 3 as tempLevel and clears
		// show_intro, then loads scene 22 on the next frame.
		Assert.Equal(22, Application.loadedLevel);

		LoadMenu();
		Assert.False(Find("_PRELOAD").GetComponent<AudioSource>().isPlaying);
		Find("UI Root (3D)/Camera/LevelSelect/Level 2").SendMessage("OnClick");
		Host.Step();
		// Once show_intro is cleared, the Level 2 button loads scene 2 directly, music stays off
		// and a Player exists.
		Assert.Equal(2, Application.loadedLevel);
		Assert.NotNull(Find("Player"));
	}
}
