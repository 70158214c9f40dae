/*
 * Loads levels, changes static game state in LevelLogic, Player and InGameGUI, and steps frames so
 * the HUD picks up the change. The checks cover pickup icons, sound and music toggles, the restart
 * panel, sensor buttons, tutorial texts, end-of-level results and achievement popups. The result
 * tests follow one path from Finish through the points panel and saved preferences into
 * leaderboard, score-row and user-account writes. Some of these writes finish on another thread,
 * so the tests wait for them with SpinUntil and read the shared scores list under a lock.
 */
using System;
using System.Linq;
using GooglePlayGames;
using Parse;
using StandIn;
using UnityEngine;
using Xunit;

public class HudTests : LevelTest
{
	/// <summary>
	/// Looked up on every call rather than cached, so it still finds the panel after RestartYes or
	/// a new level load.
	/// </summary>
	static GameObject Gui() { return GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI"); }
	static bool Shown(string path) { return Hud(path).gameObject.activeSelf; }
	static string Text(string path) { return Hud(path).GetComponent<UILabel>().text; }

	[Fact]
	public void J25_Hud()
	{
		LoadLevel(6, () => Pickup("BlueKey", 30));
		// The counts are set directly. A quarter second later the HUD shows two containers and the
		// blue key, but not the red key.
		LevelLogic.containersGot = 2;
		LevelLogic.gotBlueKey = true;
		Host.Run(0.25f);
		Assert.True(Shown("ico_container/sprt_container") && Shown("ico_container2/sprt_container"));
		Assert.True(Shown("ico_bluekey/sprt_bluekey"));
		Assert.False(Shown("ico_redkey/sprt_redkey"));

		// The first InGameSound saves the 0.7 volume as last_sound_volume and sets sound to 0. The
		// second call restores 0.7, which NGUITools plays at 0.07, a tenth of it.
		PlayerPrefs.SetFloat("sound_volume", 0.7f);
		Host.Run(0.25f);
		Gui().SendMessage("InGameSound");
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("last_sound_volume"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("sound_volume"));
		Assert.Equal(0f, NGUITools.soundVolume);
		Host.Run(0.25f);
		Gui().SendMessage("InGameSound");
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("sound_volume"));
		Assert.Equal(0.07f, NGUITools.soundVolume, 3);

		// InGameMusic behaves the same way with a saved volume of 0.15, and shows the music-off
		// sprite while muted.
		Gui().SendMessage("InGameMusic");
		Assert.Equal(0.15f, PlayerPrefs.GetFloat("last_music_volume"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("music_volume"));
		Host.Run(0.25f);
		Assert.True(Shown("btn_music/sprt_musicOff"));
		Gui().SendMessage("InGameMusic");
		Assert.Equal(0.15f, PlayerPrefs.GetFloat("music_volume"));

		bool before = Shown("Panel RESTART");
		// The r key is held and released frame by frame, up to ten times, until the restart panel
		// changes visibility.
		for (int i = 0; i < 10 && Shown("Panel RESTART") == before; i++) { Host.Hold("r"); Host.Step(); Host.Release("r"); }
		Assert.NotEqual(before, Shown("Panel RESTART"));
		Gui().SendMessage("DontRestart");
		Assert.False(Shown("Panel RESTART"));
		Gui().SendMessage("RestartLevel");
		Assert.True(InGameGUI.restartPressed);
		Assert.True(Shown("Panel RESTART"));
		GameObject oldShip = player.gameObject;
		Gui().SendMessage("RestartYes");
		Host.Step();
		Assert.Equal(6, Application.loadedLevel);
		// Unity makes a destroyed object test as false, so this ternary turns the destroyed old
		// ship into a real null for Assert.Null.
		Assert.Null(oldShip ? oldShip : null);
		Assert.NotNull(GameObject.Find("Player"));

		Host.Step(2);
		// Within 20 steps of hiding sensors and the beta label, the sensor sprites are hidden and
		// the analog joystick is gone.
		InGameGUI.HIDE_SENSORS = true;
		InGameGUI.HIDE_BETA = true;
		Assert.True(Host.StepUntil(() => !Shown("sbtn_engine/sprt_engine"), 20));
		Assert.False(Shown("sbtn_rtouch/sprt_rtouch"));
		Assert.False(GameObject.FindWithTag("AnalogJoy"));
		Assert.False(Shown("beta_test_lbl"));

		// Opening the shop pauses the player. Two steps later OPEN_INGAME_SHOP is cleared and a
		// tween is running on the first menu.
		Gui().SendMessage("OpenGameShop");
		Host.Step(2);
		Assert.Equal(Player.STATE.PAUSE, Player.state);
		Assert.False(MainMenu.OPEN_INGAME_SHOP);
		Assert.True(iTween.Count(GameObject.Find("UI Root (3D)/Camera/Menu Tween 1")) > 0);
	}

	[Fact]
	public void J25_Hud_SensorButtons()
	{
		LoadLevel(6);
		// All four sensor buttons are pressed by message. With stabilisation on, a 30° roll
		// returns to under 1° within ten steps. The _Re messages then release all four.
		foreach (string button in new[] { "S_Engine", "S_LTouch", "S_RTouch", "S_Stab" }) Gui().SendMessage(button);
		Assert.True(InGameGUI.bool_engine && InGameGUI.bool_ltouch && InGameGUI.bool_rtouch && InGameGUI.bool_stab);
		player.transform.rotation = Quaternion.Euler(0, 0, 30);
		Host.Step(10);
		Assert.InRange(player.transform.eulerAngles.z, 0f, 1f);
		foreach (string button in new[] { "S_Engine_Re", "S_LTouch_Re", "S_RTouch_Re", "S_Stab_Re" }) Gui().SendMessage(button);
		Assert.False(InGameGUI.bool_engine || InGameGUI.bool_ltouch || InGameGUI.bool_rtouch || InGameGUI.bool_stab);
	}

	[Fact]
	public void J26_Tutorial()
	{
		LoadLevel(1);
		string[] texts =
		{
			"Hi PLAYER\nEhm.. Prophet!", "Your goal, is to get those\ndata discs above you.", "And bring them back to base,\nfor decryption.",
			"Easy you say?", "3..", "2..", "1..", "Go get some!"
		};
		var seen = new System.Collections.Generic.List<string>();
		// Records each new label text in order until the last line appears. The player must not be
		// able to fly before "Go get some!" and can fly 0.3 s after it.
		for (int i = 0; i < 1000 && !seen.Contains("Go get some!"); i++)
		{
			if (seen.LastOrDefault() != Text("txt_tutorial/Label")) seen.Add(Text("txt_tutorial/Label"));
			if (!seen.Contains("Go get some!")) Assert.False(Player.canFly);
			Host.Step();
		}
		Assert.Equal(texts, seen);
		Host.Run(0.3f);
		Assert.True(Player.canFly);

		// The trigger's name picks the tutorial: TutorialTrigger1 gives 15, TutorialTrigger3 gives
		// 17 and any other name gives 9.
		GameObject trigger = Box("TutorialTrigger1", "TutorialTrigger", new Vector3(5, 5, 0), Vector3.one);
		Enter(trigger);
		Assert.Equal(15, InGameGUI.tutNumber);
		Host.Run(0.25f);
		Assert.Equal("Some doors will require\nkeys to open.", Text("txt_tutorial/Label"));
		trigger.name = "TutorialTrigger3";
		Enter(trigger);
		Assert.Equal(17, InGameGUI.tutNumber);
		trigger.name = "Any";
		Enter(trigger);
		Assert.Equal(9, InGameGUI.tutNumber);
	}

	[Fact]
	public void J26_Tutorial_TesterNameAndLevelsThreeAndFive()
	{
		// A tester id replaces PLAYER in the first greeting.
		Preload.testerID = "Ann";
		LoadLevel(1);
		Host.Run(0.25f);
		Assert.Equal("Hi Ann\nEhm.. Prophet!", Text("txt_tutorial/Label"));

		LoadLevel(3);
		Player.redShieldCollected = true;
		Host.Run(0.25f);
		Assert.Equal("Great! You are now immune\nto red lasers.", Text("txt_tutorial/Label"));

		LoadLevel(5);
		Host.Run(0.25f);
		Assert.Equal(27, InGameGUI.tutNumber);
		Assert.StartsWith("On wider maps", Text("txt_tutorial/Label"));
		// Level 5 starts at tutorial 27. The Scouter message moves it to 28 in scout mode, and
		// dragging the camera ends the scout tutorial with a reminder.
		GameObject.Find("Main Camera").SendMessage("Scouter");
		Host.Run(0.25f);
		Assert.Equal(28, InGameGUI.tutNumber);
		Assert.True(InGameGUI.isScoutTutorial);
		CamCustom.isDrag = true;
		Host.Run(0.25f);
		Assert.Equal("Don't forget to leave the Scouter\nwhen you're ready to fly.", Text("txt_tutorial/Label"));
		Assert.False(InGameGUI.isScoutTutorial);
	}

	/// <summary>Finishes the level with the given results and waits for the results panel.</summary>
	void Finish(uint crashes, float seconds)
	{
		// The clock is set 0.1 s short of seconds, and the panel then reports the whole value, for
		// example 20 sec for Finish(1, 20f). The wait gives up after 12 steps.
		Player.shipCrashedTimes = crashes;
		LevelLogic.containersCollected = LevelLogic.containersInLevel;
		LevelLogic.timeSinceStart = seconds - 0.1f;
		InGameGUI.gotoNextLevel = true;
		Assert.True(Host.StepUntil(() => InGameGUI.SHOW_RESULT, 12));
	}

	[Fact]
	public void J27_Results()
	{
		PlayGamesPlatform.Activate().localUser.Authenticate(ok => { });
		LoadLevel(2, () => { Pickup("Container", 30); Pickup("Container", 40); });
		Finish(1, 20f);
		// Easy x2; two discs of two divide by 2; one crash: 17777; 20 s: round(17777 / 20 * 100) = 88885.
		float total = 17777 * 2 * 2 / 2.0f + 88885f;
		Assert.Equal(total, Gui().GetComponent<InGameGUI>().totalPoints);
		Assert.Equal("Total points: 124439", Text("Panel NEXT/_lbl_total"));
		Assert.Equal("Ship crashed: 1 time (17777 pts)", Text("Panel NEXT/_lbl_crashed"));
		Assert.Equal("Time elapsed: 20 sec (88885 pts)", Text("Panel NEXT/_lbl_time"));
		Assert.Equal("GOLD!", Text("Panel NEXT/_lbl_medal"));
		Assert.True(Shown("Panel NEXT/_medal_gold"));
		Assert.True(Shown("Panel NEXT/_lbl_record"));
		Assert.Equal(total, PlayerPrefs.GetFloat("total_points_in_lvl_2"));
		// The sign-up's continuation reports the total last: wait for it before reading what it writes.
		Assert.True(SpinUntil(() => Reported("LEADERBOARD_ID_PLACEHOLDER", 124439L)));
		// The same total also goes to the level-2 board.
		Assert.Contains(("YOUR_LEADERBOARD_ID_LEVEL_2", 124439L), PlayGamesPlatform.Instance.scores);

		// Exactly one GP15 row is written, holding the integer score, a generated player name and
		// the difficulty. No AS15 row is written.
		ParseObject row = ParseObject.GetQuery("GP15").FindAsync().Result.Single();
		Assert.Equal(124439, row["Score"]);
		Assert.Equal("Random +0", row["AplayerName"]);
		Assert.Equal("EASY", row["Difficulty"]);
		Assert.Empty(ParseObject.GetQuery("AS15").FindAsync().Result);

		// Not signed up yet: the log-in fails, so the player signs up with this score as the total.
		Assert.True(SpinUntil(() => ParseUser.CurrentUser != null));
		Assert.Equal("124439@scores.example", ParseUser.CurrentUser.Email);
		Assert.Equal(NGooglePlayServices.UserID(), ParseUser.CurrentUser.Username);

		// A lower score keeps the record; the running total grows.
		Gui().SendMessage("NextLevel");
		Host.Step();
		Assert.Equal(3, Application.loadedLevel);
		// Level 2 is reloaded directly, and difficulty is switched to hard through the saved,
		// colour-coded string before finishing.
		Host.LoadScene(2, () => { player = Scenes.Level(2); Pickup("Container", 30); });
		Host.Step(2);
		PlayerPrefs.SetString("difficulty_level", "[FF0000]HARD");
		LevelLogic.Difficulty();
		Finish(4, 100f);
		// Hard x4, one disc of one divides by 0.6; four crashes: 17777 / 4 = 4444; 100 s: 17777.
		Assert.Equal((float)Math.Round(4444 * 1 * 4 / 0.6f + 17777f), (float)Math.Round(Gui().GetComponent<InGameGUI>().totalPoints));
		Assert.Equal("BRONZE", Text("Panel NEXT/_lbl_medal"));
		Assert.False(Shown("Panel NEXT/_lbl_record"));
		// The saved level record stays at 124439, while the account email carries the running
		// total 124439 + 47404 = 171843.
		Assert.Equal(total, PlayerPrefs.GetFloat("total_points_in_lvl_2"));
		Assert.Equal((124439 + 47404) + "@scores.example", ParseUser.CurrentUser.Email);
	}

	[Fact]
	public void J27_Results_LogsInToAddToTheSavedTotalAndLastLevelGoesToTheOutro()
	{
		PlayGamesPlatform.Activate().localUser.Authenticate(ok => { });
		// An account with a total of 1000 exists but is logged out. Finishing logs in and adds
		// this level's points to 1000 instead of signing up again, so only one user row exists
		// afterwards.
		new ParseUser { Username = NGooglePlayServices.UserID(), Password = "USER_PASSWORD_PLACEHOLDER", Email = "1000@scores.example" }.SignUpAsync();
		ParseUser.LogOut();
		LoadLevel(21, () => Pickup("Container", 30));
		Finish(0, 10f);
		float points = Gui().GetComponent<InGameGUI>().totalPoints;
		Assert.True(SpinUntil(() => Reported("LEADERBOARD_ID_PLACEHOLDER", 1000 + (long)points)));
		Assert.Equal((1000 + (long)points) + "@scores.example", ParseUser.CurrentUser.Email);
		Assert.Single(ParseObject.GetQuery("_User").FindAsync().Result);

		// Level 21 is the last level, so NextLevel loads scene 23.
		Gui().SendMessage("NextLevel");
		Host.Step();
		Assert.Equal(23, Application.loadedLevel);
	}

	[Fact]
	public void J27_Results_AsianTimeZonesSaveAnAS15Row()
	{
		// TZ is changed and the cached zone data cleared so the local time zone is read anew. The
		// finally block restores both so later tests keep the original zone.
		string zone = Environment.GetEnvironmentVariable("TZ");
		Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai");
		TimeZoneInfo.ClearCachedData();
		try
		{
			LoadLevel(2, () => Pickup("Container", 30));
			Finish(0, 10f);
		}
		finally
		{
			Environment.SetEnvironmentVariable("TZ", zone);
			TimeZoneInfo.ClearCachedData();
		}
		// The UTC+8 zone saves an AS15 row tagged +8 and no GP15 row.
		Assert.Equal("+8", ParseObject.GetQuery("AS15").FindAsync().Result.Single()["TimeZone"]);
		Assert.Empty(ParseObject.GetQuery("GP15").FindAsync().Result);
	}

	[Fact]
	public void J27_Results_PointsOverTheLeaderboardMaximumAreCapped()
	{
		LoadLevel(2, () => Pickup("Container", 30));
		// A superBonus of 600000 pushes the total past the cap, so the saved score is 499999.
		InGameGUI.superBonus = 600000f;
		Finish(0, 10f);
		Assert.Equal(499999, ParseObject.GetQuery("GP15").FindAsync().Result.Single()["Score"]);
	}

	/// <summary>
	/// Waits up to 5000 ms and returns false on timeout, so the assertion fails instead of hanging.
	/// </summary>
	static bool SpinUntil(Func<bool> condition) { return System.Threading.SpinWait.SpinUntil(condition, 5000); }
	/// <summary>
	/// The list is read under its own lock so the read does not race the continuation that adds to
	/// it.
	/// </summary>
	static bool Reported(string board, long score) { lock (PlayGamesPlatform.Instance.scores) return PlayGamesPlatform.Instance.scores.Contains((board, score)); }

	static UILabel Popup() { return Hud("Panel ACHIEVE/_lbl_achieve").GetComponent<UILabel>(); }

	[Fact]
	public void J28_Achievements()
	{
		PlayGamesPlatform.Activate().localUser.Authenticate(ok => { });
		GameObject wall = null;
		LoadLevel(2, () => wall = Box("Wall", "Untagged", new Vector3(9, 9, 0), Vector3.one));
		// The first crash into a plain wall unlocks achievement 1, shows GET REKT, reports full
		// progress and counts one crash. After 3.5 s a second crash is counted as well.
		Touch(wall);
		Host.Step(2);
		Assert.Equal("true", PlayerPrefs.GetString("achievement_1"));
		Assert.Equal("GET REKT", Popup().text);
		Assert.Equal(100.0, PlayGamesPlatform.Instance.progress["YOUR_ACHIEVEMENT_ID_1"]);
		Assert.Equal(1, PlayerPrefs.GetInt("total_ship_crashed"));
		Host.Run(3.5f);
		Touch(wall);
		Host.Step(2);
		Assert.Equal(2, PlayerPrefs.GetInt("total_ship_crashed"));

		// A delivered disc is added to total_discs_delivered, and the level's container count is
		// reset to 0.
		LevelLogic.containersGot = 1;
		Player.newDiscGET = true;
		Host.Step();
		Assert.Equal(1, PlayerPrefs.GetInt("total_discs_delivered"));
		Assert.Equal(0, LevelLogic.containersGot);
	}

	[Fact]
	public void J28_Achievements_CrashesCountAfterMasterGrabberAndMoreThanTenGrantTheTenAchievement()
	{
		GameObject wall = null;
		LoadLevel(2, () => wall = Box("Wall", "Untagged", new Vector3(9, 9, 0), Vector3.one));
		// Eleven slots, master grabber among them; master bomber and the ten-achievement slot stay false.
		for (int i = 22; i <= 32; i++) LevelLogic.unlockedAchieves[i] = true;
		Touch(wall);
		Host.Step(2);
		Assert.Equal(1, PlayerPrefs.GetInt("total_ship_crashed"));
		Assert.Equal("true", PlayerPrefs.GetString("achievement_15"));
	}

	[Fact]
	public void J28_Achievements_TenUnlockedAndQueuedPopups()
	{
		LoadLevel(2);
		// Slots 21–28 are marked unlocked. Colliding with magnetto and the rotator unlocks 9 and
		// 10, which brings the count to ten and unlocks 15.
		for (int i = 1; i <= 8; i++) LevelLogic.unlockedAchieves[i + 20] = true;
		Player.collideMagnetto = true;
		Player.collideRotator = true;
		Host.Step(2);
		Assert.Equal(new[] { "true", "true", "true" }, new[] { 9, 10, 15 }.Select(n => PlayerPrefs.GetString("achievement_" + n)));
		// Popups queue up. Each text is still shown at 2.9 s and replaced by 3.1 s, and the next
		// one follows three seconds later.
		Assert.Equal("ACHIEVEMENT", Popup().text);
		Host.Run(2.9f);
		Assert.Equal("ACHIEVEMENT", Popup().text);
		Host.Run(0.2f);
		Assert.Equal("WIGGLE WIGGLE\n   WIGGLE", Popup().text);
		Host.Run(3f);
		Assert.Equal("NOTICE ME", Popup().text);
	}
}
