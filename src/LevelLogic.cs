/*
 * Runs one level's state. Awake records the screen ratio and resets the static collection counters
 * and key flags, because statics outlive a scene. Start finds containers, lasers, keys and shields
 * by tag, applies the golden key and golden shield swaps, shows the level hint, applies difficulty
 * and reports the level start. Update runs the level timer, schedules the move to the next level
 * once every container is collected, hides collected keys and opens the pause menu. Player,
 * Container, CannonPress and Magnetto read or write many of these statics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(HintEngine))]
public class LevelLogic : MonoBehaviour
{
    public enum DIFFICULTY { EASY, NORMAL, HARD };

    public const float DEF_SCR_PROPORTION = 1.67f;
    /// <summary>
    /// Width divided by height, rounded to two decimals. For example, 1920×1080 gives 1.7777…, then
    /// 177.78 rounded to 178, then 1.78.
    /// </summary>
    public static float CUR_SCR_PROPORTION = 0;

    /// <summary>
    /// Copied from the inspector's debugPrint in Awake. Other scripts check it before logging.
    /// </summary>
    public static bool DEBUG;
    public static bool DEBUG_WINDOW = false;
    public bool debugPrint = false;
    public static bool GAME_STARTED = false;
    public static DIFFICULTY difficulty;
    private static string difficultyEasy_string;
    private static string difficultyNormal_string;
    private static string difficultyHard_string;

    public static float distanceModifier = 0;
    public float cameraDistance;

    /// <summary>
    /// containersGot is increased by Container.Hide. containersCollected is compared against
    /// containersInLevel in Update to finish the level.
    /// </summary>
    public static int containersGot = 0;
    public static int containersCollected = 0;
    public static int containersInLevel = 0;

    private GameObject[] containersInLvlArray;

    private GameObject redKey;
    private GameObject blueKey;
    private GameObject greenKey;
    private GameObject silverKey;

    public static bool gotRedKey = false;
    public static bool gotBlueKey = false;
    public static bool gotGreenKey = false;
    public static bool gotSilverKey = false;

    private bool redKeyCollected = false;
    private bool blueKeyCollected = false;
    private bool greenKeyCollected = false;
    private bool yellowKeyCollected = false;

    public static GameObject[] redLasers;
    public static GameObject[] greenLasers;
    public static GameObject[] blueLasers;

    private HintEngine hintEngine;

    public static float timeSinceStart;
    public static bool stopTime = false;

    /// <summary>
    /// One entry per Achievements.TOTAL_ACHIEVES, all false at first.
    /// </summary>
    public static List<bool> unlockedAchieves = new List<bool>(new bool[Achievements.TOTAL_ACHIEVES]);

    public bool hideSensors;
    public bool hideBetaSig;

    public static bool VISUAL_EFFECTS = true;
    private static bool isDisplaySleepTweeked;
    private float scrWidth;
    private float scrHeight;
    private GameObject mapBackground;

    void Awake()
    {
        scrHeight = Screen.height;
        scrWidth = Screen.width;
        CUR_SCR_PROPORTION = scrWidth / scrHeight;
        CUR_SCR_PROPORTION = Mathf.Round(CUR_SCR_PROPORTION * 100f) / 100f;

        PlayerPrefs.GetString("difficulty_easy");
        PlayerPrefs.GetString("difficulty_normal");
        PlayerPrefs.GetString("difficulty_hard");

        // These statics would otherwise keep values from the previous level.
        containersGot = 0;
        containersCollected = 0;
        gotRedKey = false;
        gotBlueKey = false;
        gotGreenKey = false;
        gotSilverKey = false;

        redKeyCollected = false;
        blueKeyCollected = false;
        greenKeyCollected = false;
        yellowKeyCollected = false;

        // Set in Awake, so other scripts' Start methods see the debug flag already set.
        DEBUG = debugPrint;
    }

    void Start()
    {
        GAME_STARTED = true;
        timeSinceStart = 0;
        stopTime = false;
        // A missing player rigidbody is only logged here. Difficulty, called later in Start,
        // writes to that rigidbody.
        if (Player.playerRigidbody == null && DEBUG)
        {
            Debug.Log("*** Player NULL!");
        }

        containersInLvlArray = GameObject.FindGameObjectsWithTag("Container");
        // The count comes from tags at Start. A level with zero containers meets Update's 0 >= 0
        // check on the first frame.
        containersInLevel = containersInLvlArray.Length;

        distanceModifier = cameraDistance;
        redLasers = GameObject.FindGameObjectsWithTag("RedLaser");
        greenLasers = GameObject.FindGameObjectsWithTag("GreenLaser");
        blueLasers = GameObject.FindGameObjectsWithTag("BlueLaser");

        // FindGameObjectWithTag yields null when a tag is absent. OnGoldenKey skips null keys.
        redKey = GameObject.FindGameObjectWithTag("RedKey");
        greenKey = GameObject.FindGameObjectWithTag("GreenKey");
        blueKey = GameObject.FindGameObjectWithTag("BlueKey");
        silverKey = GameObject.FindGameObjectWithTag("SilverKey");

        redShieldObj = GameObject.FindGameObjectWithTag("RedShield");
        greenShieldObj = GameObject.FindGameObjectWithTag("GreenShield");
        blueShieldObj = GameObject.FindGameObjectWithTag("BlueShield");

        // Both swaps retag the found objects as Coin, so they stop counting as keys or shields for
        // tag-based checks.
        OnGoldenKey();
        OnGoldenShield();

        hintEngine = GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI").GetComponent<HintEngine>();
        hintEngine.SetHint(true, "Level " + Application.loadedLevel + " ...");

        InGameGUI.HIDE_SENSORS = hideSensors;
        InGameGUI.HIDE_BETA = hideBetaSig;

        // Difficulty runs only for scenes below 22, the same limit used for the Escape menu.
        if (Application.loadedLevel < 22)
        {
            Difficulty();
        }
        if (DEBUG)
        {
            Debug.Log("*** Level: " + Application.loadedLevel);
            Debug.Log("*** Difficulty: " + difficulty);
            Debug.Log("*** Running on: " + Application.platform);
            Debug.Log("*** Language: " + Application.systemLanguage);
            Debug.Log("*** Screen Prop: " + CUR_SCR_PROPORTION);
        }
        
        // Reports the start only when the scene differs from Preload.CUR_LEVEL, so reloading the
        // same level does not report it again.
        if (Application.loadedLevel != Preload.CUR_LEVEL)
        {
            NParseEvent.OnLevel("Start");
            Preload.CUR_LEVEL = Application.loadedLevel;
        }





    }

    void Update()
    {
        if (!stopTime)
        {
            timeSinceStart += 1f * Time.deltaTime;
        }

        // This stays true every frame, so a new WFS starts each frame until the first one reaches
        // Destroy(this) and removes this component.
        if (containersCollected >= containersInLevel)
        {
            StartCoroutine(WFS());
        }
        Keys();

        // Escape pauses only in PLAY state and only in scenes below 22. The menu scene is loaded
        // on top of the current one.
        if (Input.GetKeyDown(KeyCode.Escape) && Application.loadedLevel < 22 && Player.state == Player.STATE.PLAY)
        {
            Player.state = Player.STATE.PAUSE;
            Application.LoadLevelAdditive("_Menu");
            MainMenu.IN_MENU = true;
        }
    }

    private void Keys()
    {
        // Each key is hidden once, and its collected flag stops the repeat. The silver key uses
        // yellowKeyCollected as its flag.
        if (gotRedKey & !redKeyCollected)
        {
            redKey.gameObject.active = false;
            redKeyCollected = true;
        }
        if (gotGreenKey & !greenKeyCollected)
        {
            greenKey.gameObject.active = false;
            greenKeyCollected = true;
        }
        if (gotBlueKey & !blueKeyCollected)
        {
            blueKey.gameObject.active = false;
            blueKeyCollected = true;
        }
        if (gotSilverKey & !yellowKeyCollected)
        {
            silverKey.active = false;
            yellowKeyCollected = true;
        }
    }

    /// <summary>
    /// Runs in two steps. First it maps the stored difficulty string to the enum; an unmatched
    /// string leaves the previous static value, which is EASY if nothing has set it. Then it writes
    /// ship speed, rigidbody drag and gravity, and the static speeds of AirPropeller and Magnetto.
    /// </summary>
    public static void Difficulty()
    {
        switch (PlayerPrefs.GetString("difficulty_level"))
        {
            case "[FFFF00]EASY":
                difficulty = LevelLogic.DIFFICULTY.EASY;
                break;
            //------------------
            case "[00FF00]NORMAL":
                difficulty = LevelLogic.DIFFICULTY.NORMAL;
                break;
            //------------------
            case "[FF0000]HARD":
                difficulty = LevelLogic.DIFFICULTY.HARD;
                break;
            //------------------
        }

        switch (difficulty)
        {
            //EASY
            case DIFFICULTY.EASY:
                Player.shipSpeed = -0.12f;
                Player.playerRigidbody.drag = 1f;
                Player.playerRigidbody.useGravity = false;
                AirPropeller.airSpeed = 0.04f;
                Magnetto.magnetSpeed = 0.04f;
                break;
            //
            //NORMAL
            case DIFFICULTY.NORMAL:
                Player.shipSpeed = -0.12f;
                Player.playerRigidbody.drag = 0.5f;
                Player.playerRigidbody.useGravity = true;
                AirPropeller.airSpeed = 0.08f;
                Magnetto.magnetSpeed = 0.06f;
                break;
            //
            //HARD
            case DIFFICULTY.HARD:
                Player.shipSpeed = -0.06f;
                Player.playerRigidbody.drag = 0.25f;
                // Only HARD sets mass. EASY and NORMAL keep whatever mass the rigidbody already
                // has.
                Player.playerRigidbody.mass = 0.0125f;
                Player.playerRigidbody.useGravity = true;
                AirPropeller.airSpeed = 0.1f;
                Magnetto.magnetSpeed = 0.08f;
                break;
        }



    }

    /// <summary>
    /// After half a second, flags InGameGUI to move on. It seeds the next scene's
    /// total_points_in_lvl_ entry with 10 when the stored value is 0, which includes a missing key
    /// because GetFloat returns 0 by default. Then it removes this component.
    /// </summary>
    IEnumerator WFS()
    {
        yield return new WaitForSeconds(0.5f);
        
        InGameGUI.gotoNextLevel = true;
        if (PlayerPrefs.GetFloat("total_points_in_lvl_" + (Application.loadedLevel + 1)) == 0)
        {
            PlayerPrefs.SetFloat("total_points_in_lvl_" + (Application.loadedLevel + 1), 10f);
            PlayerPrefs.Save();
        }
        if (DEBUG)
        {
            Debug.Log("*** Going to the next level...");
        }

        Destroy(this);
    }

    //--------Контрольная точка Изменения щита----------

     
    private List<GameObject> allShieldInLevel = new List<GameObject>();
    /// <summary>
    /// Filled by tag in Start before OnGoldenShield reads them.
    /// </summary>
    public static GameObject redShieldObj;
    public static GameObject greenShieldObj;
    public static GameObject blueShieldObj;
    



    /// <summary>
    /// With the golden shield active, each shield found in the scene is made to look like a coin.
    /// That means the coin texture, the Coin tag, yellow particles, and a glow with the mCoin
    /// material scaled to 3.3 and moved. Start calls it once. Each call appends to the list again,
    /// so a second call would reprocess the same objects.
    /// </summary>
    public void OnGoldenShield()
    {
        if (Player.shield == Player.SHIELD.GOLDEN_SHIELD)
        {
            if (redShieldObj != null)
            {
                allShieldInLevel.Add(redShieldObj);
            }
            if (greenShieldObj != null)
            {
                allShieldInLevel.Add(greenShieldObj);
            }
            if (blueShieldObj != null)
            {
                allShieldInLevel.Add(blueShieldObj);
            }
            if (allShieldInLevel.Count > 0)
            {
                for (int i = 0; i < allShieldInLevel.Count; i++)
                {
                    allShieldInLevel[i].GetComponent<Renderer>().material.mainTexture = Resources.Load("Materials/Coin", typeof(Texture2D)) as Texture2D;
                    allShieldInLevel[i].tag = "Coin";
                    ParticleSystem particles = allShieldInLevel[i].GetComponentInChildren<ParticleSystem>();
                    // Takes the first ParticleSystem in the shield or its children.
                    particles.startColor = Color.yellow;

                    GameObject goldenShieldGlow_obj = allShieldInLevel[i].transform.FindChild("Glow").gameObject;
                    goldenShieldGlow_obj.GetComponent<Renderer>().material = Resources.Load("Materials/mCoin", typeof(Material)) as Material;
                    goldenShieldGlow_obj.transform.localScale = new Vector3(3.3f, 3.3f, 3.3f);
                    goldenShieldGlow_obj.transform.localPosition = new Vector3(0.22f, -0.1f, -0.65f);
                }
            }
        }
    }


    //------------GOLDEN KEY-----------------
    //------------GOLDEN KEY-----------------
    //------------GOLDEN KEY-----------------
    //------------GOLDEN KEY-----------------
    //------------GOLDEN KEY-----------------
    //------------GOLDEN KEY-----------------
    //------------GOLDEN KEY-----------------
    //------------GOLDEN KEY-----------------

    private List<GameObject> allKeysInLevel = new List<GameObject>();

    /// <summary>
    /// Same swap as OnGoldenShield, driven by InGameShop.GOLDEN_KEY. It also covers the silver key
    /// and scales each key to about 3.33. The glow offset here has x and z mirrored compared with
    /// the shield version.
    /// </summary>
    public void OnGoldenKey()
    {
        if (InGameShop.GOLDEN_KEY)
        {
            if (redKey != null)
            {
                allKeysInLevel.Add(redKey);
            }
            if (greenKey != null)
            {
                allKeysInLevel.Add(greenKey);
            }
            if (blueKey != null)
            {
                allKeysInLevel.Add(blueKey);
            }
            if (silverKey != null)
            {
                allKeysInLevel.Add(silverKey);
            }
            if (allKeysInLevel.Count > 0)
            {
                for (int i = 0; i < allKeysInLevel.Count; i++)
                {
                    allKeysInLevel[i].transform.localScale = new Vector3(3.333333f, 3.333333f, 3.333333f);
                    allKeysInLevel[i].GetComponent<Renderer>().material.mainTexture = Resources.Load("Materials/Coin", typeof(Texture2D)) as Texture2D;
                    allKeysInLevel[i].tag = "Coin";
                    ParticleSystem particles = allKeysInLevel[i].GetComponentInChildren<ParticleSystem>();
                    particles.startColor = Color.yellow;

                    GameObject goldenKeyGlow_obj = allKeysInLevel[i].transform.FindChild("Glow").gameObject;
                    goldenKeyGlow_obj.GetComponent<Renderer>().material = Resources.Load("Materials/mCoin", typeof(Material)) as Material;
                    goldenKeyGlow_obj.transform.localScale = new Vector3(3.3f, 3.3f, 3.3f);
                    goldenKeyGlow_obj.transform.localPosition = new Vector3(-0.22f, -0.1f, 0.65f);
                }
            }
        }
    }
}
