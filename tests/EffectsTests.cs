/*
 * Builds small scenes inside Host.LoadScene callbacks, advances simulated frames with Step or Run,
 * and checks how visual, animation, layout and utility components change transforms, materials,
 * flags and saved preferences. Helpers at the top make tagged objects, components on fresh objects
 * and named texture frames, so assertions can read back which frame or texture a renderer shows.
 * Static settings such as VisualEffects.EFFECTS_BLOOM, MainMenu.BLOOM_FIXED, Host.FrameTime and
 * the screen size are set by each test before its load, so the order of setup lines within a test
 * matters.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class EffectsTests : GameTest
{
	static GameObject Tagged(string name, string tag)
	{
		var g = new GameObject(name) { tag = tag };
		return g;
	}

	/// <summary>
	/// Creates the object through Scenes.Make and returns only the added component; callers reach
	/// the object through its gameObject property.
	/// </summary>
	static T With<T>(string name) where T : Component, new()
	{
		return Scenes.Make(name).AddComponent<T>();
	}

	/// <summary>
	/// Frames are numbered from 1, so Frames(3) gives Frame_1, Frame_2 and Frame_3, and Texture()
	/// can report which one is on screen.
	/// </summary>
	static Texture2D[] Frames(int n) { return Enumerable.Range(1, n).Select(i => new Texture2D { name = "Frame_" + i }).ToArray(); }

	[Fact]
	public void J38_VisualSettings()
	{
		GameObject particles = null, background = null, glow = null;
		Camera cam = null;
		Host.LoadScene(2, () =>
		{
			new GameObject("Prefs").AddComponent<PlayerPrefsManager>();
			particles = Tagged("Particles", "MapParticles");
			background = Tagged("Background", "MapBackground");
			Tagged("Environment", "Environment");
			glow = Tagged("Glow", "Glow");
			cam = Tagged("Main Camera", "MainCamera").AddComponent<Camera>();
			cam.gameObject.AddComponent<BloomOptimized>();
			new GameObject("LevelLogic").AddComponent<VisualEffects>();
			new GameObject("Debug").AddComponent<NDebug>();
		});
		// One step lets VisualEffects apply its defaults, and bloom starts enabled.
		Host.Step();
		Assert.True(cam.GetComponent<BloomOptimized>().enabled);
		GameObject debug = GameObject.Find("Debug");
		debug.SendMessage("Bloom");
		Assert.False(cam.GetComponent<BloomOptimized>().enabled);
		// Each Debug message flips one setting, so the second MapParticles below turns particles
		// back on while background and glow stay off.
		debug.SendMessage("MapParticles");
		debug.SendMessage("MapBackground");
		debug.SendMessage("Glow");
		Assert.False(particles.activeSelf || background.activeSelf || glow.activeSelf);
		debug.SendMessage("MapParticles");
		Assert.True(particles.activeSelf);
		// Hide takes effect only after the next frame, which is why the lookup follows a Step.
		debug.SendMessage("Hide");
		Host.Step();
		Assert.Null(GameObject.Find("Debug"));

		// The saved pref decides bloom on the next load.
		PlayerPrefs.SetString("bloom", "false");
		// The static flag is set to true so that the assertion shows the saved string "false"
		// overriding it.
		VisualEffects.EFFECTS_BLOOM = true;
		Host.LoadScene(3, () =>
		{
			foreach (string tag in new[] { "MapParticles", "MapBackground", "Environment" }) Tagged(tag, tag);
			cam = Tagged("Main Camera", "MainCamera").AddComponent<Camera>();
			cam.gameObject.AddComponent<BloomOptimized>();
			new GameObject("LevelLogic").AddComponent<VisualEffects>();
		});
		Host.Step();
		Assert.False(cam.GetComponent<BloomOptimized>().enabled);
	}

	[Fact]
	public void J38_VisualSettings_ProfilerAndBenchmark()
	{
		MainMenu.BLOOM_FIXED = "false";
		// Every frame takes 0.04 s, which is 25 frames per second; the benchmark later records
		// this as "25".
		Host.FrameTime = 0.04f;
		Scenes.UseSceneLoader();
		Host.LoadScene(1, () => Scenes.Level(1));
		SimpleProfiler profiler = GameObject.Find("LevelLogic").GetComponent<SimpleProfiler>();
		profiler.showFPS = true;
		// After two seconds bloom is still on, and the first label shows the rounded level time
		// followed by " sec".
		Host.Run(2f);
		Assert.Equal(Color.red, profiler.profilerLabel1.color);
		Assert.Equal(Mathf.Round(LevelLogic.timeSinceStart) + " sec", profiler.profilerLabel1.text);
		Assert.True(GameObject.Find("Main Camera").GetComponent<BloomOptimized>().enabled);
		// After nine seconds in total the benchmark has finished: it saves bloom off and fps_fix
		// on, disables bloom on the camera and shows the bloom hint.
		Host.Run(7f);
		Assert.Equal("25", profiler.fpsBench);
		Assert.Equal("false", PlayerPrefs.GetString("bloom"));
		Assert.Equal("true", PlayerPrefs.GetString("fps_fix"));
		Assert.False(GameObject.Find("Main Camera").GetComponent<BloomOptimized>().enabled);
		Assert.True(profiler.bloomHintSprt.gameObject.activeSelf);
		// The hint hides itself after a further 10.1 s.
		Host.Run(10.1f);
		Assert.False(profiler.bloomHintSprt.gameObject.activeSelf);
	}

	[Fact]
	public void J38_VisualSettings_RenderOptimizer()
	{
		GameObject thing = null;
		Host.LoadScene(2, () =>
		{
			thing = new GameObject("Thing");
			thing.AddComponent<MeshRenderer>();
			thing.AddComponent<Animation2D>().frames = Frames(2);
			thing.AddComponent<EffectsEngine>();
			thing.AddComponent<RenderOptimizer>();
		});
		// The visibility callbacks are sent directly. Becoming invisible disables both Animation2D
		// and EffectsEngine, and becoming visible enables both again.
		thing.SendMessage("OnBecameInvisible");
		Assert.False(thing.GetComponent<Animation2D>().enabled || thing.GetComponent<EffectsEngine>().enabled);
		thing.SendMessage("OnBecameVisible");
		Assert.True(thing.GetComponent<Animation2D>().enabled && thing.GetComponent<EffectsEngine>().enabled);
	}

	/// <summary>
	/// Returns the name of the main texture on the object's renderer, used to tell which Frame_n is
	/// shown.
	/// </summary>
	static string Texture(GameObject g) { return g.GetComponent<Renderer>().material.mainTexture.name; }

	[Fact]
	public void J39_Animation()
	{
		GameObject loop = null, once = null, gone = null, character = null, levitate = null, menuBg = null, blink = null;
		Host.LoadScene(2, () =>
		{
			foreach (string n in new[] { "Loop", "Once", "Gone" })
			{
				// All three animators get 3 frames at 10 fps, so each frame lasts 0.1 s. Only
				// their end-of-animation type differs.
				Animation2D a = With<MeshRenderer>(n).gameObject.AddComponent<Animation2D>();
				a.frames = Frames(3);
				a.fps = 10;
				a.AnimationType = n == "Loop" ? Animation2D.ANI_TYPE.LOOP : n == "Once" ? Animation2D.ANI_TYPE.ONE_SHOT : Animation2D.ANI_TYPE.DELETE_ON_END;
			}
			loop = GameObject.Find("Loop"); once = GameObject.Find("Once"); gone = GameObject.Find("Gone");
			character = With<MeshRenderer>("Character").gameObject;
			character.AddComponent<AniSprite>();
			character.AddComponent<CharacterAnimation>();
			EffectsEngine e = With<EffectsEngine>("Levitate");
			e.levitatiOn = true;
			e.levitationDistance = 0.1f;
			levitate = e.gameObject;
			MenuBG bg = With<MenuBG>("Menu BG");
			bg.horizontalShift = true;
			menuBg = bg.gameObject;
			menuBg.transform.position = new Vector3(0.05f, 0, 0);
			blink = With<MeshRenderer>("Blink").gameObject;
			blink.AddComponent<BlinkLight>();
		});
		Host.Step();
		// After the first step all three animators already show Frame_2.
		Assert.Equal(new[] { "Frame_2", "Frame_2", "Frame_2" }, new[] { loop, once, gone }.Select(Texture));
		Host.Run(0.1f);
		Assert.Equal("Frame_3", Texture(loop));
		// The second 0.1 s passes the last frame. Loop wraps to Frame_1, Once rests on Frame_1 and
		// Gone destroys its object.
		Host.Run(0.1f);
		Assert.Equal("Frame_1", Texture(loop));
		Assert.Equal("Frame_1", Texture(once));
		Assert.Null(GameObject.Find("Gone"));
		// Once does not start playing again later.
		Host.Run(0.3f);
		Assert.Equal("Frame_1", Texture(once));

		// The character sheet starts at scale (0.125, 0.5), one eighth of the texture across and
		// half of it down, with offset (0, 0.5). Holding d for five steps moves the offset along
		// x.
		Material sheet = character.GetComponent<Renderer>().material;
		Assert.Equal(new Vector3(0.125f, 0.5f), (Vector3)sheet.mainTextureScale);
		Assert.Equal(new Vector3(0, 0.5f), (Vector3)sheet.mainTextureOffset);
		Host.Hold("d");
		Host.Step(5);
		Assert.NotEqual(0f, sheet.mainTextureOffset.x);

		// Using the running value as one bound of Clamp keeps a running maximum (top, right) or
		// minimum (bottom, left) over 100 steps. For example, top = Clamp(y, top, 1) never drops
		// below its previous value.
		float top = 0, bottom = 1, right = 0, left = 1;
		for (int i = 0; i < 100; i++)
		{
			Host.Step();
			top = Mathf.Clamp(levitate.transform.position.y, top, 1);
			bottom = Mathf.Clamp(levitate.transform.position.y, -1, bottom);
			right = Mathf.Clamp(menuBg.transform.position.x, right, 1);
			left = Mathf.Clamp(menuBg.transform.position.x, -1, left);
		}
		// With distance 0.1, levitation keeps y between about 0 and 0.1. The menu background
		// starts at x 0.05 and shifts up to about 0.15.
		Assert.InRange(top, 0.1f, 0.11f);
		Assert.InRange(bottom, -0.01f, 0.01f);
		Assert.InRange(right, 0.15f, 0.16f);
		Assert.InRange(left, 0.04f, 0.05f);

		// The blink colour should equal the lerp from yellow to gray, weighted by PingPong over a
		// 2 s period at the current time.
		Color expected = Color.Lerp(Color.yellow, Color.gray, Mathf.PingPong(Time.time, 2f) / 2f);
		Assert.Equal(expected, blink.GetComponent<Renderer>().material.color);
	}

	[Fact]
	public void J39_Animation_Parallax()
	{
		EffectsEngine parallax = null;
		Host.LoadScene(2, () =>
		{
			// The EffectsEngine sits on a camera at (8, 4, 0). After one step the near layer is at
			// a quarter of the camera's x and y (2, 1), the far layer is at half of them (4, 2),
			// and each layer has its own z.
			parallax = With<Camera>("Camera").gameObject.AddComponent<EffectsEngine>();
			parallax.parallaxOn = true;
			parallax.parallaxLayer1 = Scenes.Make("Near").transform;
			parallax.parallaxLayer2 = Scenes.Make("Far").transform;
			parallax.transform.position = new Vector3(8, 4, 0);
		});
		Host.Step();
		Assert.Equal(new Vector3(2, 1, 2.5f), parallax.parallaxLayer1.position);
		Assert.Equal(new Vector3(4, 2, 10), parallax.parallaxLayer2.position);
	}

	[Fact]
	public void J39_Animation_Projectors()
	{
		ProjectorAI tracker = null, sweeper = null, spinner = null, blinker = null, core = null;
		Host.LoadScene(2, () =>
		{
			// The tagged player sits straight above the origin at y 5, so the tracker should turn
			// its forward vector toward +y.
			new GameObject("Player") { tag = "Player" }.transform.position = new Vector3(0, 5, 0);
			tracker = With<ProjectorAI>("Tracker");
			sweeper = Scenes.Make("LProjector").AddComponent<ProjectorAI>();
			// The sweeper starts at z 180 with startPlatProj set, and after one second it has
			// turned into the 160–170 range. Over the same second the spinner reaches 185–190.
			sweeper.startPlatProj = true;
			sweeper.transform.rotation = Quaternion.Euler(0, 0, 180);
			spinner = With<ProjectorAI>("Spinner");
			spinner.justRotate = true;
			blinker = Scenes.Make("Blinker").AddComponent<ProjectorAI>();
			// The blinker needs a sprite at Base/Light so its fading alpha can be read. The core
			// gets Base, Base/Light and Base/Light 2 children, and the test reads the rotation of
			// Base/Light.
			Scenes.Make("Base/Light", blinker.transform).AddComponent<SpriteRenderer>();
			blinker.blinker = true;
			core = Scenes.Make("Core").AddComponent<ProjectorAI>();
			Scenes.Make("Base", core.transform).AddComponent<SpriteRenderer>();
			Scenes.Make("Base/Light", core.transform);
			Scenes.Make("Base/Light 2", core.transform);
			core.isCore = true;
		});
		Host.Run(1f);
		Assert.True(tracker.transform.forward.y > 0.5f);
		Assert.InRange(sweeper.transform.eulerAngles.z, 160f, 170f);
		Assert.InRange(spinner.transform.eulerAngles.z, 185f, 190f);
		Assert.InRange(blinker.transform.Find("Base/Light").GetComponent<SpriteRenderer>().color.a, 0.01f, 0.6f);
		Assert.NotEqual(0f, core.transform.Find("Base/Light").eulerAngles.z);
	}

	[Fact]
	public void J39_Animation_Rotators()
	{
		Transform spin = null, old = null, euler = null, pose = null, locked = null, balloon = null, cover = null;
		Host.LoadScene(2, () =>
		{
			// Spin turns at 50° per second about z, so z reads 50 after one second. Old uses the
			// same speed about y in the opposite direction, which gives 310.
			RotateObject r = With<RotateObject>("Spin");
			r.rotateSpeed = 50;
			r.fadeToBlack = cover = With<MeshRenderer>("Cover").transform;
			spin = r.transform;
			RotateObjectOld o = With<RotateObjectOld>("Old");
			o.rotateSpeed = 50;
			old = o.transform;
			euler = With<EulerObjRotating>("Euler").transform;
			pose = With<PlayerEulerRotation>("Pose").transform;
			// Pose starts at (90, 180, 0). Locked starts tilted 40° about z and is expected back
			// at zero rotation after a second.
			pose.rotation = Quaternion.Euler(90, 180, 0);
			locked = With<LockObjRot>("Locked").transform;
			locked.rotation = Quaternion.Euler(0, 0, 40);
			FollowingBalloon f = With<FollowingBalloon>("Balloon");
			// The balloon follows the speaker at (2, 1, 0) with an offset of (0.5, 0.5, 0), so it
			// ends at (2.5, 1.5, 0).
			f.target = Scenes.Make("Speaker").transform;
			f.target.position = new Vector3(2, 1, 0);
			balloon = f.transform;
		});
		Host.Run(1f);
		Assert.Equal(50f, spin.eulerAngles.z, 1);
		Assert.Equal(310f, old.eulerAngles.y, 1);
		Assert.Equal(Vector3.zero, locked.eulerAngles);
		Assert.Equal(new Vector3(2.5f, 1.5f, 0), balloon.position);
		Assert.True(cover.GetComponent<Renderer>().enabled);

		// GuiPress names the GUI button reported as pressed. PRESS held for 50 steps brings the
		// Euler object close to (90, 180, 0), and Start Test! then hides the fade cover.
		Host.GuiPress = "PRESS";
		Host.Step(50);
		Assert.True(Quaternion.Dot(euler.rotation, Quaternion.Euler(90, 180, 0)) > 0.99f);
		Host.GuiPress = "Start Test!";
		Host.Step();
		Assert.False(cover.GetComponent<Renderer>().enabled);

		// Holding the left mouse button tilts the pose to (45, 270, 90) on the first step and to
		// (0, 270, 90) within 0.15 s. Angles are rounded because eulerAngles carries float error.
		Host.HoldMouse(0);
		Host.Step();
		Assert.Equal(new Vector3(45, 270, 90), Round(pose.eulerAngles));
		Host.Run(0.15f);
		Assert.Equal(new Vector3(0, 270, 90), Round(pose.eulerAngles));
	}

	static Vector3 Round(Vector3 v) { return new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)); }

	[Fact]
	public void J40_Layout()
	{
		// At the default screen size, level 1 through the scene loader puts the menu button and
		// tutorial arrow at x -1 and the red shield at x 1.
		Scenes.UseSceneLoader();
		Host.LoadScene(1, () => Scenes.Level(1));
		Host.Step();
		Transform hud = GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI").transform;
		Assert.Equal(-1f, hud.Find("btn_menu").position.x);
		Assert.Equal(-1f, hud.Find("tut_arrow").position.x);
		Assert.Equal(1f, hud.Find("shield_red").position.x);

		// A 1024×768 (4:3) screen on level 8 gives a different layout. The menu button moves to x
		// 0, the root height is 1280, the UI camera size 0.82, the slide camera 0.5, the
		// perspective field of view 70 and the background tiling (36, 12). The light is switched
		// off.
		Host.ScreenWidth = 1024;
		Host.ScreenHeight = 768;
		UIRoot root = null;
		Camera ortho = null, perspective = null, slide = null;
		GameObject bg = null, balloon = null, version = null, light = null;
		Host.LoadScene(8, () =>
		{
			Scenes.Level(8);
			root = With<UIRoot>("UI Root");
			root.gameObject.AddComponent<OverwriteGUIpos>();
			ortho = With<Camera>("UI Camera");
			slide = With<Camera>("Slide Camera");
			ortho.gameObject.AddComponent<OverwriteCamFOV>().slideCamera = slide;
			perspective = With<Camera>("3D Camera");
			perspective.orthographic = false;
			perspective.gameObject.AddComponent<OverwriteCamFOV>();
			bg = With<MeshRenderer>("Map BG").gameObject;
			bg.AddComponent<MapBGscaler>();
			With<MaterialsPool>("_ANIMATOR").balloonTextures = new[] { new Texture2D { name = "a" }, new Texture2D { name = "b" } };
			balloon = With<MeshRenderer>("Balloon").gameObject;
			// textureNumber 2 selects the second of the two balloon textures, so the balloon shows
			// "b".
			balloon.AddComponent<OverwriteMaterial>().textureNumber = 2;
			version = With<UILabel>("Version").gameObject;
			version.AddComponent<NGameVersion>();
			light = With<LightSwitch>("Light").gameObject;
		});
		Player.state = Player.STATE.PAUSE;
		Host.Step();
		Assert.Equal(0f, GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI").transform.Find("btn_menu").position.x);
		Assert.Equal(1280, root.manualHeight);
		Assert.Equal(0.82f, ortho.orthographicSize);
		Assert.Equal(0.5f, slide.orthographicSize);
		Assert.Equal(70f, perspective.fieldOfView);
		Assert.Equal(new Vector3(36, 12), (Vector3)bg.GetComponent<Renderer>().material.mainTextureScale);
		Assert.Equal("b", Texture(balloon));
		Assert.Equal("v.1.0", version.GetComponent<UILabel>().text);
		Assert.False(light.activeSelf);
	}

	[Fact]
	public void J40_Layout_FiveByFourAndOtherLevels()
	{
		// A 1280×1024 (5:4) screen on level 10 gives root height 1530, orthographic size 0.88 and
		// background tiling (30, 15), and the light stays on.
		Host.ScreenWidth = 1280;
		Host.ScreenHeight = 1024;
		UIRoot root = null;
		Camera ortho = null;
		GameObject bg = null, light = null;
		Host.LoadScene(10, () =>
		{
			root = With<UIRoot>("UI Root");
			root.gameObject.AddComponent<OverwriteGUIpos>();
			ortho = With<Camera>("UI Camera");
			ortho.gameObject.AddComponent<OverwriteCamFOV>();
			bg = With<MeshRenderer>("Map BG").gameObject;
			bg.AddComponent<MapBGscaler>();
			light = With<LightSwitch>("Light").gameObject;
		});
		Host.Step();
		Assert.Equal(1530, root.manualHeight);
		Assert.Equal(0.88f, ortho.orthographicSize);
		Assert.Equal(new Vector3(30, 15), (Vector3)bg.GetComponent<Renderer>().material.mainTextureScale);
		Assert.True(light.activeSelf);
	}

	[Fact]
	public void J41_Utilities()
	{
		OnTimerEvent timer = null;
		Host.LoadScene(2, () =>
		{
			timer = With<OnTimerEvent>("Timer");
			With<DestroyOnT>("Short lived");
			foreach (float x in new[] { 1f, 2f }) Scenes.Make("Plate " + x).transform.position = new Vector3(x, 0, 3);
			FixObjectsPos fix = With<FixObjectsPos>("Fixer");
			fix.objectsName = "Plate 1";
		});
		// A three-second timer counts down in whole seconds. It reads 2 after 1.05 s, and after
		// 3.55 s it reads 0 with gotTimer cleared. By then DestroyOnT has removed its object.
		timer.StartTimer(3);
		Host.Run(1.05f);
		Assert.Equal(2, timer.timer);
		Host.Run(2.5f);
		Assert.Equal(0, timer.timer);
		Assert.False(timer.gotTimer);
		Assert.Null(GameObject.Find("Short lived"));

		// Setting update makes FixObjectsPos move only the object named Plate 1 to z -0.05 in one
		// step, then clear the flag. Plate 2 keeps z 3.
		GameObject.Find("Fixer").GetComponent<FixObjectsPos>().update = true;
		Host.Step();
		Assert.Equal(-0.05f, GameObject.Find("Plate 1").transform.position.z);
		Assert.Equal(3f, GameObject.Find("Plate 2").transform.position.z);
		Assert.False(GameObject.Find("Fixer").GetComponent<FixObjectsPos>().update);

		// SlowPause drops timeScale to 0.000001 within two steps, then returns it to 1 within 500
		// steps, leaving fixedDeltaTime at 0.02.
		With<SlowPause>("Slow");
		Host.Step(2);
		Assert.Equal(0.000001f, Time.timeScale);
		Assert.True(Host.StepUntil(() => Time.timeScale == 1f, 500));
		Assert.Equal(0.02f, Time.fixedDeltaTime);
	}

	[Fact]
	public void J41_Utilities_PoolsAndPlatformTails()
	{
		// Both prefabs are registered as resources before the scene loads. The pooled bullets are
		// later checked for the Bullet component that z_Bullet carries.
		Host.AddResource("Prefabs/z_Bullet", Host.Prefab("z_Bullet", g => { g.AddComponent<Rigidbody>(); g.AddComponent<Bullet>(); }));
		Host.AddResource("Prefabs/PlatTail", Host.Prefab("PlatTail", g => g.AddComponent<BoxCollider>()));
		LevelBulletsPool pool = null;
		PlatTailInst tails = null;
		Host.LoadScene(2, () =>
		{
			pool = With<LevelBulletsPool>("BulletsPool");
			pool.bulletsPerCannon = 3;
			foreach (string c in new[] { "Cannon 1", "Cannon 2" }) Scenes.Make(c).tag = "Cannon";
			tails = With<PlatTailInst>("Tails");
			GameObject platform = Scenes.Make("Platform");
			platform.tag = "Platform";
			platform.AddComponent<BoxCollider>().size = new Vector3(136, 1, 1);
			GameObject start = Scenes.Make("Start");
			start.tag = "StartPlatform";
			start.AddComponent<BoxCollider>();
		});
		// countCannons finds the two Cannon-tagged objects at three bullets each, which gives 6.
		// timeToPush is set before each of two steps, after which all 6 bullets sit inactive under
		// the pool.
		pool.countCannons = true;
		Host.Step();
		Assert.Equal(6, pool.totalBullets);
		pool.timeToPush = true;
		Host.Step();
		pool.timeToPush = true;
		Host.Step();
		Assert.Equal(6, pool.allBulletsPool.Count);
		Assert.All(pool.allBulletsPool, b => Assert.True(!b.activeSelf && b.transform.parent == pool.transform && b.GetComponent<Bullet>() != null));

		tails.timeToInst = true;
		Host.Step();
		// Tails are picked out from all colliders by their parent, which leaves out the platform
		// and start colliders.
		BoxCollider[] made = ((BoxCollider[])Object.FindObjectsOfType(typeof(BoxCollider))).Where(b => b.transform.parent == tails.transform).ToArray();
		Assert.Equal(2, made.Length);
		Assert.Equal(2f, made[0].size.x);
		Assert.False(tails.timeToInst);
	}
}
