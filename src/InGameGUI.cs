/*
 * Drives the in-game HUD of a level scene. Start looks up the child widgets and launches a
 * coroutine that polls every 0.2 seconds. Each poll syncs the joystick, sound and key icons, runs
 * the scripted tutorial on early levels and, when gotoNextLevel is raised, scores the level.
 * Widget callbacks (sound, music, shields, sensor buttons, restart, menu) flip static flags and
 * PlayerPrefs values that the poll and other components read. The tutorial is a step counter,
 * tutNumber, that game events jump and two delay coroutines advance or clear. Scoring fills the
 * result panel, stores a per-level record, reports to Google Play leaderboards and saves a row
 * plus a running total to Parse.
 */
using UnityEngine;
using System;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using Parse;
using System.Text.RegularExpressions;

public class InGameGUI : MonoBehaviour
{
	/// <summary>
	/// One-shot request: the poll hides the beta label once and then clears this flag, so setting
	/// it again has no further effect after the label is hidden.
	/// </summary>
	public static bool HIDE_BETA;
	
	/// <summary>
	/// Refreshed from PlayerPrefs on every poll, so the toggle handlers always see the stored
	/// volume from at most 0.2 seconds ago rather than a value cached at start.
	/// </summary>
	float _soundVolume;
	float _musicVolume;
	Transform _soundOn;
	Transform _soundOff;
	
	Transform _musicOn;
	Transform _musicOff;
	
	/// <summary>
	/// HUD icons for carried containers and keys; Start hides them all and UpdateIcons turns them
	/// on as LevelLogic reports pickups.
	/// </summary>
	Transform ico_container;
	Transform ico_container2;
	Transform ico_redkey;
	Transform ico_greenkey;
	Transform ico_bluekey;
	Transform ico_yellowkey;
	
	//Ingame buttons
 	public Transform sbtn_engine;
	public Transform sbtn_ltouch;
	public Transform sbtn_rtouch;
	public Transform sbtn_stab;
	
	Transform _restartPanel;

	HintEngine hintEngine;
	SimpleProfiler simpleProfiler;
	
	/// <summary>
	/// One-shot request handled by the poll: it hides all four sensor buttons and the joystick,
	/// then resets itself to false.
	/// </summary>
	public static bool HIDE_SENSORS = false;
	
	/// <summary>
	/// Held state of the on-screen sensor buttons: each press handler sets its flag to true and the
	/// matching _Re handler clears it on release.
	/// </summary>
	public static bool bool_engine;
	public static bool bool_ltouch;
	public static bool bool_rtouch;
	public static bool bool_stab;
	
	Transform betaTest;
	
	[HideInInspector]
	public Transform btn_scouter;
	[HideInInspector]
	public Transform scouterHighlight;
	[HideInInspector]
	public Transform scouter_lbl;
	
	/// <summary>
	/// Set while the level 5 tutorial is on its scouter step (28) and cleared when the player drags
	/// the camera.
	/// </summary>
	public static bool isScoutTutorial;
	
