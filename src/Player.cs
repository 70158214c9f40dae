/*
 * Drives the player ship. It reads keyboard and joystick input to thrust, turn and level the ship,
 * decides from the ship's angle whether a contact is a landing or a crash, and runs the crash,
 * respawn, pickup and unloading sequences. Other scripts share most of this state through public
 * static fields such as state, shield, canFly and the enter and collide flags. Start resets these
 * fields, and elsewhere they are mostly only set. FixedUpdate applies physics while state is PLAY,
 * Update handles shield hotkeys, engine sound and the platform probe, and LateUpdate applies the
 * current shield through PlayerShields. Each coroutine is guarded by its own bool, so a second
 * trigger during a running sequence is ignored.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour 
{
	#region variables

	/// <summary>
	/// These are the HUD alphas that PlayerShields writes. The chosen shield's button gets
	/// shieldMaxAlpha and its glow gets shieldGlowMaxAlpha. The other buttons drop to
	/// shieldMinAlpha and the other glows to shieldGlowNoAlpha.
	/// </summary>
	const float shieldGlowNoAlpha = 0.0f;
	const float shieldGlowMaxAlpha = 1;
	const float shieldMinAlpha = 0.256f;
	const float shieldMaxAlpha = 0.50f;

	// Stage of player
	public enum STATE { PLAY, CRASH, PAUSE, SCOUT}
	/// <summary>
	/// Awake resets this to PLAY because a static field keeps its value across scene loads.
	/// FixedUpdate applies input only in PLAY and freezes the rigidbody in PAUSE and SCOUT.
	/// ShipCrash sets CRASH and returns to PLAY after its first wait.
	/// </summary>
	public static STATE state = STATE.PLAY;
		
	// Components
	public static bool destroyBullets;
	/// <summary>
	/// OnTriggerStay sets these every physics step while the ship is inside a matching trigger.
	/// Apart from Start, this class only ever sets them to true.
	/// </summary>
	public static bool enterAirTrigger;
	public static bool enterMagnetTrigger;
	public static bool enterAirRotator_right;
	public static bool enterAirRotator_left;
	
	/// <summary>
	/// collidedCollider is refreshed each step by OnTriggerStay, while collidedObject and
	/// collidedGameObject are set on trigger entry.
	/// </summary>
	public static Collider collidedCollider;
	public static string collidedObject;
	public static GameObject collidedGameObject;
	public static Rigidbody playerRigidbody;
	
	/// <summary>
	/// Both are negative. Thrust applies -Vector3.up * shipSpeed, which is an upward force of 0.12.
	/// Turning rotates by axis * -8 * deltaTime * 50, so at a 0.02 s step a full right input turns
	/// the ship 8 degrees per step.
	/// </summary>
	public static float shipSpeed;
	public static int rotateSpeed;
	
	/// <summary>
	/// This gates turning and leveling in FixedUpdate. A landing clears it, and thrusting sets it
	/// again.
	/// </summary>
	public bool canControl = true;
	/// <summary>
	/// This gates thrust and joystick flight. It is cleared while crashing, unloading or picking up
	/// a container.
	/// </summary>
	public static bool canFly;
	/// <summary>
	/// Awake clears this, so the joystick steers toward upright until another script sets it true.
	/// </summary>
	public static bool allowRotation;
	
	/// <summary>
	/// This is true while the joystick is held. FixedUpdate and Update treat it like a held thrust
	/// key for engine particles and sound.
	/// </summary>
	private bool isFlying; 
	/// <summary>
	/// This is the length in seconds of each pause in the crash, unload and container coroutines.
	/// </summary>
	public int waitSec = 1;
	private GameObject playerTrail;
	private GameObject playerGlow;
	public bool invincibility;
	
	private GameObject startPosition;
	public Transform explosionPrefab;
	/// <summary>
	/// ShipCrash sets this. FixedUpdate then calls Respawn on the next physics step, and Respawn
	/// clears it again.
	/// </summary>
	private bool needRespawn;
	
	/// <summary>
	/// ShipCrash toggles the renderer every blinkRate seconds and counts only the toggles that make
	/// it visible. Starting hidden, the count reaches 10 on the 19th toggle, so the blink lasts 19
	/// * 0.1 = 1.9 s and ends with the ship visible.
	/// </summary>
	private float blinkRate = 0.1f;
	private int numberOfTimesToBlink = 10;
	private int blinkCount;
	
	/// <summary>
	/// This is set when a crash drops carried containers, so that ShipCrash calls Container.Show
	/// after its first wait.
	/// </summary>
	private bool containderUnhide;
	private bool soundEnabled;
	public static bool engineSoundPlay;
	private GameObject engineParticles;
	/// <summary>
	/// RaycastedObjects stores its two side-ray hits here. rayDistance is the ray length, and
	/// rayTimeToLiveSec is how long the debug lines stay drawn.
	/// </summary>
	public static RaycastHit leftRaycast;
	public static RaycastHit rightRaycast;
	public int rayDistance = 3;
	private int rayTimeToLiveSec = 1;
	private RaycastHit downRaycast;
	private Transform redShield;
	private Transform greenShield;
	private Transform blueShield;
	private Transform goldenShield;
	/// <summary>
	/// This is the child "Res". ShipCrash hides it and then blinks it together with the ship's
	/// renderer.
	/// </summary>
	private static Transform indicators;
	public static uint shipCrashedTimes;

	/// <summary>
	/// Setting shield changes nothing by itself. PlayerShields applies the value on the next
	/// LateUpdate, and only when it differs from what was last applied.
	/// </summary>
	public enum SHIELD {RED_SHIELD, GREEN_SHIELD, BLUE_SHIELD, GOLDEN_SHIELD, NO_SHIELD}
	public static SHIELD shield;

	private HintEngine hintEngine;
	
	// Work
	private GameObject tweenCamera;
	/// <summary>
	/// OnCollisionStay sets this while the ship rests level on a Platform. Update consumes it with
	/// one side-ray scan per frame.
	/// </summary>
	private bool raycastIsReleased;
	
	// Containers
	public static bool hideRightContainer;
	public static bool hideLeftContainer;
	
	/// <summary>
	/// These are set when a shield is picked up. They gate hotkeys 1 to 3, so a shield can be
	/// switched back on only after it has been collected.
	/// </summary>
	public static bool redShieldCollected;
	public static bool greenShieldCollected;
	private bool blueShieldCollected;
	
	private bool playerRotating;
	
	public int joystickRotSpd = 10;
	/// <summary>
	/// Stabilization slerps by deltaTime * 15, which at a 0.02 s step closes 30% of the remaining
	/// angle per step. The ship counts as tilted while eulerAngles.z, which lies in [0, 360), is
	/// between 2 and 358.
	/// </summary>
	private float stabilizationSpeed = 15.0f;
	private float minStabAngle = 2.0f;
	private float maxStabAngle = 358.0f;
	
	public GameObject stabSprite;
	
	public static bool promoCamMove;
	
	public static bool collideMagnetto;
	public static bool collideRotator;
	
	/// <summary>
	/// This is set when the ship hits the start platform tilted while it still carries at least one
	/// container.
	/// </summary>
	public static bool collideStartPlatWithDisc;
	
	public static bool collideRedLaser;
	public static bool collideGreenLaser;
	public static bool collideBlueLaser;
	
	public static bool playerCrashed;
	
	/// <summary>
	/// This starts at 2 and resets to 2 when the ship leaves a Platform-tagged trigger. Side-ray
	/// hits on anything other than a container, and WFSandHideContainer, count it down to 0.
	/// WFSandHideContainer gives flight back only when it reaches 0.
	/// </summary>
	int discCheckCounter = 2;
	public static bool newDiscGET;

	private UILabel uiLabel;
    #endregion
    
    /// <summary>
    /// Awake runs before any Start, so playerRigidbody and state are ready for other scripts. The
    /// ship is placed at StartPosition before the first frame.
    /// </summary>
    void Awake()
	{
		playerRigidbody = gameObject.GetComponent<Rigidbody>();
		
		state = STATE.PLAY;
		startPosition = GameObject.Find("StartPosition");
		
		Respawn();
		NullCheck();
		
		allowRotation = false;
	}

	/// <summary>
	/// Every shared static flag is reset here, because statics carry over from a previous run of
	/// the scene.
	/// </summary>
	void Start()
	{
		stabSprite = GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI/sbtn_stab/sprt_stab");
        shipCrashedTimes = 0;
		destroyBullets = true;
		collidedCollider = null;
		collidedObject = string.Empty;
		collidedGameObject = null;
		hideRightContainer = false;
		hideLeftContainer = false;
		redShieldCollected = false;
		greenShieldCollected = false;
		blueShieldCollected = false;
		canFly = true;
		engineSoundPlay = false;
		redShieldActive = false;
		greenShieldActive = false;
		blueShieldActive = false;
		noShield = false;
		
		engineParticles = GameObject.Find("Engine Particles");
		// The engine particles start hidden. FixedUpdate shows them only while thrust input is
		// held.
		engineParticles.gameObject.active = false;
		
		soundEnabled = false;
		shipSpeed = -0.12f;
		rotateSpeed = -8;
		needRespawn = false;
		enterAirTrigger = false;
		enterMagnetTrigger = false;
		enterAirRotator_right = false;
		enterAirRotator_left = false;
		
		gameObject.GetComponent<Rigidbody>().drag = 0.5f;
		redShield = transform.Find("Player_Red_Shield");
		greenShield = transform.Find("Player_Green_Shield");
		blueShield = transform.Find("Player_Blue_Shield");
		goldenShield = transform.Find("Player_Golden_Shield");
		
		indicators = transform.Find("Res");
		
		// hintEngine and tweenCamera are found by scene path or name. Later pickup hints and the
		// crash camera shake depend on them.
		hintEngine = GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI").GetComponent<HintEngine>();
		
		tweenCamera = GameObject.Find("2D Camera");
		
		LevelLogic.Difficulty();
		
		playerCrashed = false;
		collideRedLaser = false;
		collideGreenLaser = false;
		collideBlueLaser = false;
		
		playerGlow = GameObject.Find("PlayerGlow");
		playerTrail = GameObject.Find("PlayerTrail");

		// The golden texture is applied before the starting shield is chosen. A bought golden
		// shield starts the run with GOLDEN_SHIELD active.
		GoldenShip();

		if(InGameShop.GOLDEN_SHIELD == false)
		{
			shield = SHIELD.NO_SHIELD;
		}
		else if(InGameShop.GOLDEN_SHIELD == true)
		{
			shield = SHIELD.GOLDEN_SHIELD;
		}
	}

	/// <summary>
	/// When the golden ship has been bought, this swaps the main texture for one loaded from
	/// Resources at "Materials/GoldenPlayer".
	/// </summary>
	public void GoldenShip()
	{
		if(InGameShop.GOLDEN_SHIP == true)
		{
			GetComponent<Renderer>().material.mainTexture = (Resources.Load("Materials/GoldenPlayer", typeof(Texture2D)) as Texture2D);
		}
	}

	/// <summary>
	/// The joystick handlers are subscribed while the object is enabled. OnDisable and OnDestroy
	/// remove them, and removing a handler that is not present has no effect on a C# event.
	/// </summary>
	void OnEnable()
	{
		EasyJoystick.On_JoystickMove += On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
	}

	void OnDisable()
	{
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
		
		EasyButton.On_ButtonUp -= On_ButtonUp;	
	}
	
	void On_ButtonUp(string buttonName)
	{
	}
		
	void OnDestroy()
	{
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
		
		EasyButton.On_ButtonUp -= On_ButtonUp;
	}
	
	/// <summary>
	/// With allowRotation false, tempAngle stays 0 and each call slerps the ship toward upright.
	/// Otherwise it turns toward the stick angle, negated, at a factor of deltaTime * 10, which is
	/// about 0.16 of the remaining angle at 60 fps. The force grows with how far the stick is
	/// pushed and acts on FindPlayer.playerTr's rigidbody.
	/// </summary>
	void On_JoystickMove(MovingJoystick move)
	{
		if(canFly == true)
		{
			if(isFlying != true)
			{
				isFlying = true;
			}
			
			float tempAngle = 0;
			
			if(allowRotation == true)
			{
				tempAngle = move.Axis2Angle(true);
			}
			
			Quaternion newRotation  = Quaternion.Euler(0, 0, -tempAngle);
			
			FindPlayer.playerTr.rotation = Quaternion.Slerp(FindPlayer.playerTr.rotation, newRotation, Time.deltaTime * joystickRotSpd); 
			FindPlayer.playerTr.GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * move.joystickValue.magnitude * Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Releasing the stick clears isFlying, which stops joystick-driven engine particles and engine
	/// sound.
	/// </summary>
	void On_JoystickMoveEnd(MovingJoystick move)
	{
		if(isFlying == true)
		{
			isFlying = false;
		}
	}

	/// <summary>
	/// In PLAY, this re-enables dynamic physics with rotation frozen, so contacts do not spin the
	/// ship and only input rotates it. It also clears stopTime and destroyBullets, which the crash
	/// and pause paths set.
	/// </summary>
	void FixedUpdate()
	{
		if(state == STATE.PLAY)
		{
			if(LevelLogic.stopTime == true)
			{
				LevelLogic.stopTime = false;
			}
			
			if(destroyBullets == true)
			{
				destroyBullets = false;
			}

			if(playerRigidbody.isKinematic == true)
			{
				playerRigidbody.isKinematic = false;
			}

			if(playerRigidbody.freezeRotation == false)
			{
				playerRigidbody.freezeRotation = true;
			}
			
			if(canFly == true)
			{
				// A held joystick only shows the particles here, because its force is applied in
				// On_JoystickMove. Only the W and Up keys add force in this method.
				if(Input.GetKey("w") ||  Input.GetKey(KeyCode.UpArrow) ||isFlying == true)
				{
					engineParticles.gameObject.active = true;
					canControl = true;
					
					if(Input.GetKey("w") ||  Input.GetKey(KeyCode.UpArrow))
					{
						playerRigidbody.AddRelativeForce(-Vector3.up * shipSpeed);
					}
					
					// On EASY, thrusting or turning switches gravity off. It comes back on only
					// when the ship is leveled.
					if(LevelLogic.difficulty == LevelLogic.DIFFICULTY.EASY)
					{
						if(playerRigidbody.useGravity == true)
						{
							playerRigidbody.useGravity = false;
						}
					}
				}
				else
				{
					engineParticles.gameObject.active = false;
				}
			}
			
			if(canControl == true)
			{
				if(Input.GetKey("a") || Input.GetKey("d") || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
				{
					// Time.deltaTime inside FixedUpdate is the fixed step, so the turn rate does
					// not depend on frame rate.
					transform.Rotate(Vector3.forward * Input.GetAxisRaw("Horizontal") * rotateSpeed * Time.deltaTime * 50);
					
					if(LevelLogic.difficulty == LevelLogic.DIFFICULTY.EASY)
					{
						if(playerRigidbody.useGravity == true)
						{
							playerRigidbody.useGravity = false;
						}
					}
				}
			}
			
			if(canControl == true)
			{
				// Leveling slerps toward zero rotation. For example, a 30° tilt becomes 21° and
				// then 14.7° over two steps at 0.02 s.
				if(Input.GetKey("s") ||  Input.GetKey(KeyCode.DownArrow) || InGameGUI.bool_stab == true)
				{
					if(LevelLogic.difficulty != LevelLogic.DIFFICULTY.EASY)
					{
						Quaternion target = Quaternion.Euler(0, 0, 0);
						transform.rotation = Quaternion.Slerp(transform.rotation, target, Time.deltaTime * stabilizationSpeed);
					}
					else
					{
						Quaternion target = Quaternion.Euler(0, 0, 0);
						transform.rotation = Quaternion.Slerp(transform.rotation, target, Time.deltaTime * stabilizationSpeed);
					
						// On EASY, gravity returns when the rounded z angle is within 1 degree of
						// level. For example, z = 1.4 rounds to 1 and turns gravity on, while z =
						// 1.6 rounds to 2 and does not.
						if(Mathf.RoundToInt(transform.eulerAngles.z) <= 0 + 1 || Mathf.RoundToInt(transform.eulerAngles.z) >= 360 - 1)
						{
							playerRigidbody.useGravity = true;
						}
					}
				}
			}
		}
		
		// This runs in any state, so a crash moves the ship back to StartPosition on the next
		// physics step while state is still CRASH.
		if(needRespawn == true)
		{
			Respawn();
		}

		// PAUSE and SCOUT reassert stopTime and a kinematic body every step. The PLAY branch
		// undoes both once play resumes.
		if(state == STATE.PAUSE)
		{
			LevelLogic.stopTime = true;
			playerRigidbody.isKinematic = true;
		}
		
		if(state == STATE.SCOUT)
		{
			LevelLogic.stopTime = true;
			playerRigidbody.isKinematic = true;
		}
	}

	/// <summary>
	/// invincibility is overwritten every frame from GOD_MODE, so any value set on the component
	/// does not last. PlayerShields runs after Update, so a hotkey change applies in the same
	/// frame.
	/// </summary>
	void LateUpdate()
	{
		if(InGameShop.GOD_MODE == true)
		{
			invincibility = true;
		}
		else
		{
			invincibility = false;
		}
		
		PlayerShields();

		if(canFly == false)
		{
			soundEnabled = false;
			engineSoundPlay = false;
		}
		else
		{
			soundEnabled = true;
		}
	}
		
	void Update()
	{
		// inputString holds the characters typed this frame, so a case matches only when exactly
		// one character was typed. Pressing a key toggles that shield. If it is already on, not
		// collected, or flight is disabled, the result is NO_SHIELD. For example, pressing "1"
		// with green active but red not collected turns all shields off.
		switch(Input.inputString)
		{
			case "1":
				if(shield != SHIELD.RED_SHIELD && canFly == true && redShieldCollected == true)
				{
					shield = SHIELD.RED_SHIELD;
				}
				else
				{
					shield = SHIELD.NO_SHIELD;
				}
				break;

			case "2":
				if(shield != SHIELD.GREEN_SHIELD && canFly == true && greenShieldCollected == true)
				{
					shield = SHIELD.GREEN_SHIELD;
				}
				else
				{
					shield = SHIELD.NO_SHIELD;
				}
				break;

			case "3":
				if(shield != SHIELD.BLUE_SHIELD && canFly == true && blueShieldCollected == true)
				{
					shield = SHIELD.BLUE_SHIELD;
				}
				else
				{
					shield = SHIELD.NO_SHIELD;
				}
				break;
		}

		// Each collision-stay request triggers exactly one side scan and is then cleared.
		if(raycastIsReleased == true)
		{
			RaycastedObjects();
			raycastIsReleased = false;
			
			// DEBUG: Player OR camera GO near to see
			Debug.DrawRay(transform.position - Vector3.right/7, -transform.right * rayDistance, Color.green, rayTimeToLiveSec); 
			Debug.DrawRay(transform.position + Vector3.right/7, transform.right * rayDistance, Color.green, rayTimeToLiveSec);
		}
		
		if(state == STATE.PLAY)
		{
			// The engine sound flag is raised once per thrust start. engineSoundPlay blocks it
			// from being raised again until thrust input stops and the flag is cleared.
			if(Input.GetKey("w") ||  isFlying == true ||  Input.GetKey("up"))
			{
				if(engineSoundPlay != true && soundEnabled == true)
				{
					SoundEngine.soundManager[3] = true;
					engineSoundPlay = true;
				}
			}
			else
			{
				engineSoundPlay = false;
			}
		}
		
		// The platform probe runs every frame to keep the stabilize button's sprite up to date.
		Debug.DrawRay(transform.position + Vector3.down * .3f, Vector3.down * 2.5f, Color.blue); 
		RaycastedPlatform();
	}

	/// <summary>
	/// RaycastedPlatform writes this. On HARD it is never updated and keeps its last value, which
	/// starts false.
	/// </summary>
	private bool playerAbovePlatform;

	/// <summary>
	/// This decides landing or crash from eulerAngles.z. The ship is tilted in [2, 358] and level
	/// at or below 2 or at or above 358. At exactly 2 or 358, both the crash branch and the landing
	/// branch run.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		if(LevelLogic.DEBUG == true)
		{
			Debug.Log("*** Collided with: " + collision.gameObject.name);
		}
		
		// Names are compared exactly. These flags are only set here, for other scripts to read.
		if(collision.gameObject.name == "Magnetto_Anime")
		{
			collideMagnetto = true;
		}
		
		if(collision.gameObject.name == "AirRotR_Anime" || collision.gameObject.name == "AirRotL_Anime")
		{
			collideRotator = true;
		}
		
		if(collision.gameObject.tag == "StartPlatform")
		{
            if (transform.eulerAngles.z >= minStabAngle)
            {
                if (transform.eulerAngles.z <= maxStabAngle)
                {
                    if (LevelLogic.containersGot >= 1)
                    {
                        collideStartPlatWithDisc = true;
                    }
                }
            }
		}
		
		if(collision.gameObject.tag == "RedLaser")
		{
			collideRedLaser = true;
		}
		if(collision.gameObject.tag == "GreenLaser")
		{
			collideGreenLaser = true;
		}
		if(collision.gameObject.tag == "BlueLaser")
		{
			collideBlueLaser = true;
		}

        // A platform crashes the ship only when it is tilted, while any other collider crashes it
        // at any angle. Invincibility skips both cases, and lasers set as triggers by
        // PlayerShields never reach here.
        if (collision.gameObject.tag == "StartPlatform" || collision.gameObject.tag == "Platform")
        {
            if (transform.eulerAngles.z >= minStabAngle)
            {
                if (transform.eulerAngles.z <= maxStabAngle)
                {
                    if (invincibility == false)
                    {
                        StartCoroutine(ShipCrash());
                    }
                }
            }
        }
        else if (collision.gameObject.tag != "StartPlatform" && collision.gameObject.tag != "Platform")
        {
            if (invincibility == false)
            {
                StartCoroutine(ShipCrash());
            }
        }
        
		// A level landing on the start platform disables turning and leveling until thrust is
		// applied. If containers are carried, it starts unloading them. The landing sound flag is
		// raised only when sound was already enabled.
		if(collision.gameObject.tag == "StartPlatform")
		{
			if(transform.eulerAngles.z <= minStabAngle || transform.eulerAngles.z >= maxStabAngle)
			{
				if(soundEnabled == true)
				{
					SoundEngine.soundManager[4] = true;
				}
				
				soundEnabled = true;
				canControl = false;
				
				// Unloading when player stab
				if(LevelLogic.containersGot > 0)
				{
					StartCoroutine( IContainerUnload() );
				}
			}
		}
		
		// A level landing on an ordinary platform always raises the landing sound and disables
		// control, but unloads nothing.
		if(collision.gameObject.tag == "Platform")
		{
			if(transform.eulerAngles.z <= minStabAngle || transform.eulerAngles.z >= maxStabAngle)
			{
				SoundEngine.soundManager[4] = true;
				canControl = false;
			}
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		if(collision.gameObject.tag == "Platform")
		{
            if (transform.rotation.eulerAngles.x == 90)
            {
            }
		}
	}
	
	/// <summary>
	/// Every physics step of level contact with a Platform requests a side scan in the next Update.
	/// </summary>
	void OnCollisionStay(Collision collision)
	{
		if(collision.gameObject.tag == "Platform")
		{
			if(transform.eulerAngles.z <= minStabAngle || transform.eulerAngles.z >= maxStabAngle)
			{
				raycastIsReleased = true;
			}
		}
	}
	
	/// <summary>
	/// The name test compares against the value stored just above, so only the tag decides the door
	/// branch. The tutorial checks run in order, so a named trigger overrides the generic value 9.
	/// </summary>
	void OnTriggerEnter(Collider collide)
	{
		collidedObject = collide.gameObject.name;
		collidedGameObject = collide.gameObject;
		
		if(collide.tag == "DoorTrigger" && collide.gameObject.name == collidedObject)
		{
			OnDoorTrigger.doorOpen = true;
			OnDoorTrigger.doorClose = false;
			
			OnKeyDoorTrigger.doorOpen = true;
			OnKeyDoorTrigger.doorClose = false;
			OnKeyDoorTrigger.playerEnterTrigger = true;
		}
		
		if(collide.tag == "TutorialTrigger")
		{
			InGameGUI.tutNumber = 9;
		}
		
		if(collide.tag == "TutorialTrigger" && collide.gameObject.name == "TutorialTrigger1")
		{
			InGameGUI.tutNumber = 15;
		}
		
		if(collide.tag == "TutorialTrigger" && collide.gameObject.name == "TutorialTrigger3")
		{
			InGameGUI.tutNumber = 17;
		}
		
		if(collide.tag == "PromoCam")
		{
			promoCamMove = true;
		}
    }
    
    /// <summary>
    /// Leaving a Platform-tagged trigger re-arms discCheckCounter for the next pickup. Leaving a
    /// door trigger closes both door scripts and resets their lights and access flags.
    /// </summary>
    void OnTriggerExit(Collider collide)
    {
		if(collide.tag == "Platform")
		{
			discCheckCounter = 2;
		}
		
    	if(collide.tag == "DoorTrigger")
    	{
			OnDoorTrigger.doorOpen = false;
			OnDoorTrigger.doorClose = true;
			
			OnKeyDoorTrigger.doorOpen = false;
			OnKeyDoorTrigger.doorClose = true;
			OnKeyDoorTrigger.playerEnterTrigger = false;
			OnKeyDoorTrigger.allLightsOff = true;
			OnKeyDoorTrigger.accessDenied = true;
		}
    }
    
    /// <summary>
    /// This runs every physics step while inside a trigger. It refreshes collidedCollider and sets
    /// the enter flags, which only Start clears here.
    /// </summary>
    void OnTriggerStay(Collider collide)
    {
		collidedCollider = collide;
		
		if(collide.tag == "AirTrigger")
		{
			enterAirTrigger = true;
		}
		
		if(collide.tag == "AirRotator_right")
		{
			enterAirRotator_right = true;
		}
		if(collide.tag == "AirRotator_left")
		{
			enterAirRotator_left = true;
		}
		
		if(collide.tag == "MagnetTrigger")
		{
			enterMagnetTrigger = true;
		}
    }

	private bool alreadyUnloads = false;
    
    /// <summary> Container unloading </summary>
	private IEnumerator IContainerUnload()
    {
		if(alreadyUnloads || LevelLogic.containersGot == 0)
		{
			yield break;
		}
		
		alreadyUnloads = true;
		canFly = false;
		
		if(LevelLogic.DEBUG == true)
		{
			Debug.Log("*** " + LevelLogic.containersGot + " Containers unloaded...");
		}
		
		newDiscGET = true;
		LevelLogic.containersCollected += LevelLogic.containersGot;
		   
		SoundEngine.soundManager[1] = true;
		
		hintEngine.SetHint(true,"Data discs collected: " + LevelLogic.containersCollected + "/" + LevelLogic.containersInLevel);
			
		PlayerAI.obj = PlayerAI.OBJ.DROP_CONTAINER;
		Container.Clear();
		
		yield return new WaitForSeconds(waitSec);
		canFly = true;
		alreadyUnloads = false;
    }

	/// <summary>
	/// Touching several colliders at once starts ShipCrash several times. This flag lets only the
	/// first run proceed until the sequence ends.
	/// </summary>
	private bool alreadyDead;
	
    /// <summary> Main function of player`s death </summary>
    private IEnumerator ShipCrash()
    {
		if(alreadyDead == true)
		{
			yield break;
		}
		
		alreadyDead = true;
		
		// Work
		playerCrashed = true;
		
		// The ad counter is increased only when some network is reachable.
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			ADSwitcher.adsShowTimeCounter++;
		}
		
		OnDoorTrigger.doorClose = true;
		OnKeyDoorTrigger.doorClose = true;
		
		// Shields
		shield = SHIELD.NO_SHIELD;
		
		if(LevelLogic.VISUAL_EFFECTS == true)
		{
			playerTrail.gameObject.SetActive(false);
			playerGlow.gameObject.SetActive(false);      
		}
		
		// The explosion is spawned at the ship's position, 1 unit lower on z, using the prefab's
		// own rotation.
		Instantiate(explosionPrefab, new Vector3(transform.position.x, transform.position.y, transform.position.z - 1.0f), explosionPrefab.rotation);
		
		iTweenEvent.GetEvent(tweenCamera, "Camera Shaking").Play();
		engineParticles.gameObject.active = false;
		soundEnabled = false;
		
		if(LevelLogic.DEBUG == true)
		{
			Debug.Log("*** ShipCrash!");
		}
		
		if(engineSoundPlay == true)
		{
			engineSoundPlay = false;
		}
		
		needRespawn = true;
		destroyBullets = true;
		SoundEngine.soundManager[2] = true;
                
        shipCrashedTimes++;

        playerRigidbody.GetComponent<Renderer>().enabled = false;
		indicators.gameObject.active = false;
		canFly = false;
		canControl = false;
		playerRigidbody.isKinematic = true;
		state = STATE.CRASH;
		
		// Unload containers to earth
		if(LevelLogic.containersGot > 0)
        {
			LevelLogic.containersGot = 0;
			containderUnhide = true;
		}

		yield return new WaitForSeconds(waitSec);
		
		// Unhide containers crashed with player
		if(containderUnhide == true)
        {
			Container.Show();
			containderUnhide = false;
		}

		yield return new WaitForEndOfFrame ();

		// From here, physics runs again but canFly is still false, so gravity can act while no
		// thrust is possible.
		state = STATE.PLAY;
		engineSoundPlay = true;
		
		// If thrust is still held, the engine sound is raised after one more wait, so a held key
		// restarts the sound about waitSec later.
		if(Input.GetKey("w") || InGameGUI.bool_engine == true)
		{
			yield return new WaitForSeconds (waitSec);
			
			if (engineSoundPlay == true && soundEnabled == true)
			{
				SoundEngine.soundManager[3] = true;
				engineSoundPlay = false;
			}
		}
		
		if(LevelLogic.VISUAL_EFFECTS == true)
		{
			// Engine trail and blue Glow
			playerTrail.gameObject.SetActive(true);
	    }
		
		// The indicators and glow toggle together with the renderer, and the loop stops on a
		// visible toggle, so all of them end up shown.
		while (blinkCount < numberOfTimesToBlink)
        {
            playerRigidbody.GetComponent<Renderer>().enabled = !playerRigidbody.GetComponent<Renderer>().enabled;
			indicators.gameObject.active = !indicators.gameObject.active;
			
			if(LevelLogic.VISUAL_EFFECTS == true)
			{
				playerGlow.gameObject.active = !playerGlow.gameObject.active;       
			}
			
			if(playerRigidbody.GetComponent<Renderer>().enabled == true)
            {
                blinkCount += 1;
            }
            
            yield return new WaitForSeconds(blinkRate);
        }
		
        blinkCount = 0;
        soundEnabled = true;

		// Work
		if(InGameShop.GOLDEN_SHIELD == true)
		{
			shield = SHIELD.GOLDEN_SHIELD;
		}

        // The golden shield is restored, the joystick is flagged for reset, and flight returns.
        // alreadyDead is cleared last, so a crash during the blink is ignored.
        EasyJoystick.resetJoy = true;
	    canFly = true;
		alreadyDead = false;
    }
    
    /// <summary>
    /// The probe starts 0.4 units below the ship and reaches 2.5 units down. Over a platform the
    /// flag is true only while z is between 1 and 359, which turns the stabilize sprite green with
    /// alpha 0.5. A hit on any other tag, apart from DeathBlock, keeps the previous value.
    /// </summary>
    private void RaycastedPlatform()
    {
		if(LevelLogic.difficulty != LevelLogic.DIFFICULTY.HARD)
		{
			if(Physics.Raycast(transform.position + Vector3.down * .4f, Vector3.down, out downRaycast, 2.5f))
			{
				if(downRaycast.transform.tag == "StartPlatform" || downRaycast.transform.tag == "Platform" || downRaycast.transform.tag == "TailTrigger")
				{
					playerAbovePlatform = false;
					if(transform.eulerAngles.z >= 1f)
					{
						if(transform.eulerAngles.z <= 359f)
						{
							playerAbovePlatform = true;
						}
					}
				}
				else if(downRaycast.transform.tag == "DeathBlock")
				{
					playerAbovePlatform = false;
				}
			}
			else
			{
				playerAbovePlatform = false;
			}
		}
		
		if(playerAbovePlatform == true)
		{
			// The sprite is written only when its name differs, so it is not reassigned every
			// frame.
			if(stabSprite.GetComponent<UISprite>().spriteName != "sStabGreen")
			{
				stabSprite.GetComponent<UISprite>().color = new Color(1f,1f,1f,.5f);
				stabSprite.GetComponent<UISprite>().spriteName = "sStabGreen";
			}
			
		}
		else
		{
			if(stabSprite.GetComponent<UISprite>().spriteName != "sStab")
			{
				stabSprite.GetComponent<UISprite>().color = new Color(1f,1f,1f,.314f);
				stabSprite.GetComponent<UISprite>().spriteName = "sStab";
			}
		}
    }
        
    /// <summary>
    /// Two rays start 1/7 unit apart along world x. The ray stored in rightRaycast points along
    /// -transform.right, and the one in leftRaycast along transform.right. Keys set LevelLogic
    /// flags but stay active, while shields and coins are deactivated so they cannot be picked up
    /// again.
    /// </summary>
    private void RaycastedObjects()
    {
		if (Physics.Raycast(transform.position - Vector3.right/7, -transform.right, out rightRaycast, rayDistance))
		{
			switch(rightRaycast.transform.tag)
			{
				case "BlueKey":
					LevelLogic.gotBlueKey = true;
					SoundEngine.soundManager[5] = true;
					hintEngine.SetHint(true,"Blue key GET");
					PlayerAI.obj = PlayerAI.OBJ.GOT_BLUE_OBJ;
					break;
					
				case "GreenKey":
					LevelLogic.gotGreenKey = true;
					SoundEngine.soundManager[5] = true;
					hintEngine.SetHint(true,"Green key GET");
					PlayerAI.obj = PlayerAI.OBJ.GOT_GREEN_OBJ;
					break;
					
				case "SilverKey":
					LevelLogic.gotSilverKey = true;
					SoundEngine.soundManager[5] = true;
					hintEngine.SetHint(true,"Silver key GET");
					PlayerAI.obj = PlayerAI.OBJ.GOT_WHITE_OBJECT;
					break;
					
				case "RedKey":
					LevelLogic.gotRedKey = true;
					SoundEngine.soundManager[5] = true;
					hintEngine.SetHint(true,"Red key GET");
					PlayerAI.obj = PlayerAI.OBJ.GOT_RED_OBJ;
					break;
					
				case "RedShield":
					shield = SHIELD.RED_SHIELD;
					hintEngine.SetHint(true,"Red Shield ACTIVE");
					PlayerAI.obj = PlayerAI.OBJ.GOT_RED_OBJ;
					rightRaycast.transform.gameObject.SetActive(false);
					SoundEngine.soundManager[6] = true;
					redShieldCollected = true;
					break;
				
				case "GreenShield":
					shield = SHIELD.GREEN_SHIELD;
					hintEngine.SetHint(true,"Green Shield ACTIVE");
					PlayerAI.obj = PlayerAI.OBJ.GOT_GREEN_OBJ;
					rightRaycast.transform.gameObject.SetActive(false);
					SoundEngine.soundManager[6] = true;
					greenShieldCollected = true;
					break;
					
				case "BlueShield":
					shield = SHIELD.BLUE_SHIELD;
					hintEngine.SetHint(true,"Blue Shield ACTIVE");
					PlayerAI.obj = PlayerAI.OBJ.GOT_BLUE_OBJ;
					rightRaycast.transform.gameObject.SetActive(false);
					SoundEngine.soundManager[6] = true;
					blueShieldCollected = true;
					break;
				
				case "Coin":
					hintEngine.SetHint(true,"5000 points GET");
					PlayerAI.obj = PlayerAI.OBJ.GOT_YELLOW_OBJ;
					rightRaycast.transform.gameObject.SetActive(false);
					InGameGUI.superBonus += 5000;
					SoundEngine.soundManager[5] = true;
					break;
					
				// A golden ship may hold 2 containers and other ships 1. On this side a pickup
				// returns at once, so the second ray is not cast in this call.
				case "Container":
					if(InGameShop.GOLDEN_SHIP == true && LevelLogic.containersGot < 2)
					{
						StartCoroutine (WFSandHideContainer());
						hideRightContainer = true;
						return;
					}
					else if(LevelLogic.containersGot < 1)
					{
						StartCoroutine (WFSandHideContainer());
						hideRightContainer = true;
						return;
					}
					break;
			}
			
			// check if task was done
			if(rightRaycast.transform.tag != "Container" && discCheckCounter != 0)
			{
				discCheckCounter--;
			}
			
			if(LevelLogic.DEBUG == true)
			{
				Debug.Log("*** See on right side: " + rightRaycast.transform.tag);
			}
		}

		if (Physics.Raycast(transform.position + Vector3.right/7, transform.right, out leftRaycast, rayDistance))
		{
			switch(leftRaycast.transform.tag)
			{
				case "BlueKey":
					LevelLogic.gotBlueKey = true;
					SoundEngine.soundManager[5] = true;
					hintEngine.SetHint(true,"Blue key GET");
					PlayerAI.obj = PlayerAI.OBJ.GOT_BLUE_OBJ;
					break;
					
				case "GreenKey":
					LevelLogic.gotGreenKey = true;
					SoundEngine.soundManager[5] = true;
					hintEngine.SetHint(true,"Green key GET");
					PlayerAI.obj = PlayerAI.OBJ.GOT_GREEN_OBJ;
					break;
					
				case "SilverKey":
					LevelLogic.gotSilverKey = true;
					SoundEngine.soundManager[5] = true;
					hintEngine.SetHint(true,"Silver key GET");
					PlayerAI.obj = PlayerAI.OBJ.GOT_WHITE_OBJECT;
					break;
					
				case "RedKey":
					LevelLogic.gotRedKey = true;
					SoundEngine.soundManager[5] = true;
					hintEngine.SetHint(true,"Red key GET");
					PlayerAI.obj = PlayerAI.OBJ.GOT_RED_OBJ;
					break;
					
				case "RedShield":
					shield = SHIELD.RED_SHIELD;
					hintEngine.SetHint(true,"Red Shield ACTIVE");
					PlayerAI.obj = PlayerAI.OBJ.GOT_RED_OBJ;
					leftRaycast.transform.gameObject.SetActive(false);
					SoundEngine.soundManager[6] = true;
					redShieldCollected = true;
					break;
				
				case "GreenShield":
                    shield = SHIELD.GREEN_SHIELD;
					hintEngine.SetHint(true,"Green Shield ACTIVE");
					PlayerAI.obj = PlayerAI.OBJ.GOT_GREEN_OBJ;
					leftRaycast.transform.gameObject.SetActive(false);
					SoundEngine.soundManager[6] = true;
					greenShieldCollected = true;
					break;
					
				case "BlueShield":
					shield = SHIELD.BLUE_SHIELD;
					hintEngine.SetHint(true,"Blue Shield ACTIVE");
					PlayerAI.obj = PlayerAI.OBJ.GOT_BLUE_OBJ;
					leftRaycast.transform.gameObject.SetActive(false);
					SoundEngine.soundManager[6] = true;
					blueShieldCollected = true;
					break;
				
				case "Coin":
					hintEngine.SetHint(true,"5000 points GET");
					PlayerAI.obj = PlayerAI.OBJ.GOT_YELLOW_OBJ;
					leftRaycast.transform.gameObject.SetActive(false);
					InGameGUI.superBonus += 5000;
					SoundEngine.soundManager[5] = true;
					break;
					
				// Unlike the first ray, this side does not return after starting a pickup.
				case "Container":
					if(InGameShop.GOLDEN_SHIP == true && LevelLogic.containersGot < 2)
					{
						StartCoroutine (WFSandHideContainer());
						hideLeftContainer = true;
					}
					else if(LevelLogic.containersGot < 1)
					{
						StartCoroutine (WFSandHideContainer());
						hideLeftContainer = true;
					}
					break;
			}
			
			// check if task was done
			if(leftRaycast.transform.tag != "Container" && discCheckCounter != 0)
			{
				discCheckCounter--;
			}
			
			if(LevelLogic.DEBUG == true)
			{
				Debug.Log("*** See on left side: " + leftRaycast.transform.tag);
			}
		}
    }
    
    private bool gettingDisc;
    
    /// <summary>
    /// The ship is stopped and flight disabled for waitSec before the container is hidden. The
    /// counter is then decreased and the sides rescanned once. Flight returns only when the counter
    /// reaches 0. For example, at 1 it drops to 0 and flight comes back after the rescan.
    /// </summary>
    private IEnumerator WFSandHideContainer()
    {
		if(gettingDisc == true)
		{
			yield break;
		}
		
		gettingDisc = true;
		playerRigidbody.Sleep();
		canFly = false;
		PlayerAI.obj = PlayerAI.OBJ.GOT_CONTAINER;
		yield return new WaitForSeconds(waitSec);
		Container.Hide();
		SoundEngine.soundManager[0] = true;
		hintEngine.SetHint(true, "Data disc GET");
		gettingDisc = false;

		// check if task was done
		if(discCheckCounter > 0)
		{
			discCheckCounter--;
			RaycastedObjects();
		}
		
		if(discCheckCounter == 0)
		{
			canFly = true;
		}
	}
	    
    /// <summary> Perform a respawn of player </summary>
    private void Respawn()
    {
        transform.position = startPosition.transform.position;
        transform.rotation = startPosition.transform.rotation;
        needRespawn = false;
    }
    
    /// <summary>
    /// These record which shield was last applied, so PlayerShields does its work only when shield
    /// changes. After that work, exactly one of them is true.
    /// </summary>
    private bool redShieldActive;
    private bool greenShieldActive;
    private bool blueShieldActive;
    private bool goldenShieldActive;
    private bool noShield;
    
    /// <summary>
    /// This is called every LateUpdate. On a change to a colored shield, it shows that shield's HUD
    /// button, glow and child object, and makes that color's lasers triggers so they no longer
    /// collide. The other colors' lasers are made solid again. These cases read Length, so the
    /// laser arrays must not be null.
    /// </summary>
    public void PlayerShields()
    {
		switch(shield)
		{
			case SHIELD.RED_SHIELD:
                if (redShieldActive != true)
                {
                    redShieldActive = true;
                    greenShieldActive = false;
                    blueShieldActive = false;
					goldenShieldActive = false;
                    noShield = false;
                    
                    ShieldGUI("R");
					
                    InGameGUI.redShield_alpha.alpha = shieldMaxAlpha;
                    InGameGUI.greenShield_alpha.alpha = shieldMinAlpha;
                    InGameGUI.blueShield_alpha.alpha = shieldMinAlpha;
                    
                    InGameGUI.redGlow_alpha.alpha = shieldGlowMaxAlpha;
                    InGameGUI.greenGlow_alpha.alpha = shieldGlowNoAlpha;
                    InGameGUI.blueGlow_alpha.alpha = shieldGlowNoAlpha;
                    
                    redShield.gameObject.active = true;
					greenShield.gameObject.active = false;
					blueShield.gameObject.active = false;

                    if (LevelLogic.redLasers.Length > 0)
					{
						foreach( GameObject go in LevelLogic.redLasers )
						{
							go.GetComponent<Collider>().isTrigger = true;
						}
                    }
                    else
                    {
						Debug.Log("*** ERR: No Red lasers in scene!");
                    }

					foreach(GameObject go in LevelLogic.greenLasers)
					{
						go.GetComponent<Collider>().isTrigger = false;
					}

					foreach(GameObject go in LevelLogic.blueLasers)
					{
						go.GetComponent<Collider>().isTrigger = false;
					}
				}
				break;
					
			case SHIELD.GREEN_SHIELD:
                if (greenShieldActive != true)
                {
                    redShieldActive = false;
                    greenShieldActive = true;
                    blueShieldActive = false;
					goldenShieldActive = false;
                    noShield = false;
					
					ShieldGUI("G");
					
					InGameGUI.greenShield_alpha.alpha = shieldMaxAlpha;
					InGameGUI.redShield_alpha.alpha = shieldMinAlpha;
					InGameGUI.blueShield_alpha.alpha = shieldMinAlpha;
					
					InGameGUI.greenGlow_alpha.alpha = shieldGlowMaxAlpha;
					InGameGUI.redGlow_alpha.alpha = shieldGlowNoAlpha;
					InGameGUI.blueGlow_alpha.alpha = shieldGlowNoAlpha;

                    greenShield.gameObject.active = true;
                    redShield.gameObject.active = false;
                    blueShield.gameObject.active = false;
					
					if(LevelLogic.greenLasers.Length > 0)
					{
						foreach( GameObject go in LevelLogic.greenLasers )
						{
							go.GetComponent<Collider>().isTrigger = true;
						}
					}
                    else
                    {
						Debug.Log("*** ERR: No Green lasers in scene!");
                    }
					
					foreach(GameObject go in LevelLogic.redLasers)
					{
						go.GetComponent<Collider>().isTrigger = false;
					}
					
					foreach(GameObject go in LevelLogic.blueLasers)
					{
						go.GetComponent<Collider>().isTrigger = false;
					}
				}
				break;
					
			case SHIELD.BLUE_SHIELD:
                if (blueShieldActive != true)
                {
                    redShieldActive = false;
                    greenShieldActive = false;
                    blueShieldActive = true;
					goldenShieldActive = false;
                    noShield = false;
                    
					ShieldGUI("B");
                    
					InGameGUI.blueShield_alpha.alpha = shieldMaxAlpha;
					InGameGUI.redShield_alpha.alpha = shieldMinAlpha;
					InGameGUI.greenShield_alpha.alpha = shieldMinAlpha;
					
					InGameGUI.blueGlow_alpha.alpha = shieldGlowMaxAlpha;
					InGameGUI.greenGlow_alpha.alpha = shieldGlowNoAlpha;
					InGameGUI.redGlow_alpha.alpha = shieldGlowNoAlpha;

                    blueShield.gameObject.active = true;
                    redShield.gameObject.active = false;
                    greenShield.gameObject.active = false;

                    if(LevelLogic.blueLasers.Length > 0)
					{
						foreach( GameObject go in LevelLogic.blueLasers )
						{
							go.GetComponent<Collider>().isTrigger = true;
						}
                    }
                    else
                    {
						Debug.Log("*** ERR: No Blue lasers in scene!");
                    }

					foreach(GameObject go in LevelLogic.redLasers)
					{
						go.GetComponent<Collider>().isTrigger = false;
					}

					foreach(GameObject go in LevelLogic.greenLasers)
					{
						go.GetComponent<Collider>().isTrigger = false;
					}
				}
				break;
						
			// The golden shield makes every laser a trigger and shows the red and golden child
			// objects, but leaves the HUD alone. If the level has no lasers, only the flags
			// change.
			case SHIELD.GOLDEN_SHIELD:
				if(goldenShieldActive != true)
				{
					redShieldActive = false;
                    greenShieldActive = false;
                    blueShieldActive = false;
					goldenShieldActive = true;
					noShield = false;
					
					if(LevelLogic.redLasers.Length > 0 || LevelLogic.greenLasers.Length > 0 || LevelLogic.blueLasers.Length > 0)
					{
						redShield.gameObject.SetActive(true);
						goldenShield.gameObject.SetActive(true);


						if(LevelLogic.redLasers.Length > 0)
						{
							foreach( GameObject go in LevelLogic.redLasers )
							{
								go.GetComponent<Collider>().isTrigger = true;
							}
						}

						if(LevelLogic.greenLasers.Length > 0)
						{
							foreach(GameObject go in LevelLogic.greenLasers)
							{
								go.GetComponent<Collider>().isTrigger = true;
							}
						}

						if(LevelLogic.blueLasers.Length > 0)
						{
							foreach(GameObject go in LevelLogic.blueLasers)
							{
								go.GetComponent<Collider>().isTrigger = true;
							}
						}
					}
				}
				break;
					
			// This hides every shield object, makes all lasers solid and dims all HUD shield
			// buttons and glows. Null arrays are skipped here.
			case SHIELD.NO_SHIELD:
                if (noShield != true)
                {
                    redShieldActive = false;
                    greenShieldActive = false;
                    blueShieldActive = false;
					goldenShieldActive = false;
                    noShield = true;

                    redShield.gameObject.active = false;
                    greenShield.gameObject.active = false;
                    blueShield.gameObject.active = false;
					goldenShield.gameObject.active = false;

                    if (LevelLogic.redLasers != null)
					{
						foreach(GameObject go in LevelLogic.redLasers)
						{
							go.GetComponent<Collider>().isTrigger = false;
						}
					}

					if(LevelLogic.greenLasers != null)
					{
						foreach(GameObject go in LevelLogic.greenLasers)
						{
							go.GetComponent<Collider>().isTrigger = false;
						}
					}

					if(LevelLogic.blueLasers != null)
					{
						foreach(GameObject go in LevelLogic.blueLasers)
						{
							go.GetComponent<Collider>().isTrigger = false;
						}
					}

                    // GUI
					InGameGUI.redShield_alpha.alpha = shieldMinAlpha;
					InGameGUI.greenShield_alpha.alpha = shieldMinAlpha;
					InGameGUI.blueShield_alpha.alpha = shieldMinAlpha;
					
					InGameGUI.blueGlow_alpha.alpha = shieldGlowNoAlpha;
					InGameGUI.greenGlow_alpha.alpha = shieldGlowNoAlpha;
					InGameGUI.redGlow_alpha.alpha = shieldGlowNoAlpha;
				}
				break;
		}
    }
    
    /// <summary>
    /// This only ever shows a button: "R", "G" or "B" reveals the matching HUD shield button, and
    /// any other letter does nothing.
    /// </summary>
    private void ShieldGUI(string activateRGBshield)
    {
		switch(activateRGBshield)
		{
			case "R":
				InGameGUI.btn_redShield.gameObject.active = true;
				break;
					
			case "G":
				InGameGUI.btn_greenShield.gameObject.active = true;
				break;
					
			case "B":
				InGameGUI.btn_blueShield.gameObject.active = true;
				break;
		}
    }
    
    /// <summary>
    /// A missing StartPosition is only logged.
    /// </summary>
    private void NullCheck()
    {
		if(startPosition == null)
		{
			Debug.Log("*** ERR: Start position not selected!");
		}
    }
}
