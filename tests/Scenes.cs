/*
 * Builds, for the test host, the object trees of the menu scene and the level scenes, and fills
 * the components' public fields with those objects as the scene would. UseSceneLoader sends the
 * host's scene loads to Menu for index 0 and to Level for indices up to 21. Every builder goes
 * through Make, which reuses an object already at a path before creating one. Because of that
 * reuse, Menu and Shop both reach "UI Root (3D)/Camera" and share one camera. Hidden, Tweens and
 * Label are small wrappers over Make that deactivate the object, attach iTweenEvent components or
 * attach one component.
 */
using System.Linq;
using StandIn;
using UnityEngine;

/// <summary>
/// The engine's part for the tests: the objects each scene holds, joined as the scene joins them.
/// Scene 0 ("_Menu") holds _PRELOAD and the menu; scenes 1 to 21 are levels.
/// </summary>
public static class Scenes
{
	/// <summary>Scene loads asked for by the game build these scenes.</summary>
	public static void UseSceneLoader()
	{
		// Only the index is read; the name is ignored. An index above 21 builds nothing, so that
		// load leaves an empty scene.
		Host.Loader = (index, name) =>
		{
			if (index == 0) Menu();
			else if (index <= 21) Level(index);
		};
	}

	/// <summary>An object at a "a/b/c" path below parent (or from the roots), made with any parts that are missing.</summary>
	public static GameObject Make(string path, Transform parent = null)
	{
		// With no parent, the first part is looked up among root objects. Each later part is
		// looked up only among the direct children of the object found or made for the part before
		// it.
		Transform current = parent;
		// Example: the first Make("UI Root (3D)/Camera") finds no root of that name, so it creates
		// both objects. A later call finds both and returns the same Camera.
		foreach (string part in path.Split('/'))
		{
			Transform next = current != null ? current.Find(part)
				: ((GameObject[])Object.FindObjectsOfType(typeof(GameObject))).Where(g => g.transform.parent == null && g.name == part).Select(g => g.transform).FirstOrDefault();
			if (next == null)
			{
				// A new object is made at the root and then attached to current. For the first
				// part with no parent, current is null, so the object stays a root.
				next = new GameObject(part).transform;
				next.parent = current;
			}
			current = next;
		}
		return current.gameObject;
	}

	/// <summary>
	/// Works like Make but leaves the object inactive. On a path that already exists it deactivates
	/// the object found there.
	/// </summary>
	public static GameObject Hidden(string path, Transform parent = null)
	{
		GameObject g = Make(path, parent);
		g.SetActive(false);
		return g;
	}

	/// <summary>An object carrying iTween events by these names.</summary>
	public static GameObject Tweens(string path, Transform parent, params string[] events)
	{
		GameObject g = Make(path, parent);
		// Each name gets its own iTweenEvent component, so three names put three components on the
		// object.
		foreach (string e in events) g.AddComponent<iTweenEvent>().tweenName = e;
		return g;
	}

	/// <summary>
	/// Always adds a new T. Calling it twice on the same path gives the object two components
	/// rather than returning the first.
	/// </summary>
	public static T Label<T>(string path, Transform parent = null) where T : Component, new()
	{
		return Make(path, parent).AddComponent<T>();
	}

	/// <summary>The first scene's _PRELOAD object with the tester-name input.</summary>
	public static GameObject Preload(string configUrl = null)
	{
		// Made directly rather than through Make, so every call adds another root named _PRELOAD.
		var preload = new GameObject("_PRELOAD");
		preload.AddComponent<PlayerPrefsManager>();
		global::Preload start = preload.AddComponent<global::Preload>();
		start.inputPanel = Label<UIInput>("Input Name");
		start.configUrl = configUrl;
		// The fetch flag is on only when a URL is given. StartTests relies on this: after a
		// relaunch without a URL, nothing is requested.
		start.turnServerConfig = configUrl != null;
		preload.AddComponent<NGooglePlayServices>();
		// The music clip field gets the AudioSource on _PRELOAD itself, which is the source
		// J01_Startup checks is playing.
		preload.AddComponent<MenuButtons>().menuMusicClip = preload.AddComponent<AudioSource>();
		return preload;
	}

