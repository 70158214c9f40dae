/*
 * Drives level scenes through the test host. LevelTest loads a level and builds each test's extra
 * objects inside the load callback. It then fakes collisions and trigger events by sending the
 * ship the same messages the physics would. LevelTests checks start-up, flight, crashes, pickups,
 * shields, doors, hazards, camera and hints. Game state lives in statics on Player, LevelLogic,
 * InGameGUI and PlayerPrefs, read straight after frame steps or simulated seconds, so each
 * assertion depends on how many frames or seconds were run before it.
 */
using System.Linq;
using Parse;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Loads a level scene and sends the ship what the physics would.</summary>
public abstract class LevelTest : GameTest
{
	/// <summary>
	/// The ship of the loaded level, assigned inside LoadLevel's callback; null until a level has
	/// loaded.
	/// </summary>
	protected Player player;

	/// <summary>Loads level n with the extra objects a test puts in it, and runs its first frames.</summary>
	protected void LoadLevel(int n, System.Action extra = null, int frames = 2)
	{
		// Switches scene building to the test scene loader before the load below uses it.
		Scenes.UseSceneLoader();
		// The callback first builds the level and stores the ship, then runs the test's extra
		// setup, so extra objects may use player and already exist when the first frames run.
		Host.LoadScene(n, () => { player = Scenes.Level(n); extra?.Invoke(); });
		// Two frames by default, so start-up code has run before the test looks at the scene.
		Host.Step(frames);
	}