	[HideInInspector]
	public Transform analogJoy;
	string UtcOffsetString;
	/// <summary>
	/// The local UTC offset with its sign flipped, taken once when the component is created; Start
	/// turns it into UtcOffsetString.
	/// </summary>
	TimeSpan UtcOffset = -TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);
	
	/// <summary>
	/// Raised by RestartLevel and never cleared in this class.
	/// </summary>
	public static bool restartPressed;
	/// <summary>
	/// True once the result panel has been filled; the poll then hides the joystick and stabilizer
	/// button while the player state is still PLAY.
	/// </summary>
	public static bool SHOW_RESULT;
	
	private UIAtlas uiAtlas;
	
	NGoogleADS ads;
	/// <summary>
	/// Running cumulative score read back from the digits of the Parse user's email and then
	/// written back after this level's points are added.
	/// </summary>
	double totalScores;
	
	public static Transform btn_redShield;
	public static Transform btn_greenShield;
	public static Transform btn_blueShield;
	public static UISprite redShield_alpha;
	public static UISprite greenShield_alpha;
	public static UISprite blueShield_alpha;
	public static UISprite redGlow_alpha;
	public static UISprite greenGlow_alpha;
	public static UISprite blueGlow_alpha;
	
	//Tutorial stuff
	UILabel tutorial_screenbox;
	/// <summary>
	/// Current tutorial step; 0 shows nothing. Level 1 starts it at 1, game events jump it to fixed
	/// steps, TutorialWait adds one after a delay and TutorialPoof resets it to 0.
	/// </summary>
	public static int tutNumber;
	/// <summary>
	/// Guard shared by TutorialWait and TutorialPoof so that only one delay runs at a time;
	/// Tutorial re-issues the same StartCoroutine on every poll, and without this guard each poll
	/// would queue another increment.
	/// </summary>
	bool isTutorial;
	/// <summary>
	/// Latches that make each event-driven tutorial jump happen once, even though its trigger
	/// condition stays true on later polls.
	/// </summary>
	bool stopTut10;
	bool stopTut11;
	bool stopTut19;
	bool stopTut20;
	bool stopTut20a;
	bool stopTut26;
	bool stopTut27;
	bool stopTut29;
	/// <summary>
	/// Becomes true at tutorial step 8; until then Tutorial forces Player.canFly off on every poll
	/// of level 1.
	/// </summary>
	bool letItFly;
	/// <summary>
	/// Stored record for this level, read once in Start; the tutorial runs only while it is below
	/// 11, so a level that already has a real score skips its tutorial.
	/// </summary>
	float pointsInLvl;
	Transform tutorialObj;
	Transform tutorialArrow;
	Transform tutorialArrow2;
	UISprite sprtEngine;
	UISprite sprtStab;
	UISprite sprtLTouch;
	UISprite sprtRTouch;
	
	//Mission finished
	Transform _nextLevelPanel;
	UILabel _lbl_crashed;
	UILabel _lbl_difficulty;
	UILabel _lbl_level;
	UILabel _lbl_medal;
	UILabel _lbl_time;
	UILabel _lbl_bonus;
	UILabel _lbl_total;
	Transform _lbl_record;
	Transform _medal_bronze;
	Transform _medal_silver;
	Transform _medal_gold;
	Transform _medal_platinum;
	/// <summary>
	/// Request to score the level. The poll calls OnNextLevel while it is true, and OnNextLevel
	/// clears it only inside its guarded branch, so the call repeats each poll until that branch
	/// runs.
	/// </summary>
	public static bool gotoNextLevel;
	[HideInInspector]
	public float totalPoints;
	/// <summary>
	/// Extra points added straight into the level total; Start resets it to 0.
	/// </summary>
	public static float superBonus;
	
	
	/// <summary>
	/// Scenes below index 22 get the button repositioner and the analog joystick; the poll applies
	/// the same index check before it touches analogJoy.
	/// </summary>
	void Awake () 
	{
		if( Application.loadedLevel < 22 )
		{
			gameObject.AddComponent<RepositionGUIbtns>();
			analogJoy = GameObject.FindWithTag("AnalogJoy").GetComponent<Transform>();
			
			
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// Builds a text time zone from the flipped offset. At local UTC+2 the field holds -2h,
		// which is not above zero, so the prefix is "+"; the hours read "-2", and removing the
		// minus gives "+2". At UTC-5 the field holds +5h, giving "-5". Half-hour zones keep their
		// fraction, as in "+5.5".
		UtcOffsetString = (UtcOffset > TimeSpan.Zero ? "-" : "+") + UtcOffset.TotalHours.ToString().Replace("-", string.Empty);
		ads = GameObject.Find("LevelLogic").GetComponent<NGoogleADS>();
		//Tutorial stuff
		tutNumber = 0;
		
		pointsInLvl = PlayerPrefs.GetFloat ("total_points_in_lvl_" + Application.loadedLevel);
		
		// Only the first level starts its tutorial at step 1; the other levels wait at 0 until an
		// event sets a step.
		if( Application.loadedLevel == 1 )
		{
			tutNumber = 1;
		}
		
		if( LevelLogic.DEBUG ) 
			Debug.Log("*** Level record: " + PlayerPrefs.GetFloat ("total_points_in_lvl_" + Application.loadedLevel) + " pts");
		
		_soundOn = transform.Find("btn_sound/sprt_soundOn"); 
		_soundOff = transform.Find("btn_sound/sprt_soundOff"); 
		
		_musicOn =  transform.Find("btn_music/sprt_musicOn"); 
		_musicOff = transform.Find("btn_music/sprt_musicOff"); 
		
		btn_redShield = transform.Find("shield_red");
		btn_greenShield = transform.Find("shield_green");
		btn_blueShield = transform.Find("shield_blue");
		
		redShield_alpha = transform.Find("shield_red/sprite").GetComponent<UISprite>();
		greenShield_alpha = transform.Find("shield_green/sprite").GetComponent<UISprite>();
		blueShield_alpha = transform.Find("shield_blue/sprite").GetComponent<UISprite>();
		redGlow_alpha = transform.Find("shield_red/r_glow").GetComponent<UISprite>();
		greenGlow_alpha = transform.Find("shield_green/g_glow").GetComponent<UISprite>();
		blueGlow_alpha = transform.Find("shield_blue/b_glow").GetComponent<UISprite>();
		
		ico_container = transform.Find("ico_container/sprt_container");
		ico_container2 = transform.Find("ico_container2/sprt_container");
		ico_redkey = transform.Find("ico_redkey/sprt_redkey");
		ico_greenkey = transform.Find("ico_greenkey/sprt_greenkey");
		ico_bluekey = transform.Find("ico_bluekey/sprt_bluekey");
		ico_yellowkey = transform.Find("ico_yellowkey/sprt_yellowkey");
		
		sbtn_engine = transform.Find("sbtn_engine/sprt_engine");    
		sbtn_ltouch = transform.Find("sbtn_ltouch/sprt_ltouch");   
		sbtn_rtouch = transform.Find("sbtn_rtouch/sprt_rtouch");   
		sbtn_stab = transform.Find("sbtn_stab/sprt_stab");   
		
		tutorial_screenbox = transform.Find("txt_tutorial/Label").GetComponent<UILabel>();
		
		_restartPanel = transform.Find("Panel RESTART");
		_nextLevelPanel = transform.Find("Panel NEXT");
		_lbl_crashed = transform.Find("Panel NEXT/_lbl_crashed").GetComponent<UILabel>();
		_lbl_difficulty = transform.Find("Panel NEXT/_lbl_difficulty").GetComponent<UILabel>();
		_lbl_level = transform.Find("Panel NEXT/_lbl_level").GetComponent<UILabel>();
		_lbl_medal = transform.Find("Panel NEXT/_lbl_medal").GetComponent<UILabel>();
		_lbl_time = transform.Find("Panel NEXT/_lbl_time").GetComponent<UILabel>();
		_lbl_bonus = transform.Find("Panel NEXT/_lbl_bonus").GetComponent<UILabel>();
		_lbl_total = transform.Find("Panel NEXT/_lbl_total").GetComponent<UILabel>();
		_lbl_record = transform.Find("Panel NEXT/_lbl_record");
		_medal_bronze = transform.Find("Panel NEXT/_medal_bronze");
		_medal_silver = transform.Find("Panel NEXT/_medal_silver");
		_medal_gold = transform.Find("Panel NEXT/_medal_gold");
		_medal_platinum = transform.Find("Panel NEXT/_medal_platinum");
		
		betaTest = transform.Find("beta_test_lbl");
		
		// The scouter widgets exist only from scene 5 on; the tutorial reads scouter_lbl only on
		// level 5, so these fields stay null on earlier levels.
		if( Application.loadedLevel > 4 )
		{
			btn_scouter = transform.Find("btn_scout");
			scouterHighlight = btn_scouter.transform.Find("sprt_scoutOn");
			scouter_lbl = transform.Find("scouter_lbl");
		}
		

		// Shields and pickup icons start hidden; UpdateIcons and other code turn them on when the
		// matching item is owned.
		btn_redShield.gameObject.SetActive(false);
		btn_greenShield.gameObject.SetActive(false);
		btn_blueShield.gameObject.SetActive(false);
		
		ico_container.gameObject.SetActive(false);
		ico_container2.gameObject.SetActive(false);
		ico_redkey.gameObject.SetActive(false);
		ico_greenkey.gameObject.SetActive(false);
		ico_bluekey.gameObject.SetActive(false);
		ico_yellowkey.gameObject.SetActive(false);
		
		hintEngine = GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI").GetComponent<HintEngine>();
		simpleProfiler = GameObject.Find("LevelLogic").GetComponent<SimpleProfiler>();
		
		SHOW_RESULT = false;
		isScoutTutorial = false;
		
		// Started by name, after every lookup above, because the poll uses these fields from its
		// first pass.
		StartCoroutine("NUpdate");
		superBonus = 0;
		
		sprtStab = transform.Find("sbtn_stab/sprt_stab").GetComponent<UISprite>();
		bool_stab = false;
	}
	
	/// <summary>
	/// Polling loop that replaces Update and runs five times a second for the life of the
	/// component. The order inside one pass matters: volumes are read before UpdateIcons draws the
	/// music icon, and scoring runs before the one-shot hide flags.
	/// </summary>
	IEnumerator NUpdate()
	{
		while(true)
		{
			if( Application.loadedLevel < 22 )
			{
				// Shows the joystick during play, hides it on pause, and hides both the joystick
				// and stabilizer once the result is shown; the active checks keep it from
				// re-setting an object that is already in that state.
				if (Player.state == Player.STATE.PLAY && !SHOW_RESULT && !analogJoy.gameObject.active) 
				{
			        analogJoy.gameObject.SetActive(true);   
			    }
				else if (Player.state == Player.STATE.PAUSE && analogJoy.gameObject.active) 
				{
			        analogJoy.gameObject.SetActive(false);
			    } 
				else if (Player.state == Player.STATE.PLAY && SHOW_RESULT) 
				{
					analogJoy.gameObject.SetActive(false);
					sbtn_stab.gameObject.SetActive(false);
			    }
			}
			
			
			//Restart
			if( Input.GetKeyDown(KeyCode.R) )
			{
				// The R key toggles the restart panel; it uses the same toggle as the restart
				// button.
				_restartPanel.gameObject.active = !_restartPanel.gameObject.active;
			}

			
			_soundVolume = PlayerPrefs.GetFloat ("sound_volume");
			_musicVolume = PlayerPrefs.GetFloat ("music_volume");
			
			UpdateIcons();
			
			//Tutorial screen
			if( Application.loadedLevel <= 5 && pointsInLvl < 11.0f ) Tutorial();
			
			if(gotoNextLevel) OnNextLevel();
			
			if(HIDE_SENSORS)
			{
				sbtn_engine.gameObject.SetActive(false);  
				sbtn_ltouch.gameObject.SetActive(false);   
				sbtn_rtouch.gameObject.SetActive(false); 
				sbtn_stab.gameObject.SetActive(false);   
				analogJoy.gameObject.SetActive(false);
				HIDE_SENSORS = false;
			}
			
			if(HIDE_BETA)
			{
				betaTest.gameObject.SetActive(false);
				HIDE_BETA = false;
			}
			
			yield return new WaitForSeconds(.2f);
		}
	}
	
	//In game shop
	void OpenGameShop()
	{
		OnMenu();
		MainMenu.OPEN_INGAME_SHOP = true;
	}
	
	//Sound on off
	void InGameSound()
	{
		// Tells the sound engine to re-read the volumes it takes from PlayerPrefs.
		SoundEngine.updateSoundEngine = true;
		if (_soundVolume != 0.0f) 
		{
			_soundOn.gameObject.SetActive(false);
			_soundOff.gameObject.SetActive(true);
			
			PlayerPrefs.SetFloat ("last_sound_volume", _soundVolume);
			PlayerPrefs.SetFloat ("sound_volume", 0.0f);
			NGUITools.soundVolume = 0f;
		} 
		else 
		{
			_soundOn.gameObject.SetActive(true);
			_soundOff.gameObject.SetActive(false);
			
			PlayerPrefs.SetFloat ("sound_volume", PlayerPrefs.GetFloat ("last_sound_volume"));
			NGUITools.soundVolume = PlayerPrefs.GetFloat ("last_sound_volume") / 10;
		}
	}
	
	//Music on off
	void InGameMusic()
	{
		SoundEngine.updateSoundEngine = true;
		if (_musicVolume != 0) 
		{
			_musicOn.gameObject.SetActive(true);
			_musicOff.gameObject.SetActive(false);
			
			PlayerPrefs.SetFloat ("last_music_volume", _musicVolume);
			PlayerPrefs.SetFloat ("music_volume", 0);	
		} 
		else 
		{
			_musicOn.gameObject.SetActive(false);
			_musicOff.gameObject.SetActive(true);
			
			PlayerPrefs.SetFloat ("music_volume", PlayerPrefs.GetFloat ("last_music_volume"));
		}
	}
	
	//To menu
	void OnMenu()
	{
		if(Player.state == Player.STATE.PLAY )
		{
			Player.state = Player.STATE.PAUSE;
			EasyJoystick.resetJoy = true;
			Application.LoadLevelAdditive("_Menu");
			MainMenu.IN_MENU = true;
			
		}
		
		if(Player.state == Player.STATE.SCOUT)
		{
			EasyJoystick.resetJoy = true;
			Application.LoadLevelAdditive("_Menu");
			MainMenu.IN_MENU = true;
		}
	}
	
	void S_Engine()
	{
		bool_engine = true;
	}
	
	void S_LTouch()
	{
		bool_ltouch = true;
	}
	
	void S_RTouch()
	{
		bool_rtouch = true;
	}
	
	void S_Stab()
	{
		bool_stab = true;
	}
	
	void S_Engine_Re()
	{
		bool_engine = false;
	}
	
	void S_LTouch_Re()
	{
		bool_ltouch = false;
	}
	
	void S_RTouch_Re()
	{
		bool_rtouch = false;
	}
	
	void S_Stab_Re()
	{
		bool_stab = false;
	}
	
	/// <summary>
	/// Redraws icons from the current state on every poll. Containers show one icon for 1, two for
	/// 2, and none for any other count. Key icons are only ever switched on here, so a key stays
	/// shown for the rest of the level.
	/// </summary>
	void UpdateIcons()
	{
		//Music
		if (_musicVolume != 0.0f) 
		{
			_musicOn.gameObject.SetActive(true);
			_musicOff.gameObject.SetActive(false);
		} 
		else 
		{
			_musicOn.gameObject.SetActive(false);
			_musicOff.gameObject.SetActive(true);
		}
		
		if(LevelLogic.containersGot == 1)
		{
			ico_container.gameObject.SetActive(true);
		} 
		else if(LevelLogic.containersGot == 2)
		{
			ico_container.gameObject.SetActive(true);
			ico_container2.gameObject.SetActive(true);
		} 
		else 
		{
			ico_container.gameObject.SetActive(false);
			ico_container2.gameObject.SetActive(false);
		}
		
		//Keys
		if(LevelLogic.gotRedKey == true)
		{
			ico_redkey.gameObject.SetActive(true);
		}
		
		if(LevelLogic.gotGreenKey == true)
		{
			ico_greenkey.gameObject.SetActive(true);
		}
		
		if(LevelLogic.gotBlueKey == true)
		{
			ico_bluekey.gameObject.SetActive(true);
		}
		
		if(LevelLogic.gotSilverKey == true)
		{
			ico_yellowkey.gameObject.SetActive(true);
		}
	}
	
	//Shields
	void RedShield()
	{
		if(Player.shield != Player.SHIELD.RED_SHIELD && Player.canFly == true){
			Player.shield = Player.SHIELD.RED_SHIELD;
			hintEngine.SetHint( true, "Red Shield ACTIVE");
		} 
		else 
		{
			Player.shield = Player.SHIELD.NO_SHIELD;
		}
	}
	
	void GreenShield()
	{
		if(Player.shield != Player.SHIELD.GREEN_SHIELD && Player.canFly == true){
			Player.shield = Player.SHIELD.GREEN_SHIELD;
			hintEngine.SetHint( true, "Green Shield ACTIVE");
		} 
		else 
		{
			Player.shield = Player.SHIELD.NO_SHIELD;
		}
	}
	
	void BlueShield()
	{
		if(Player.shield != Player.SHIELD.BLUE_SHIELD  && Player.canFly == true){
			Player.shield = Player.SHIELD.BLUE_SHIELD;
			hintEngine.SetHint( true, "Blue Shield ACTIVE");
		} 
		else 
		{
			Player.shield = Player.SHIELD.NO_SHIELD;
		}
	}
	
	//Restart PANEL
	void RestartLevel()
	{
		_restartPanel.gameObject.active = !_restartPanel.gameObject.active;
		restartPressed = true;
	}
	
	void DontRestart()
	{
		_restartPanel.gameObject.SetActive(false);
	}
	
	void RestartYes()
	{
		// Reloads the current scene index, which resets all scene objects; static fields in this
		// class are reset by Start.
		Application.LoadLevel(Application.loadedLevel);
	}
	
//Tutorial screen
	void Tutorial()
	{
		tutorialObj = transform.Find("Tutorial");
		tutorialArrow = transform.Find("tut_arrow");
		tutorialArrow2 = transform.Find("tut_arrow2");
		if(Application.loadedLevel == 1 )
		{
			sprtEngine = transform.Find("sbtn_engine/sprt_engine").GetComponent<UISprite>();
			
			// Keeps flight locked on level 1 until the countdown reaches step 8.
			if(letItFly == false)
			{
				Player.canFly = false;
			}
			
			if(stopTut10 == false)
			{
				tutorialObj.gameObject.SetActive(true);
			}
			
			// Picking up the first container jumps to step 10 and hides the intro panel.
			// Delivering it (containersCollected 1) then jumps to step 11, which chains 11 to 14
			// through the delays.
			if(LevelLogic.containersGot == 1 && stopTut10 == false)
			{
				tutNumber = 10;
				stopTut10 = true;
				tutorialObj.gameObject.SetActive(false);
			}
			
			if(LevelLogic.containersCollected == 1 && stopTut11 == false )
			{
				tutNumber = 11;
				stopTut11 = true;
			}
			
		}
			
		if(Application.loadedLevel == 3)
		{
			// Level 3: collecting the red shield jumps to step 19 and the green shield to step 20.
			// Step 20 then runs 20 to 25 through the delays.
			if(Player.redShieldCollected == true && stopTut19 == false)
			{
				tutNumber = 19;
				stopTut19 = true;
			}
			if(Player.greenShieldCollected == true && stopTut20 == false)
			{
				tutNumber = 20;
				stopTut20 = true;
			}
			
			
			
			// With the green shield owned, the arrows pointing at the shield buttons are hidden
			// once the player selects red or turns shields off.
			if(Player.greenShieldCollected == true){
				if(Player.shield == Player.SHIELD.RED_SHIELD || Player.shield == Player.SHIELD.NO_SHIELD)
				{
					tutorialArrow.gameObject.SetActive(false);
					tutorialArrow2.gameObject.SetActive(false);
				}
			}
			
			// A crash with only the red shield owned and shields off shows the reminder at step 26
			// once.
			if( Player.redShieldCollected == true && Player.shipCrashedTimes >= 1 && Player.shield == Player.SHIELD.NO_SHIELD && stopTut26 == false && !Player.greenShieldCollected ) 
			{
				tutorial_screenbox.gameObject.SetActive(true);
				tutNumber = 26;
				stopTut26 = true;
			}
		}
		
		// Level 5 scouter lesson. It shows step 27 until scouting starts, then step 28. Once
		// scouting has started, any drag of the camera moves to step 29. stopTut29 then ends this
		// block for good.
		if(Application.loadedLevel == 5 && pointsInLvl < 11.0f && stopTut29 == false)
		{
			sprtEngine = transform.Find("sbtn_engine/sprt_engine").GetComponent<UISprite>();
			sprtLTouch = transform.Find("sbtn_ltouch/sprt_ltouch").GetComponent<UISprite>();
			sprtRTouch = transform.Find("sbtn_rtouch/sprt_rtouch").GetComponent<UISprite>();
			
			//Scouter TUT
			
			if( CameraFocus.isScouting == false && stopTut27 == false ) 
			{
				tutNumber = 27;
			}
			else if(tutNumber != 29 )
			{
				isScoutTutorial = true;
				stopTut27 = true;
				tutNumber = 28;
			}  
			
			if( stopTut27 == true && CamCustom.isDrag == true)
			{
				isScoutTutorial = false;
				tutNumber = 29;
				stopTut29 = true;
			}
		}
		
		switch (tutNumber)
        {
            case 1:
				// The field still holds the prompt text when no name was entered, so that case
				// greets PLAYER.
				if(Preload.testerID != "Enter your name:")
				{
					tutorial_screenbox.text = "Hi " + Preload.testerID + "\nEhm.. Prophet!";
				} else
				{
					tutorial_screenbox.text = "Hi PLAYER\nEhm.. Prophet!";
				}
				StartCoroutine ("TutorialWait", 3);
				break;
            case 2:
            	tutorial_screenbox.text = "Your goal, is to get those\ndata discs above you.";
				StartCoroutine ("TutorialWait", 4);
				break;
            case 3:
            	tutorial_screenbox.text = "And bring them back to base,\nfor decryption.";
				StartCoroutine ("TutorialWait", 4);
				break;
            case 4:
            	tutorial_screenbox.text = "Easy you say?";
				StartCoroutine ("TutorialWait", 2);
				break;
            case 5:
            	tutorial_screenbox.text = "3..";
				StartCoroutine ("TutorialWait", .3f);
				break;
            case 6:
            	tutorial_screenbox.text = "2..";StartCoroutine ("TutorialWait", .3f);
				break;
            case 7:
            	tutorial_screenbox.text = "1..";
				StartCoroutine ("TutorialWait", .3f);
				break;
            case 8:
            	tutorial_screenbox.text = "Go get some!";
				// Step 8 lifts the flight lock and tints the engine button green; there is no
				// coroutine, so the counter stays at 8 until an event changes it.
				letItFly = true;
				Player.canFly = true;
				sprtEngine.color = new Color(0, 1, 0, .275f);
				break;
			case 9:
            	tutorial_screenbox.text = "Stabilize your ship by holding\nthe stabilization button,\notherwise your ship will crash!";
				sprtEngine.color = new Color(1, 1, 1, 0.1175f);
				tutorialArrow.gameObject.SetActive(true);
				break;
			case 10:
				tutorial_screenbox.text = "Good job!\nNow bring it back to the\ndecrypting platform.";
				tutorialArrow.gameObject.SetActive(false);
				break;
			case 11:
				tutorial_screenbox.text = "Remember";
				StartCoroutine ("TutorialWait", 3);
				break;
			case 12:
            	tutorial_screenbox.text = "You can only transfer\none disc at a time!";
				StartCoroutine ("TutorialWait", 5);
				break;
            case 13:
            	tutorial_screenbox.text = "Now that you've got the basics,\nstart collecting those data discs!";
				StartCoroutine ("TutorialWait", 5);
				break;
			case 14:
				tutorial_screenbox.text = "Good luck!";
				StartCoroutine ("TutorialPoof", 3);
				break;
			case 15:
				tutorial_screenbox.text = "Some doors will require\nkeys to open.";
				StartCoroutine ("TutorialWait", 4);
				break;
			case 16:
				tutorial_screenbox.text = "Others can only be accessed\nin one direction.";
				StartCoroutine ("TutorialPoof", 3);
				break;	
			case 17:
				tutorial_screenbox.text = "Beware of lasers!\nThey will wreck your ship!";
				tutorialObj.gameObject.SetActive(false);
				StartCoroutine ("TutorialWait", 3);
				break;	
			case 18:
				tutorial_screenbox.text = "Go find a shield!";
				StartCoroutine ("TutorialPoof", 2);
				break;
			case 19:
				tutorial_screenbox.gameObject.SetActive(true);
				tutorial_screenbox.text = "Great! You are now immune\nto red lasers.";
				StartCoroutine ("TutorialPoof", 3);
				break;
			case 20:
				// stopTut20a makes the arrows and the wait start only on the first poll at step
				// 20.
				if(stopTut20a == false)
				{
					tutorial_screenbox.gameObject.SetActive(true);
					tutorial_screenbox.text = "You can switch shields anytime by\ntapping on the shield you need";
					tutorialArrow.gameObject.SetActive(true);
					tutorialArrow2.gameObject.SetActive(true);
					StartCoroutine ("TutorialWait", 5);
					stopTut20a = true;
				}
				break;
			case 21:
				tutorial_screenbox.text = "You can also turn them off";
				StartCoroutine ("TutorialWait", 4);
				break;
			case 22:
				tutorial_screenbox.text = "By tapping on your active shield.";
				StartCoroutine ("TutorialWait", 4);
				break;
			case 23:
				tutorial_screenbox.text = "To meet SuperComp";
				StartCoroutine ("TutorialWait", 4);
				break;
			case 24:
				tutorial_screenbox.text = "You need to get data discs\nfrom each testing room!";
				StartCoroutine ("TutorialWait", 4);
				break;
			case 25:
				tutorial_screenbox.text = "Good luck and have fun!";
				StartCoroutine ("TutorialPoof", 3);
				break;
			case 26:
				tutorial_screenbox.text = "Oops! Your ship crashed!\nTap the shield again\nto turn it back on.";
				tutorialArrow.gameObject.SetActive(true);
				StartCoroutine ("TutorialPoof", 5);
				break;
				
			case 27:
				tutorial_screenbox.text = "On wider maps you can use\nthe Scouter to look around\nand plan your flight.";
				tutorialArrow.gameObject.SetActive(true);
				break;
			case 28:
				scouter_lbl.gameObject.SetActive(false);
				tutorial_screenbox.text = "Move with the scouter by swiping\nyour finger on the screen.";
				tutorialArrow.gameObject.SetActive(false);
				break;
			case 29:
				tutorial_screenbox.text = "Don't forget to leave the Scouter\nwhen you're ready to fly.";
				tutorialArrow.gameObject.SetActive(true);
				StartCoroutine ("TutorialPoof", 5);
				break;
        }
	}
	
	/// <summary>
	/// Adds one to tutNumber after the delay. If another delay is already running it returns at
	/// once, so repeated calls from each poll advance the counter only once per step.
	/// </summary>
	public IEnumerator TutorialWait(float _timeToWait)
	{
		if (isTutorial) yield break;
		isTutorial = true;
		yield return new WaitForSeconds (_timeToWait);
		tutNumber++;
		isTutorial = false;
	}
	
	/// <summary>
	/// Ends a tutorial run after the delay. It hides the text box and arrows and sets tutNumber to
	/// 0, which matches no case, so nothing shows until an event sets a step. On level 5 it brings
	/// back the scouter label if the player is still scouting.
	/// </summary>
	public IEnumerator TutorialPoof(int _timeToWait)
	{
		if (isTutorial) yield break;
		isTutorial = true;
		yield return new WaitForSeconds (_timeToWait);
		tutorial_screenbox.gameObject.SetActive(false);
		tutNumber = 0;
		tutorialArrow.gameObject.SetActive(false);
		if(tutorialArrow2 != null && tutorialArrow2.gameObject.active)
		{
			tutorialArrow2.gameObject.SetActive(false);
		}
		
		if(Application.loadedLevel == 5 && CameraFocus.isScouting == true) scouter_lbl.gameObject.SetActive(true);
		
		isTutorial = false;
	}

	/// <summary>
	/// Scores a finished level once its containers are done. Total = crashBonus × containers in
	/// level × difficulty multiplier ÷ container multiplier, plus the time bonus and superBonus,
	/// with flat additions on some levels. Example: 0 crashes, 3 containers, NORMAL and 120 s gives
	/// 25366×3×3/2 = 114147. The time bonus is 14814, so the total is 128961, a gold medal.
	/// </summary>
	void OnNextLevel()
	{
		if(Application.loadedLevel < 22 && LevelLogic.containersInLevel > 0 )
		{
			if(InGameShop.UNLOCK_ADS == false)
			{
				if (Application.internetReachability != NetworkReachability.NotReachable)
				{ 
					ADSwitcher.ShowADS();
				}
			}
			
			_medal_platinum.gameObject.SetActive(false);
			_medal_gold.gameObject.SetActive(false);
			_medal_silver.gameObject.SetActive(false);
			_medal_bronze.gameObject.SetActive(false);
			
			// EASY 2, NORMAL 3, HARD 4; any other difficulty value keeps 1.
			int _difficultyMultiplier = 1;
			
			if(LevelLogic.difficulty == LevelLogic.DIFFICULTY.EASY)
			{
				_difficultyMultiplier = 2;
			} else if(LevelLogic.difficulty == LevelLogic.DIFFICULTY.NORMAL)
			{
				_difficultyMultiplier = 3;
			} else if(LevelLogic.difficulty == LevelLogic.DIFFICULTY.HARD)
			{
				_difficultyMultiplier = 4;
			}
			
			
			// The divisor is 0.6 when containersCollected is exactly 1, which scales that total up
			// by about 3.3; any other count divides by 2.
			float _containersMultiplier = 2.0f;
			if(LevelLogic.containersCollected == 1)
			{
				_containersMultiplier = 0.6f;
			}
			
			
			
			
			// A crash-free run earns the fixed 25366. Otherwise the bonus is 17777 divided by the
			// crash count with integer division, so 2 crashes give 8888 and 3 give 5925.
			uint _crashBonus = 25366;
			if(Player.shipCrashedTimes != 0)
			{
				_crashBonus = 17777 / Player.shipCrashedTimes;
			}
			
			// Float division by the rounded seconds, then scaled by 100 and rounded: 120 s gives
			// 17777/120 = 148.14, which becomes 14814.
			float _timeElapsedBonus = Mathf.Round((17777 / Mathf.Round(LevelLogic.timeSinceStart))*100);
			int _howManyContainers = LevelLogic.containersInLevel;
			float milion = 100000;
			
			// Scenes 4, 15 and 20 add 10000, scene 8 adds 20000, and scene 17 adds 100000 only
			// with fewer than 3 crashes. Every case uses the same base formula.
			if(Application.loadedLevel == 4 || Application.loadedLevel == 15|| Application.loadedLevel == 20)
			{
				totalPoints = (_crashBonus * _howManyContainers * _difficultyMultiplier / (_containersMultiplier)) + _timeElapsedBonus + superBonus;
				totalPoints = totalPoints + 10000;
			} 
			else if(Application.loadedLevel == 8)
			{
				totalPoints = (_crashBonus * _howManyContainers * _difficultyMultiplier / (_containersMultiplier)) + _timeElapsedBonus + superBonus;
				totalPoints = totalPoints + 20000;
			} 
			else if(Application.loadedLevel == 17 && Player.shipCrashedTimes < 3)
			{
				totalPoints = (_crashBonus * _howManyContainers * _difficultyMultiplier / (_containersMultiplier)) + _timeElapsedBonus + superBonus;
				totalPoints = totalPoints + milion;
			} 
			else 
			{
				totalPoints = (_crashBonus * _howManyContainers * _difficultyMultiplier / (_containersMultiplier)) + _timeElapsedBonus + superBonus;
			}
			
			// Bonus shown on the panel is whatever the total holds beyond the time bonus and the
			// crash bonus times difficulty. In the example above that is 128961 − (14814 + 76098)
			// = 38049.
			float _bonusPoints = totalPoints - (_timeElapsedBonus + (_crashBonus * _difficultyMultiplier));
			
			
			_nextLevelPanel.gameObject.SetActive(true);
			string txtAndr = "times";
			if(Player.shipCrashedTimes == 1)txtAndr = "time";
			_lbl_crashed.text = "Ship crashed: " + Player.shipCrashedTimes + " " + txtAndr +" (" + _crashBonus + " pts)";
			_lbl_difficulty.text = "Difficulty: " + LevelLogic.difficulty.ToString() + "(points x" + _difficultyMultiplier + ")";
			_lbl_level.text = Application.loadedLevel.ToString();
			_lbl_time.text = "Time elapsed: " + Mathf.Round(LevelLogic.timeSinceStart) + " sec (" + _timeElapsedBonus + " pts)";
			_lbl_bonus.text = "Bonus: " + Mathf.Round(_bonusPoints) + " pts";
			_lbl_total.text = "Total points: " + Mathf.Round(totalPoints);
			
			// Medal bands: 160000 and up is platinum, 100000 gold, 60000 silver, and 59999 or
			// below bronze.
			if( totalPoints >= 160000)
			{
				_lbl_medal.text = "PLATINUM!!";
				_medal_platinum.gameObject.SetActive(true);
			}else if( totalPoints <= 159999 && totalPoints >= 100000)
			{
				_lbl_medal.text = "GOLD!";
				_medal_gold.gameObject.SetActive(true);
			}else if( totalPoints <= 99999 && totalPoints >= 60000)
			{
				_lbl_medal.text = "SILVER";
				_medal_silver.gameObject.SetActive(true);
			}else if( totalPoints <= 59999)
			{
				_lbl_medal.text = "BRONZE";
				_medal_bronze.gameObject.SetActive(true);
			}
			
			// The record is stored before the clamp below, so the saved record and the medal use
			// the unclamped total.
			if( totalPoints > PlayerPrefs.GetFloat ("total_points_in_lvl_" + Application.loadedLevel))
			{
				_lbl_record.gameObject.SetActive(true);
				
				PlayerPrefs.SetFloat ("total_points_in_lvl_" + Application.loadedLevel, totalPoints);
			}
			
			string _testerID = Preload.testerID;
			
			//Check if _testerID is the default
			if(_testerID == "Enter your name:"){
				_testerID = "Random " + UtcOffsetString;
			}
			
			//Clamp points 		//LEADERBOARD MAX SCORE 499 999
			if( totalPoints >= 500000 ) totalPoints = 499999;
			
			//GIFTIZ
			if(Application.loadedLevel == 3) GiftizBinding.missionComplete();
			
			//GPLAY
			
			Social.ReportScore(Convert.ToInt64(totalPoints), NGooglePlayServices.LEADERBOARD_ID[Application.loadedLevel-1], (bool success) => {});
			NParseEvent.OnLevel("End");
			
			//Parse submit checker
			if (Application.internetReachability != NetworkReachability.NotReachable && Application.loadedLevel < 22) 
			{
				// The time zone picks the Parse table: offsets "+8" and "+7" go to AS15 in the
				// next block and all others go to GP15 here. The two conditions exclude each
				// other, so exactly one row is saved.
				if(UtcOffsetString != "+8" && UtcOffsetString != "+7")
				{
					
					ParseObject gp15 = new ParseObject("GP15");
               		gp15["AplayerName"] = _testerID;
	          		gp15["Difficulty"] = LevelLogic.difficulty.ToString();
					gp15["Level"] = Application.loadedLevel;
		            gp15["Score"] = Mathf.RoundToInt(totalPoints);
		            gp15["ShipCrashed"] = Player.shipCrashedTimes;
		            gp15["SecondsPassed"] = Mathf.Round(LevelLogic.timeSinceStart);
		            gp15["TheFPS"] = simpleProfiler.fpsBench;
					gp15["Platform"] = Application.platform.ToString();
					gp15["Device"] = SystemInfo.deviceModel;
					gp15["Medal"] = _lbl_medal.text;
					gp15["TimeZone"] = UtcOffsetString;
					gp15["Bloom"] = VisualEffects.EFFECTS_BLOOM;
					gp15["GoldenShip"] = InGameShop.GOLDEN_SHIP;
					gp15["GoldenShield"] = InGameShop.GOLDEN_SHIELD;
					gp15["GoldenKey"] = InGameShop.GOLDEN_KEY;
					gp15["GodMode"] = InGameShop.GOD_MODE;
					gp15["Version"] = Application.version;
					gp15.SaveAsync();
					
					if( NGooglePlayServices.UserLogged())
					{
						if (ParseUser.CurrentUser != null) 
						{
							// The cumulative score lives in the digits of the Parse user's email.
							// The first digit run is read, this level's points are added, and the
							// new sum is written back as the email and reported to the total
							// leaderboard.
							string parseRegex = Regex.Match(ParseUser.CurrentUser.Email, @"\d+").Value;
							totalScores = Convert.ToInt64(parseRegex);
							totalScores += Convert.ToInt64(totalPoints);
							ParseUser.CurrentUser.Email = totalScores.ToString() + "@scores.example";
							ParseUser.CurrentUser.SaveAsync();
							
							ReportTotalScore((long)totalScores);
						} else 
						{
							// With no cached Parse user, it logs in with the Play Games ID. If
							// login fails, it signs up a new user whose email holds just this
							// level's points, and reports those points as the total.
							ParseUser.LogInAsync(NGooglePlayServices.UserID(), "USER_PASSWORD_PLACEHOLDER").ContinueWith(t => 
							{
						    if (t.IsFaulted || t.IsCanceled) 
								{
						      var user = new ParseUser()
						      {
						        Username = NGooglePlayServices.UserID(),
						        Password = "USER_PASSWORD_PLACEHOLDER",
								Email = Convert.ToInt64(totalPoints).ToString() + "@scores.example"
						      };
						      user.SignUpAsync();
							  ReportTotalScore(Convert.ToInt64(totalPoints));
						     } else 
							 {
						      ParseUser user = t.Result;
						      
						      string parseRegex = Regex.Match(user.Email, @"\d+").Value;
							  totalScores = Convert.ToInt64(parseRegex);
							  totalScores += Convert.ToInt64(totalPoints);
							  user.Email = totalScores.ToString() + "@scores.example";
							  user.SaveAsync();
							  ReportTotalScore((long)totalScores);
						     }
						    });
					    }
					}
					
				}
			}//Parse submit checker
			
			//Parse submit checker
			if (Application.internetReachability != NetworkReachability.NotReachable && Application.loadedLevel < 22) 
			{
				if(UtcOffsetString == "+8" || UtcOffsetString == "+7" )
				{
					
					ParseObject as15 = new ParseObject("AS15");
               		as15["AplayerName"] = _testerID;
	          		as15["Difficulty"] = LevelLogic.difficulty.ToString();
					as15["Level"] = Application.loadedLevel;
		            as15["Score"] = Mathf.RoundToInt(totalPoints);
		            as15["ShipCrashed"] = Player.shipCrashedTimes;
		            as15["SecondsPassed"] = Mathf.Round(LevelLogic.timeSinceStart);
		            as15["TheFPS"] = simpleProfiler.fpsBench;
					as15["Platform"] = Application.platform.ToString();
					as15["Device"] = SystemInfo.deviceModel;
					as15["Medal"] = _lbl_medal.text;
					as15["TimeZone"] = UtcOffsetString;
					as15["Bloom"] = VisualEffects.EFFECTS_BLOOM;
					as15["GoldenShip"] = InGameShop.GOLDEN_SHIP;
					as15["GoldenShield"] = InGameShop.GOLDEN_SHIELD;
					as15["GoldenKey"] = InGameShop.GOLDEN_KEY;
					as15["GodMode"] = InGameShop.GOD_MODE;
					as15["Version"] = Application.version;
					as15.SaveAsync();
					
					if( NGooglePlayServices.UserLogged())
					{
						if (ParseUser.CurrentUser != null) 
						{
							string parseRegex = Regex.Match(ParseUser.CurrentUser.Email, @"\d+").Value;
							totalScores = Convert.ToInt64(parseRegex);
							totalScores += Convert.ToInt64(totalPoints);
							ParseUser.CurrentUser.Email = totalScores.ToString() + "@scores.example";
							ParseUser.CurrentUser.SaveAsync();
							
							ReportTotalScore((long)totalScores);
						} else 
						{
							ParseUser.LogInAsync(NGooglePlayServices.UserID(), "USER_PASSWORD_PLACEHOLDER").ContinueWith(t => 
							{
						    if (t.IsFaulted || t.IsCanceled) 
								{
						      var user = new ParseUser()
						      {
						        Username = NGooglePlayServices.UserID(),
						        Password = "USER_PASSWORD_PLACEHOLDER",
								Email = Convert.ToInt64(totalPoints).ToString() + "@scores.example"
						      };
						      user.SignUpAsync();
							  ReportTotalScore(Convert.ToInt64(totalPoints));
						     } else 
							 {
						      ParseUser user = t.Result;
						      
						      string parseRegex = Regex.Match(user.Email, @"\d+").Value;
							  totalScores = Convert.ToInt64(parseRegex);
							  totalScores += Convert.ToInt64(totalPoints);
							  user.Email = totalScores.ToString() + "@scores.example";
							  user.SaveAsync();
							  ReportTotalScore((long)totalScores);
						     }
						    });
					    }
					}
					
				}
			}//Parse submit checker
			
			//Report stuff
			SHOW_RESULT = true;
			gotoNextLevel = false;
		
		}
	}
	
	/// <summary>
	/// Reports a cumulative score to the single total leaderboard and only logs the outcome.
	/// </summary>
	void ReportTotalScore(long _totalScrLong)
	{
		Social.ReportScore(_totalScrLong, "LEADERBOARD_ID_PLACEHOLDER", (bool success) => {
			if (success) 
			{
				Debug.Log("Scores were succesfully sent to google!");
			}
			else
			{
				Debug.Log ("Something went wrong...");
			}
		});
	}
	
	void NextLevel()
	{
		// Scene 21 continues to scene 23. Any other scene loads the next index, first flagging
		// AdMob ads for removal when that network is in use.
		if(Application.loadedLevel != 21)
		{
			if(Preload.adNetworkToUse == Preload.AD_NETWORK_TO_USE.ADMOB)
			{
				NGoogleADS.destroyADS = true;
			} 
			
			Application.LoadLevel(Application.loadedLevel+1);
		} 
		else 
		{
			Application.LoadLevel(23);
		}
	}
	
	/// <summary>
	/// Does nothing offline. Otherwise it opens this level's leaderboard if the player is signed in
	/// to Play Games, or starts sign-in if not.
	/// </summary>
	void Leaderboards()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if( NGooglePlayServices.UserLogged())
			{
				((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(NGooglePlayServices.LEADERBOARD_ID[Application.loadedLevel-1]);
			} else 
			{
				NGooglePlayServices.LogToGPlay();
			}
		}
	}
}