	/// <summary>Scene 0: _PRELOAD and the menu, with its level select, achievements and credits.</summary>
	public static MainMenu Menu()
	{
		// _PRELOAD is built first, so its startup components sit in scene 0 alongside the menu.
		Preload();
		Transform cam = Make("UI Root (3D)/Camera").transform;
		cam.gameObject.AddComponent<Camera>();
		GameObject menuObj = Make("MainMenu", cam);
		foreach (string b in new[] { "btn_start", "btn_shop", "btn_Options", "btn_quit" }) Make(b, menuObj.transform);
		Hidden("btn_resume", menuObj.transform);
		menuObj.transform.Find("btn_Options").gameObject.AddComponent<BoxCollider>();
		MainMenu menu = menuObj.AddComponent<MainMenu>();
		menu.menuAudioListener = cam.gameObject.AddComponent<AudioListener>();
		menu.menuAudioSource = cam.gameObject.AddComponent<AudioSource>();
		menu.musicSlider = Label<UISlider>("Music Slider", cam);
		menu.soundSlider = Label<UISlider>("Sound Slider", cam);
		menu.joySlider = Label<UISlider>("Joy Slider", cam);
		menu.lbl_JoySlider = Label<UILabel>("Joy Label", cam);
		menu.tweens = new[] { Tweens("Menu Tween 1", cam, "Start anime", "Back anime", "Shop IN"), Tweens("Menu Tween 2", cam, "Start anime", "Back anime", "Shop IN") };
		menu.achieveTweens = new[] { Tweens("Achieve Tween", cam, "AchieveShow", "AchieveHide") };
		menu.tooltipObj = Tweens("Tooltip", cam, "ShowTooltip", "HideTooltip");
		menu.btn_devPanel = Hidden("btn_devPanel", cam);
		menu.developerPanel = Hidden("Developer Panel", cam);
		menu.achieveDeliter = Hidden("Achieve Deliter", cam);
		menu.achieveCameras = new[] { Hidden("Achieve Camera 1", cam), Hidden("Achieve Camera 2", cam) };
		menu.rateWindow = Hidden("Rate Window", cam).transform;
		menu.gifTizIcon = Label<UISprite>("Giftiz", cam);
		// The pool holds the "UI Root (3D)" root, the camera's parent, rather than the camera.
		menu.destroyPool = new[] { cam.parent.gameObject };

		LevelsManager levels = Make("LevelSelect", cam).AddComponent<LevelsManager>();
		levels.lbl_gravity = Label<UILabel>("Gravity", cam);
		// The levels and sprites lists are filled in the same order, so entry i-1 of each belongs
		// to level i. Every button starts hidden and loads its own index when clicked.
		for (int i = 1; i <= 21; i++)
		{
			GameObject button = Hidden("Level " + i, levels.transform);
			button.AddComponent<OnMouseEvents>().loadLevel = i;
			levels.levels.Add(button);
			levels.sprites.Add(Label<UISprite>("Medal", button.transform));
		}

		AchieveMenu achieves = Make("Achievements", cam).AddComponent<AchieveMenu>();
		achieves.achieveText = Label<UILabel>("Achieve Text", achieves.transform);
		// All three arrays hold 35 entries in the same order, so entry i-1 of each refers to
		// achievement i. Locked markers start shown; unlocked markers and strokes start hidden.
		achieves.objArrayLocked = Enumerable.Range(1, 35).Select(i => Make("Locked " + i, achieves.transform)).ToArray();
		achieves.objArrayUnlocked = Enumerable.Range(1, 35).Select(i => Hidden("Unlocked " + i, achieves.transform)).ToArray();
		achieves.strokesList = Enumerable.Range(1, 35).Select(i => Hidden("Stroke " + i, achieves.transform)).ToArray();

		LeftMenu left = Make("LeftMenu", cam).AddComponent<LeftMenu>();
		foreach (string c in new[] { "LM_Center", "lbl_title", "ani_menu" }) Make(c, left.transform);
		Hidden("ScrollableCredits", left.transform).AddComponent<ScrollableCredits>();
		left.btn_lvlChange = Make("btn_lvlChange", cam);
		left.btn_achieves = Make("btn_achieves", cam);
		left.objectsToHideOnCredits = new[] { Make("Menu Buttons", cam) };
		return menu;
	}