	/// <summary>
	/// Builds a named, tagged object with a box collider of the given size; position is assigned
	/// after parenting, so it is a world position whether or not a parent is given.
	/// </summary>
	protected static GameObject Box(string name, string tag, Vector3 position, Vector3 size, Transform parent = null)
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.parent = parent;
		g.transform.position = position;
		g.AddComponent<BoxCollider>().size = size;
		return g;
	}

	/// <summary>A platform just below the ship at the start.</summary>
	protected static GameObject Platform(string tag = "Platform") { return Box("Platform", tag, new Vector3(0, -0.75f, 0), new Vector3(6, 0.5f, 1)); }

	/// <summary>A pickup with its glow and particles, beside the ship on its left.</summary>
	protected static GameObject Pickup(string tag, float x = -1.5f)
	{
		// A half-unit cube named after its tag at height 0; the default x of -1.5 puts it beside
		// the ship at the origin, within the side reach the pickup tests rely on.
		GameObject g = Box(tag, tag, new Vector3(x, 0, 0), new Vector3(0.5f, 0.5f, 0.5f));
		g.AddComponent<MeshRenderer>();
		// Glow and Particles children are created under the pickup, giving it the same child
		// layout as a level pickup.
		Scenes.Make("Glow", g.transform).AddComponent<MeshRenderer>();
		Scenes.Make("Particles", g.transform).AddComponent<ParticleSystem>();
		return g;
	}

	/// <summary>
	/// Fakes a collision by wrapping the other object in a Collision; OnCollisionEnter by default,
	/// and tests pass OnCollisionStay for resting contact.
	/// </summary>
	protected void Touch(GameObject other, string message = "OnCollisionEnter") { player.SendMessage(message, new Collision(other)); }
	/// <summary>
	/// Fakes a trigger event with the other object's collider, so the object passed in needs a
	/// collider.
	/// </summary>
	protected void Enter(GameObject trigger, string message = "OnTriggerEnter") { player.SendMessage(message, trigger.GetComponent<Collider>()); }
	/// <summary>
	/// Reads the hint label from the HintEngine on the in-level GUI panel; throws if that panel is
	/// not in the scene.
	/// </summary>
	protected static UILabel Hint() { return GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI").GetComponent<HintEngine>().lbl_hint; }
	/// <summary>
	/// Looks up a HUD element by path under the in-level GUI panel; returns null if the path is
	/// absent.
	/// </summary>
	protected static Transform Hud(string path) { return GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI").transform.Find(path); }
}

/// <summary>
/// Each test builds its scene through LoadLevel and asserts on shared static game state after
/// stepping frames or running seconds.
/// </summary>
public class LevelTests : LevelTest
{
	/// <summary>
	/// Checks level start (container count, hint, a single start event), the level timer and its
	/// stop on pause, the score saved on finish, and that a restart neither repeats the start event
	/// nor lowers a saved score.
	/// </summary>
	[Fact]
	public void J15_LevelSetupAndFinish()
	{
		Preload.GAME_STARTED = true;
		// Two containers at x -3 and 3 make containersInLevel 2 once the level has started.
		LoadLevel(7, () => { Pickup("Container", -3); Pickup("Container", 3); });
		Assert.Equal(2, LevelLogic.containersInLevel);
		Assert.Equal("Level 7 ...", Hint().text);
		// Exactly one Level_Start event, whose "Level: " dimension holds the scene number as text.
		Assert.Single(ParseAnalytics.events, e => e.name == "Level_Start");
		Assert.Equal("7", ParseAnalytics.events[0].dimensions["Level: "]);

		float before = LevelLogic.timeSinceStart;
		Host.Run(1f);
		// One second of play adds one second to the timer, checked to two places; the paused
		// second below leaves it unchanged to one place and sets stopTime.
		Assert.Equal(before + 1f, LevelLogic.timeSinceStart, 2);
		Player.state = Player.STATE.PAUSE;
		Host.Run(1f);
		Assert.True(LevelLogic.stopTime);
		Assert.Equal(before + 1f, LevelLogic.timeSinceStart, 1);
		Player.state = Player.STATE.PLAY;

		// The finish score for this scene is read from the lvl_8 key; zeroing it first makes the
		// write below visible.
		PlayerPrefs.SetFloat("total_points_in_lvl_8", 0f);
		LevelLogic.containersCollected = 2;
		Host.Run(0.44f);
		// With every container collected, nothing is saved after 0.44 s but 10 is saved by 0.54 s,
		// so the finish lands about half a second after collection.
		Assert.Equal(0f, PlayerPrefs.GetFloat("total_points_in_lvl_8"));
		Host.Run(0.1f);
		Assert.Equal(10f, PlayerPrefs.GetFloat("total_points_in_lvl_8"));
		Assert.True(InGameGUI.gotoNextLevel || InGameGUI.SHOW_RESULT);

		// Restarting the same level sends no second start event; an unlocked level keeps its score.
		PlayerPrefs.SetFloat("total_points_in_lvl_8", 55000f);
		// RestartYes on the GUI panel restarts the level; three frames let it start again.
		GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI").SendMessage("RestartYes");
		Host.Step(3);
		Assert.Single(ParseAnalytics.events, e => e.name == "Level_Start");
		// Finishing again with 55000 already saved must keep 55000 rather than write the new 10.
		LevelLogic.containersCollected = LevelLogic.containersInLevel;
		Host.Run(0.6f);
		Assert.Equal(55000f, PlayerPrefs.GetFloat("total_points_in_lvl_8"));
	}

	[Fact]
	public void J16_Difficulty()
	{
		LoadLevel(2);
		// The difficulty pref carries a colour tag before the name, and Difficulty reads it
		// straight into the ship, drag, mass, gravity, fan and magnet values.
		PlayerPrefs.SetString("difficulty_level", "[FF0000]HARD");
		LevelLogic.Difficulty();
		Assert.Equal(-0.06f, Player.shipSpeed);
		Assert.Equal(0.25f, Player.playerRigidbody.drag);
		Assert.Equal(0.0125f, Player.playerRigidbody.mass);
		Assert.True(Player.playerRigidbody.useGravity);
		Assert.Equal(0.1f, AirPropeller.airSpeed);
		Assert.Equal(0.08f, Magnetto.magnetSpeed);

		// Easy turns gravity off and raises drag to 1.
		PlayerPrefs.SetString("difficulty_level", "[FFFF00]EASY");
		LevelLogic.Difficulty();
		Assert.False(Player.playerRigidbody.useGravity);
		Assert.Equal(1f, Player.playerRigidbody.drag);
		// A plain HARD without the tag is not taken as hard: difficulty stays EASY, with the easy
		// ship speed of -0.12.
		PlayerPrefs.SetString("difficulty_level", "HARD");
		LevelLogic.Difficulty();
		Assert.Equal(LevelLogic.DIFFICULTY.EASY, LevelLogic.difficulty);
		Assert.Equal(-0.12f, Player.shipSpeed);
	}

	/// <summary>
	/// Keyboard flight on the default difficulty: w thrusts up and shows Engine Particles only
	/// while held, d tilts the ship, and s stabilises it.
	/// </summary>
	[Fact]
	public void J17_Flight()
	{
		LoadLevel(2);
		GameObject particles = GameObject.Find("Engine Particles");
		// No engine particles exist before thrust; they exist while w is held and are gone one
		// frame after release.
		Assert.Null(particles);
		Host.Hold("w");
		Host.Step(10);
		Assert.True(Player.playerRigidbody.velocity.y > 0);
		Assert.True(player.transform.position.y > 0);
		Assert.NotNull(GameObject.Find("Engine Particles"));
		Host.Release("w");
		Host.Step();
		Assert.Null(GameObject.Find("Engine Particles"));

		Host.Hold("d");
		Host.Step();
		// One frame of d turns the ship to 352°, i.e. 8° clockwise from upright.
		Assert.Equal(352f, player.transform.eulerAngles.z, 2);
		Host.Release("d");

		// Easy mode: stabilising back to within a degree of upright turns gravity on, thrust turns it off.
		Host.Hold("s");
		Host.Step(10);
		// Ten frames of s bring the angle back within a degree of upright, which is when gravity
		// comes on.
		Assert.InRange(player.transform.eulerAngles.z, 359f, 360f);
		Assert.True(Player.playerRigidbody.useGravity);
		Host.Release("s");
		Host.Hold("w");
		Host.Step();
		Assert.False(Player.playerRigidbody.useGravity);
	}

	/// <summary>
	/// Rotation follows the joystick only after the ship has left the tail trigger; a stick to the
	/// right turns both ships toward 270° and moves them right.
	/// </summary>
	[Fact]
	public void J17_Flight_Joystick()
	{
		GameObject tail = null, circle = null;
		LoadLevel(2, () =>
		{
			tail = Scenes.Make("Tail");
			tail.AddComponent<PlayerTail>();
			circle = new GameObject("Circle ship");
			circle.AddComponent<Rigidbody>().useGravity = false;
			circle.AddComponent<CircleControls>();
		});
		GameObject playerCollider = Box("Player Collider", "PlayerCollider", Vector3.zero, Vector3.one);
		// Leaving the tail's trigger with a PlayerCollider-tagged collider allows rotation;
		// entering it again at the end disallows it.
		tail.SendMessage("OnTriggerExit", playerCollider.GetComponent<Collider>());
		Assert.True(Player.allowRotation);

		GameObject.FindWithTag("AnalogJoy").GetComponent<EasyJoystick>().stick = new Vector2(1, 0);
		Host.Step(20);
		// The main ship only has to be between 270° and 300° after 20 frames, while the circle
		// ship is at exactly 270°.
		Assert.InRange(player.transform.eulerAngles.z, 270f, 300f);
		Assert.True(Player.playerRigidbody.velocity.x > 0);
		Assert.Equal(270f, circle.transform.eulerAngles.z, 2);
		Assert.True(circle.GetComponent<Rigidbody>().velocity.x > 0);
		// A destroyed ship no longer listens to the stick.
		Object.Destroy(circle);
		Host.Step(2);
		// No logged errors means nothing still drives the destroyed circle ship in the frames
		// after it is gone.
		Assert.Empty(Host.Errors);

		tail.SendMessage("OnTriggerEnter", playerCollider.GetComponent<Collider>());
		Assert.False(Player.allowRotation);
	}

	/// <summary>
	/// A level touch on the platform keeps play. A wall hit crashes the ship: it is hidden and
	/// kinematic, one explosion is spawned and the ad counter goes up. About a second later the
	/// ship respawns upright at StartPosition, and 2.5 s after that it is visible and can fly.
	/// </summary>
	[Fact]
	public void J18_LandingAndCrash()
	{
		GameObject platform = null, wall = null;
		LoadLevel(2, () => { platform = Platform(); wall = Box("Wall", "Untagged", new Vector3(5, 0, 0), Vector3.one); });
		// Moving StartPosition sets where the ship respawns after the crash below.
		GameObject.Find("StartPosition").transform.position = new Vector3(0, 1, 0);
		Touch(platform);
		Assert.Equal(Player.STATE.PLAY, Player.state);
		Assert.Equal(0u, Player.shipCrashedTimes);

		player.transform.rotation = Quaternion.Euler(0, 0, 10);
		Touch(platform);
		Touch(wall);
		Assert.Equal(1u, Player.shipCrashedTimes);
		Assert.Equal(Player.STATE.CRASH, Player.state);
		// Each crash while online adds one to the ad counter.
		Assert.Equal(1, ADSwitcher.adsShowTimeCounter);
		Assert.False(player.GetComponent<Renderer>().enabled);
		Assert.True(Player.playerRigidbody.isKinematic);
		Assert.Single(Object.FindObjectsOfType(typeof(GameObject)), o => o.name == "Explosion(Clone)");
		Host.Run(1.1f);
		Assert.Equal(Player.STATE.PLAY, Player.state);
		Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
		Assert.Equal(0f, player.transform.eulerAngles.z);
		Host.Run(2.5f);
		Assert.True(player.GetComponent<Renderer>().enabled);
		Assert.True(Player.canFly);

		// Offline, a crash does not count toward the next ad.
		Host.Reachability = NetworkReachability.NotReachable;
		Touch(wall);
		Assert.Equal(2u, Player.shipCrashedTimes);
		// The offline crash is still counted in shipCrashedTimes, but the ad counter stays at 1.
		Assert.Equal(1, ADSwitcher.adsShowTimeCounter);
	}

	[Fact]
	public void J18_LandingAndCrash_StabSpriteOverPlatform()
	{
		// The stabiliser sprite reads sStab while the ship sits level over the platform and
		// sStabGreen at a 5° tilt.
		LoadLevel(2, () => Platform());
		UISprite stab = Hud("sbtn_stab/sprt_stab").GetComponent<UISprite>();
		Host.Step();
		Assert.Equal("sStab", stab.spriteName);
		player.transform.rotation = Quaternion.Euler(0, 0, 5);
		Host.Step();
		Assert.Equal("sStabGreen", stab.spriteName);
	}

	/// <summary>
	/// Pickups are taken by resting on a platform, not by touching them. A disc beside the ship is
	/// taken after about a second of rest, and a crash puts it back. Delivering it to the start
	/// platform counts it. A disc 20 units away is out of reach. A key and a coin beside the ship
	/// are taken within two frames.
	/// </summary>
	[Fact]
	public void J19_Pickups()
	{
		GameObject platform = null, disc = null, far = null, start = null, key = null, coin = null;
		LoadLevel(2, () =>
		{
			platform = Platform();
			disc = Pickup("Container");
			disc.AddComponent<Container>();
			far = Pickup("Container", 20);
			far.AddComponent<Container>();
			// The start platform is placed far below, so only the explicit Touch further down
			// reaches it.
			start = Box("Start Platform", "StartPlatform", new Vector3(0, -10, 0), Vector3.one);
			key = Pickup("RedKey", 40f);
			coin = Pickup("Coin", 50f);
		});
		// Resting on the platform grounds the ship (canFly false) and starts the pickup; the disc
		// is gone 1.1 s later.
		Touch(platform, "OnCollisionStay");
		Host.Step();
		Assert.False(Player.canFly);
		Host.Run(1.1f);
		Assert.False(disc.activeSelf);
		Assert.Equal(1, LevelLogic.containersGot);
		Assert.Equal("Data disc GET", Hint().text);

		// A crash with the disc on board puts it back.
		Touch(Box("Wall", "Untagged", new Vector3(9, 9, 0), Vector3.one));
		Host.Run(1.1f);
		Assert.True(disc.activeSelf);
		Assert.Equal(0, LevelLogic.containersGot);
		// The crash above is followed by 1.1 s to respawn with the disc back, then 2.5 s more
		// until the ship can fly and rest again.
		Host.Run(2.5f);

		Touch(platform, "OnCollisionStay");
		Host.Run(1.2f);
		Assert.Equal(1, LevelLogic.containersGot);
		// Touching the start platform turns the carried disc into one collected, and the hint
		// counts it against the two discs in the level.
		Touch(start);
		Host.Step();
		Assert.Equal(1, LevelLogic.containersCollected);
		Assert.Equal("Data discs collected: 1/2", Hint().text);
		Host.Run(1.1f);
		// The side rays reach rayDistance only: the disc far along the same line stays.
		Touch(platform, "OnCollisionStay");
		Host.Run(1.2f);
		Assert.True(far.activeSelf);
		Assert.Equal(0, LevelLogic.containersGot);

		// Key one unit to the left and coin one unit to the right, both within reach of the
		// resting ship.
		key.transform.position = new Vector3(-1, 0, 0);
		coin.transform.position = new Vector3(1, 0, 0);
		Touch(platform, "OnCollisionStay");
		Host.Step(2);
		Assert.True(LevelLogic.gotRedKey);
		Assert.False(key.activeSelf);
		// Taking the coin sets the super bonus to 5000.
		Assert.Equal(5000f, InGameGUI.superBonus);
		Assert.False(coin.activeSelf);
	}

	/// <summary>
	/// With the golden ship both discs are taken while resting, one about every 1.1 s, so the ship
	/// carries two at once.
	/// </summary>
	[Fact]
	public void J19_Pickups_GoldenShipCarriesTwoDiscs()
	{
		GameObject platform = null, left = null, right = null;
		InGameShop.GOLDEN_SHIP = true;
		LoadLevel(2, () =>
		{
			platform = Platform();
			left = Pickup("Container", -1.5f);
			right = Pickup("Container", 1.5f);
		});
		Touch(platform, "OnCollisionStay");
		Host.Run(1.1f);
		Assert.Equal(1, LevelLogic.containersGot);
		Host.Run(1.1f);
		Assert.Equal(2, LevelLogic.containersGot);
		Assert.False(left.activeSelf);
		Assert.False(right.activeSelf);

		// Show reactivates the discs recorded as taken; after Clear none are recorded, so a disc
		// switched off by hand stays off.
		Container.Show();
		Assert.True(left.activeSelf);
		Container.Clear();
		left.SetActive(false);
		Container.Show();
		Assert.False(left.activeSelf);
	}

	/// <summary>
	/// Picking up the red shield shows the red shield model and makes the red laser's collider a
	/// trigger, so the ship can pass it. Keys and GUI messages toggle shields. The golden shield
	/// makes every laser a trigger.
	/// </summary>
	[Fact]
	public void J20_ShieldsAndLasers()
	{
		GameObject platform = null, red = null, green = null, blue = null;
		LoadLevel(2, () =>
		{
			platform = Platform();
			Pickup("RedShield");
			red = Box("Red laser", "RedLaser", new Vector3(0, 5, 0), Vector3.one);
			green = Box("Green laser", "GreenLaser", new Vector3(0, 6, 0), Vector3.one);
			blue = Box("Blue laser", "BlueLaser", new Vector3(0, 7, 0), Vector3.one);
		});
		Transform redShield = player.transform.Find("Player_Red_Shield");
		Touch(platform, "OnCollisionStay");
		Host.Step(2);
		Assert.Equal(Player.SHIELD.RED_SHIELD, Player.shield);
		Assert.True(redShield.gameObject.activeSelf);
		Assert.True(red.GetComponent<Collider>().isTrigger);
		Assert.False(green.GetComponent<Collider>().isTrigger);
		// The owned red shield's HUD icon sits at alpha 0.5 and the green one, not picked up, at
		// 0.256.
		Assert.Equal(0.5f, InGameGUI.redShield_alpha.alpha);
		Assert.Equal(0.256f, InGameGUI.greenShield_alpha.alpha);
		Assert.True(Hud("shield_red").gameObject.activeSelf);

		// Key 1 toggles the red shield off and then on again; key 2 asks for green, which has not
		// been picked up, and leaves no shield.
		Host.InputString = "1";
		Host.Step();
		Assert.Equal(Player.SHIELD.NO_SHIELD, Player.shield);
		Assert.False(red.GetComponent<Collider>().isTrigger);
		Assert.False(redShield.gameObject.activeSelf);
		Host.InputString = "1";
		Host.Step();
		Assert.Equal(Player.SHIELD.RED_SHIELD, Player.shield);
		Host.InputString = "2";
		Host.Step();
		Assert.Equal(Player.SHIELD.NO_SHIELD, Player.shield);

		// Each RedShield message toggles the red shield; GreenShield then selects green and swaps
		// which laser is a trigger.
		GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI").SendMessage("RedShield");
		Assert.Equal(Player.SHIELD.RED_SHIELD, Player.shield);
		GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI").SendMessage("RedShield");
		Assert.Equal(Player.SHIELD.NO_SHIELD, Player.shield);
		GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI").SendMessage("GreenShield");
		Host.Step();
		Assert.Equal(Player.SHIELD.GREEN_SHIELD, Player.shield);
		Assert.True(green.GetComponent<Collider>().isTrigger);
		Assert.False(red.GetComponent<Collider>().isTrigger);

		// Set directly, the golden shield makes all three lasers triggers after one frame and
		// shows the golden shield model.
		Player.shield = Player.SHIELD.GOLDEN_SHIELD;
		Host.Step();
		Assert.All(new[] { red, green, blue }, l => Assert.True(l.GetComponent<Collider>().isTrigger));
		Assert.True(player.transform.Find("Player_Golden_Shield").gameObject.activeSelf);
	}

	/// <summary>
	/// Builds a door trigger at x with two leaves, each rotated -90° about x and raised to local y
	/// 2, plus eight hidden light children. The door component T is added last, after every child
	/// exists. Returns the door and its first leaf.
	/// </summary>
	static (GameObject door, Transform leafA) Door<T>(string name, float x) where T : Component, new()
	{
		GameObject door = Box(name, "DoorTrigger", new Vector3(x, 0, 0), Vector3.one);
		door.GetComponent<Collider>().isTrigger = true;
		Transform a = null;
		foreach (string leaf in new[] { "Door_A", "Door_B" })
		{
			Transform t = Scenes.Make(leaf, door.transform).transform;
			t.localRotation = Quaternion.Euler(-90, 0, 0);
			t.localPosition = new Vector3(0, 2f, 0);
			// Keeps only the first leaf made, Door_A.
			a = a ?? t;
		}
		foreach (string light in new[] { "l_red_up", "l_red_down", "l_green_up", "l_green_down", "l_blue_up", "l_blue_down", "l_silver_up", "l_silver_down" })
			Scenes.Hidden(light, door.transform);
		door.AddComponent<T>();
		return (door, a);
	}

	/// <summary>
	/// A plain door opens on entry: the leaf is above 2.5 after 1 s and at 2.9–2.95 after 2 s. It
	/// closes to 1.45–1.5 within 3 s of exit. A red-key door without the key plays sound 7, lights
	/// its red lamp for under 0.7 s and stays shut at 2. Taking the key while still inside then
	/// opens it with no new entry.
	/// </summary>
	[Fact]
	public void J21_Doors()
	{
		(GameObject door, Transform leaf) plain = default, keyed = default;
		LoadLevel(2, () =>
		{
			plain = Door<OnDoorTrigger>("Door", 3);
			keyed = Door<OnKeyDoorTrigger>("Key Door", 6);
			keyed.door.GetComponent<OnKeyDoorTrigger>().needRedKey = true;
		});
		Enter(plain.door);
		Host.Run(1f);
		Assert.True(plain.leaf.localPosition.y > 2.5f);
		Host.Run(1f);
		Assert.InRange(plain.leaf.localPosition.y, 2.9f, 2.95f);
		Enter(plain.door, "OnTriggerExit");
		Host.Run(3f);
		Assert.InRange(plain.leaf.localPosition.y, 1.45f, 1.5f);

		AudioSource sounds = GameObject.Find("LevelLogic").GetComponent<AudioSource>();
		Enter(keyed.door);
		Host.Step(2);
		Assert.Equal("sound 7", sounds.oneShots.Last().clip.name);
		Transform redLight = keyed.door.transform.Find("l_red_up");
		Assert.True(redLight.gameObject.activeSelf);
		Host.Run(0.7f);
		Assert.False(redLight.gameObject.activeSelf);
		Host.Run(1f);
		Assert.Equal(2f, keyed.leaf.localPosition.y, 3);

		LevelLogic.gotRedKey = true;
		Host.Run(1f);
		Assert.True(keyed.leaf.localPosition.y > 2.5f);
	}

	[Fact]
	public void J21_Doors_GoldenKeyOpensWithoutKeys()
	{
		// With the golden key, entering a blue-key door opens it and lights the green lamp; a door
		// marked openThisDoor, 6 units further on, opens too without being entered.
		InGameShop.GOLDEN_KEY = true;
		(GameObject door, Transform leaf) keyed = default, own = default;
		LoadLevel(2, () =>
		{
			keyed = Door<OnKeyDoorTrigger>("Key Door", 6);
			keyed.door.GetComponent<OnKeyDoorTrigger>().needBlueKey = true;
			own = Door<OnKeyDoorTrigger>("Own Door", 12);
			own.door.GetComponent<OnKeyDoorTrigger>().openThisDoor = true;
		});
		Enter(keyed.door);
		Host.Run(1f);
		Assert.True(keyed.leaf.localPosition.y > 2.5f);
		Assert.True(own.leaf.localPosition.y > 2.5f);
		Assert.True(keyed.door.transform.Find("l_green_up").gameObject.activeSelf);
	}

	/// <summary>
	/// Checks each hazard on the ship for one frame: fan push, magnet pull and the rotator's turn,
	/// plus the press, which moves in play and holds still while paused.
	/// </summary>
	[Fact]
	public void J22_Hazards()
	{
		GameObject air = null, rotator = null, magnet = null, press = null;
		LoadLevel(2, () =>
		{
			new GameObject("Fan").AddComponent<AirPropeller>();
			air = Box("Air", "AirTrigger", Vector3.zero, Vector3.one, new GameObject("Fan body").transform);
			rotator = Box("Rotator", "AirRotator_right", Vector3.zero, Vector3.one);
			rotator.AddComponent<AirRotator>().rotateSpeed = 5f;
			new GameObject("Magnet").AddComponent<Magnetto>();
			magnet = Box("Magnet field", "MagnetTrigger", Vector3.zero, Vector3.one, new GameObject("Magnet body").transform);
			press = new GameObject("Press");
			foreach (string plate in new[] { "PressorA", "PressorB" }) Scenes.Make(plate, press.transform).transform.localRotation = Quaternion.Euler(-90, 0, 0);
			press.AddComponent<CannonPress>();
		});
		Enter(air);
		Enter(air, "OnTriggerStay");
		Host.Step();
		// One step inside the fan adds airSpeed × fixedDeltaTime to x velocity, and
		// enterAirTrigger is false again after the step.
		Assert.Equal(AirPropeller.airSpeed * Time.fixedDeltaTime, Player.playerRigidbody.velocity.x, 4);
		Assert.False(Player.enterAirTrigger);
		// A fan turned a hair under a full turn still faces right.
		air.transform.parent.rotation = Quaternion.Euler(0, 0, -0.01f);
		Player.playerRigidbody.Sleep();
		Enter(air, "OnTriggerStay");
		Host.Step();
		Assert.True(Player.playerRigidbody.velocity.x > 0);
		Assert.False(Player.enterAirTrigger);

		Player.playerRigidbody.Sleep();
		Enter(magnet);
		Enter(magnet, "OnTriggerStay");
		Host.Step();
		// The magnet field pulls the ship downward.
		Assert.True(Player.playerRigidbody.velocity.y < 0);

		Enter(rotator, "OnTriggerStay");
		Host.Step();
		// The right-hand rotator with rotateSpeed 5 turns the ship 5° in one step.
		Assert.Equal(5f, player.transform.eulerAngles.z, 2);

		Transform plateA = press.transform.Find("PressorA");
		float y = plateA.localPosition.y;
		Host.Run(1f);
		// The press plate rises over a second of play; after a pause and one frame, a further
		// second leaves it exactly where it was.
		Assert.True(plateA.localPosition.y > y);
		Player.state = Player.STATE.PAUSE;
		Host.Step();
		y = plateA.localPosition.y;
		Host.Run(1f);
		Assert.Equal(y, plateA.localPosition.y);
	}

	[Fact]
	public void J22_Hazards_CannonsFirePooledBulletsClearedOnCrash()
	{
		GameObject[] bullets = null;
		ObjectPool zoneCannon = null;
		LoadLevel(2, () =>
		{
			GameObject pool = new GameObject("BulletsPool");
			LevelBulletsPool bulletsPool = pool.AddComponent<LevelBulletsPool>();
			// Four hidden bullets form the shared pool both cannons draw from.
			bullets = Enumerable.Range(0, 4).Select(i => Scenes.Hidden("Bullet " + i, pool.transform)).ToArray();
			foreach (GameObject b in bullets) { b.AddComponent<Rigidbody>().useGravity = false; b.AddComponent<Bullet>(); }
			bulletsPool.allBulletsPool.AddRange(bullets);
			GameObject cannon = new GameObject("Cannon") { tag = "Cannon" };
			cannon.transform.position = new Vector3(10, 10, 0);
			ObjectPool shots = cannon.AddComponent<ObjectPool>();
			// Two bullets and a 0.5 s interval for the tagged cannon at (10, 10).
			shots.numberOfBulletsToCreate = 2;
			shots.shotInterval = 0.5f;
			zoneCannon = new GameObject("Zone cannon").AddComponent<ObjectPool>();
			zoneCannon.numberOfBulletsToCreate = 2;
			// The zone cannon is bound to Zone1, whose object starts 100 units from the ship.
			zoneCannon.zoneInstantiator = true;
			zoneCannon.zone = ObjectPool.ZONE.Zone1;
			ZoneInstantiator zones = new GameObject("Zones").AddComponent<ZoneInstantiator>();
			zones.zoneObjects = new[] { new GameObject("Zone 1").transform };
			zones.zoneObjects[0].position = new Vector3(100, 0, 0);
		});
		// A cannon fires at once, then every shotInterval while it has a free bullet.
		Assert.True(bullets[0].activeSelf);
		Assert.False(bullets[1].activeSelf);
		Host.Run(0.3f);
		// The first bullet has moved up from the cannon's height of 10 after 0.3 s.
		Assert.True(bullets[0].transform.position.y > 10f);
		Assert.False(bullets[1].activeSelf);
		Host.Run(0.25f);
		Assert.True(bullets[1].activeSelf);

		// A zone cannon fires only while its zone is near the ship.
		Assert.False(bullets[2].activeSelf);
		GameObject.Find("Zone 1").transform.position = Vector3.zero;
		Host.Run(0.25f);
		// Moving Zone 1 onto the ship lets the zone cannon fire the third bullet.
		Assert.True(bullets[2].activeSelf);

		Touch(Box("Wall", "Untagged", new Vector3(9, 9, 0), Vector3.one));
		Host.Run(1.05f);
		Assert.False(bullets[0].activeSelf);
		Assert.False(bullets[1].activeSelf);
		// After the crash and respawn, fired bullets are switched off and moved back to their
		// cannon's position, with z set to 0.2.
		Assert.Equal(new Vector3(10, 10, 0.2f), bullets[0].transform.position);
	}

	[Fact]
	public void J23_Camera()
	{
		GameObject drag = null;
		LoadLevel(6, () =>
		{
			drag = new GameObject("Drag area");
			CamCustom cam = drag.AddComponent<CamCustom>();
			cam.draggableCamera = GameObject.Find("Main Camera").AddComponent<UIDraggableCamera>();
			GameObject.Find("LevelLogic").GetComponent<LevelLogic>().cameraDistance = 5;
			// With the ship at (4, 3), this offset makes the settled camera position (5, 3.5).
			player.GetComponent<CameraTargetAttributes>().Offset = new Vector3(1, 0.5f, 0);
		});
		Transform cameraT = GameObject.Find("Main Camera").transform;
		player.transform.position = new Vector3(4, 3, 0);
		Host.Step();
		Assert.True(cameraT.position.x > 0 && cameraT.position.x < 5);
		// Settles at the ship plus the offset, 5 x 2 (the target's modifier) in front of it.
		Host.Run(4f);
		Assert.Equal(new Vector3(5, 3.5f, -10), cameraT.position);
		// Looks ahead by velocity x 0.15, at most 3 on each axis (the paused ship keeps its velocity but stays).
		Player.state = Player.STATE.PAUSE;
		Player.playerRigidbody.velocity = new Vector3(40, -2, 0);
		Host.Run(4f);
		// Velocity (40, -2) × 0.15 gives a lead of (6, -0.3); x is capped at 3, so the camera goes
		// from (5, 3.5) to (8, 3.2).
		Assert.Equal(new Vector3(8, 3.2f, -10), cameraT.position);
		Player.playerRigidbody.velocity = Vector3.zero;
		Player.state = Player.STATE.PLAY;
		Host.Run(4f);

		drag.SendMessage("OnDrag", new Vector2(100, 0));
		// Outside scouting, a 100-unit drag leaves the camera at x 5 and isDrag false.
		Assert.Equal(5f, cameraT.position.x, 1);
		Assert.False(CamCustom.isDrag);

		Transform scout = GameObject.FindWithTag("GUICamera").transform;
		// Scouter toggles scouting: the state becomes SCOUT, the engine button hides and the
		// scouter label shows.
		GameObject.Find("Main Camera").SendMessage("Scouter");
		Assert.Equal(Player.STATE.SCOUT, Player.state);
		Assert.True(CameraFocus.isScouting);
		Assert.False(Hud("sbtn_engine/sprt_engine").gameObject.activeSelf);
		Assert.True(Hud("scouter_lbl").gameObject.activeSelf);
		drag.SendMessage("OnDrag", new Vector2(100, 0));
		Assert.True(CamCustom.isDrag);
		// While scouting, the same drag moves the camera to x 4 and sets isDrag; a frame later the
		// GUI camera sits at the ship's x and y.
		Assert.Equal(4f, cameraT.position.x, 1);
		Host.Step();
		Assert.Equal(new Vector3(4, 3, 0), new Vector3(scout.position.x, scout.position.y, 0));

		GameObject.Find("Main Camera").SendMessage("Scouter");
		Assert.Equal(Player.STATE.PLAY, Player.state);
		// Toggling scouting off returns to play and puts the camera straight back at its settled
		// position.
		Assert.Equal(new Vector3(5, 3.5f, -10), cameraT.position);
		Assert.True(Hud("sbtn_engine/sprt_engine").gameObject.activeSelf);

		// A crash ends scouting.
		GameObject.Find("Main Camera").SendMessage("Scouter");
		Touch(Box("Wall", "Untagged", new Vector3(9, 9, 0), Vector3.one));
		Host.Step();
		Assert.False(CameraFocus.isScouting);
		Assert.Equal(Player.STATE.CRASH, Player.state);
	}

	[Fact]
	public void J23_Camera_ScoutingOnlyFromLevelFive()
	{
		// Scene 4 is below the scouting threshold, so Scouter changes nothing there.
		LoadLevel(4);
		GameObject.Find("Main Camera").SendMessage("Scouter");
		Assert.Equal(Player.STATE.PLAY, Player.state);
		Assert.False(CameraFocus.isScouting);
	}

	/// <summary>
	/// Getting a red object tints the bottom indicator light at once, and the top one matches
	/// within 0.35 s. By 0.95 s the object is cleared and the light is grey. Hints fade in and out,
	/// and a new hint fades in even right after the previous one has faded out.
	/// </summary>
	[Fact]
	public void J24_IndicatorAndHints()
	{
		LoadLevel(2);
		Renderer bottom = player.transform.Find("Res/bot_res").GetComponent<Renderer>(), top = player.transform.Find("Res/top_res").GetComponent<Renderer>();
		PlayerAI.obj = PlayerAI.OBJ.GOT_RED_OBJ;
		Host.Step();
		Assert.Equal(new Color(1, 0.537f, 0.537f, 1), bottom.material.color);
		Assert.NotEqual(bottom.material.color, top.material.color);
		Host.Run(0.35f);
		Assert.Equal(bottom.material.color, top.material.color);
		Host.Run(0.6f);
		Assert.Equal(PlayerAI.OBJ.NO_OBJ, PlayerAI.obj);
		Assert.Equal(new Color(0.8f, 0.8f, 0.8f, 1), top.material.color);

		HintEngine hint = GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI").GetComponent<HintEngine>();
		Host.Run(6f);
		// The level's start-up hint has faded out by six seconds.
		Assert.True(hint.panelObj.alpha <= 0f);
		hint.SetHint(true, "Hello");
		Host.Run(0.8f);
		Assert.Equal("Hello", hint.lbl_hint.text);
		// A new hint is at 0.3–0.7 alpha after 0.8 s, above 1 by 2.3 s, and back to 0 or below
		// within 4 more seconds.
		Assert.InRange(hint.panelObj.alpha, 0.3f, 0.7f);
		Host.Run(1.5f);
		Assert.True(hint.panelObj.alpha > 1f);
		Host.Run(4f);
		Assert.True(hint.panelObj.alpha <= 0f);

		// A hint set just after the previous one ends still fades in.
		hint.SetHint(true, "Again");
		Assert.True(Host.StepUntil(() => hint.panelObj.alpha > 1f, 200));
		Assert.True(Host.StepUntil(() => hint.panelObj.alpha <= 0f, 400));
		// Waits for the full fade-in and fade-out plus three frames, so Next is set just after
		// Again has ended.
		Host.Step(3);
		hint.SetHint(true, "Next");
		Host.Run(1f);
		Assert.Equal("Next", hint.lbl_hint.text);
		Assert.True(hint.panelObj.alpha > 0.3f);
	}
}