	/// <summary>The shop screen of the menu, with the store and promo-code scripts on its children.</summary>
	public static InGameShop Shop()
	{
		// Make finds the camera that Menu built, so calling Shop after Menu places the shop under
		// the menu's camera rather than in a second tree.
		Transform cam = Make("UI Root (3D)/Camera").transform;
		GameObject shopObj = Make("Shop", cam);
		var buttons = new GameObject[6];
		// Every button starts with Pricebox shown and Unlocked hidden. ShopTests reads button 1
		// for the level unlock, 3 for the golden ship and 4 for the golden key.
		for (int i = 0; i < 6; i++)
		{
			buttons[i] = Make("Shop Button " + i, shopObj.transform);
			Make("Pricebox", buttons[i].transform);
			Hidden("Unlocked", buttons[i].transform);
			buttons[i].AddComponent<UIButtonMessage>();
			buttons[i].AddComponent<UIButtonSound>();
		}
		InGameShop shop = shopObj.AddComponent<InGameShop>();
		shop.shopButtons = buttons;
		shop.f2pWindow = new[] { Hidden("F2P Window", shopObj.transform) };
		// Order and starting states matter to ShopTests: entries 0, 2 and 3 start shown, and 1 and
		// 4 start hidden. Index 1 is what OpenNPC shows, and index 4 is what RestorePurchases
		// shows.
		shop.RedeemObjects = new[] { Make("Redeem 0", shopObj.transform), Hidden("Redeem 1", shopObj.transform), Make("Redeem 2", shopObj.transform), Make("Redeem 3", shopObj.transform), Hidden("Redeem 4", shopObj.transform) }
			.Select(g => g.transform).ToArray();
		// The store initializer is pointed back at the shop built above.
		Make("Store", shopObj.transform).AddComponent<Soomla.SoomlaInitializer>().inGameShop = shop;
		NPC_Manager promo = Make("Promo", shopObj.transform).AddComponent<NPC_Manager>();
		promo.lbl_promo = Label<UILabel>("Promo Label", promo.transform);
		promo.input_promo = Label<UIInput>("Promo Input", promo.transform);
		return shop;
	}

	/// <summary>
	/// Bare HUD objects below Panel GUI. Make creates any parent that a path implies, such as
	/// "Panel NEXT".
	/// </summary>
	static readonly string[] hudObjects =
	{
		"btn_sound/sprt_soundOn", "btn_sound/sprt_soundOff", "btn_music/sprt_musicOn", "btn_music/sprt_musicOff",
		"ico_container/sprt_container", "ico_container2/sprt_container", "ico_redkey/sprt_redkey", "ico_greenkey/sprt_greenkey",
		"ico_bluekey/sprt_bluekey", "ico_yellowkey/sprt_yellowkey", "Panel RESTART", "Panel NEXT/_lbl_record",
		"Panel NEXT/_medal_bronze", "Panel NEXT/_medal_silver", "Panel NEXT/_medal_gold", "Panel NEXT/_medal_platinum",
		"beta_test_lbl", "btn_scout/sprt_scoutOn", "scouter_lbl", "Tutorial", "tut_arrow", "tut_arrow2",
		"btn_menu", "btn_shop", "btn_restart", "profile_lbl_1", "_AchieveEndPos1", "_AchieveEndPos2"
	};

	/// <summary>
	/// Each path ends in the object that gets a UISprite. Parents such as "shield_red" are made
	/// plain.
	/// </summary>
	static readonly string[] hudSprites =
	{
		"shield_red/sprite", "shield_green/sprite", "shield_blue/sprite", "shield_red/r_glow", "shield_green/g_glow", "shield_blue/b_glow",
		"sbtn_engine/sprt_engine", "sbtn_ltouch/sprt_ltouch", "sbtn_rtouch/sprt_rtouch", "sbtn_stab/sprt_stab"
	};

	static readonly string[] hudLabels =
	{
		"txt_tutorial/Label", "Panel NEXT/_lbl_crashed", "Panel NEXT/_lbl_difficulty", "Panel NEXT/_lbl_level", "Panel NEXT/_lbl_medal",
		"Panel NEXT/_lbl_time", "Panel NEXT/_lbl_bonus", "Panel NEXT/_lbl_total"
	};

	/// <summary>
	/// A level: LevelLogic with its helpers, the ship at StartPosition, its effects, the HUD with its
	/// achievement panel, the joystick and the main camera. The ship starts level at (0, 0).
	/// </summary>
	public static Player Level(int index)
	{
		// Every level load gets a fresh PlayerPrefsManager on its own root object.
		new GameObject("Prefs").AddComponent<PlayerPrefsManager>();

		GameObject logic = new GameObject("LevelLogic");
		// LevelLogic carries its own HintEngine. The HUD below gets a second one with its own
		// panel and label.
		HintEngine logicHint = logic.AddComponent<HintEngine>();
		logicHint.panelObj = Label<UIPanelAlpha>("Panel INFO", logic.transform);
		logicHint.lbl_hint = Label<UILabel>("Hint", logic.transform);
		logic.AddComponent<LevelLogic>();
		logic.AddComponent<OnTimerEvent>();
		logic.AddComponent<AdBuddizADS>();
		logic.AddComponent<NGoogleADS>();
		logic.AddComponent<ADSwitcher>();
		SimpleProfiler profiler = logic.AddComponent<SimpleProfiler>();
		profiler.profilerLabel1 = Label<UILabel>("Profiler 1", logic.transform);
		profiler.profilerLabel2 = Label<UILabel>("Profiler 2", logic.transform);
		profiler.profilerLabel3 = Label<UILabel>("Profiler 3", logic.transform);
		profiler.bloomHintSprt = Label<UISprite>("Bloom Hint", logic.transform);
		SoundEngine sound = logic.AddComponent<SoundEngine>();
		for (int i = 0; i < 3; i++) logic.AddComponent<AudioSource>();
		// Twelve named clips and two themes, so sound indices 0 to 11 and theme indices 0 and 1
		// exist.
		sound.sounds = Enumerable.Range(0, 12).Select(i => new AudioClip { name = "sound " + i }).ToArray();
		sound.music_theme = new[] { new AudioClip { name = "theme 0" }, new AudioClip { name = "theme 1" } };

		// Left at the origin, which is where the summary places the ship's start.
		Make("StartPosition");
		var ship = new GameObject("Player") { tag = "Player" };
		ship.AddComponent<Rigidbody>();
		ship.AddComponent<BoxCollider>().size = new Vector3(1, 0.5f, 1);
		ship.AddComponent<MeshRenderer>();
		foreach (string s in new[] { "Player_Red_Shield", "Player_Green_Shield", "Player_Blue_Shield", "Player_Golden_Shield" }) Hidden(s, ship.transform);
		foreach (string r in new[] { "Res/top_res", "Res/mid_res", "Res/bot_res" }) Make(r, ship.transform).AddComponent<MeshRenderer>();
		Player player = ship.AddComponent<Player>();
		// The explosion comes from the host's prefab named "Explosion".
		player.explosionPrefab = Host.Prefab("Explosion").transform;
		ship.AddComponent<PlayerAI>();
		ship.AddComponent<CameraTargetAttributes>();
		ship.AddComponent<FindPlayer>();
		Make("Engine Particles");
		Tweens("2D Camera", null, "Camera Shaking");
		Make("PlayerGlow");
		Make("PlayerTrail");

		Transform hud = Make("_GUI (3D)/Camera/Anchor/Panel GUI").transform;
		foreach (string h in hudObjects) Make(h, hud);
		foreach (string h in hudSprites) Make(h, hud).AddComponent<UISprite>();
		foreach (string h in hudLabels) Make(h, hud).AddComponent<UILabel>();
		// Must run after the loops above, since Find needs these objects to exist. Hiding "Panel
		// NEXT" also hides the labels and medals made under it.
		foreach (string h in new[] { "Panel NEXT/_lbl_record", "Panel NEXT", "Panel RESTART", "scouter_lbl", "btn_scout/sprt_scoutOn", "tut_arrow", "tut_arrow2" }) hud.Find(h).gameObject.SetActive(false);
		HintEngine hint = hud.gameObject.AddComponent<HintEngine>();
		hint.panelObj = Label<UIPanelAlpha>("Panel INFO", hud);
		// The path passes through "Panel INFO", so Make finds the panel from the line above and
		// puts lbl_hint inside it.
		hint.lbl_hint = Label<UILabel>("Panel INFO/lbl_hint", hud);
		hud.gameObject.AddComponent<InGameGUI>();
		GameObject achievePanel = Tweens("Panel ACHIEVE", hud, "Start anime", "Back anime", "Start anime2", "Back anime2");
		Label<UILabel>("_lbl_achieve", achievePanel.transform);
		achievePanel.AddComponent<Achievements>();

		var joy = new GameObject("Joystick") { tag = "AnalogJoy" };
		joy.AddComponent<EasyJoystick>();

		var cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.AddComponent<BloomOptimized>();
		cam.AddComponent<CameraScrolling>();
		cam.AddComponent<CameraFocus>();
		// Only levels 5 and up get a Scout Target; levels 1 to 4 have none.
		if (index > 4) new GameObject("Scout Target") { tag = "GUICamera" }.AddComponent<RepositionToTarget>();
		return player;
	}
}
