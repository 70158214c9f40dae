/*
 * Drives the main and pause menu: handlers for start, resume, shop, options, rating, quitting,
 * leaderboards and achievements, plus settings kept in PlayerPrefs. Start reads the saved slider
 * values, swaps Start for Resume and hides the scene camera when opened over a level, then starts
 * two endless polling coroutines. LateUpdate applies volumes and the frame rate cap each frame,
 * and writes slider changes back to PlayerPrefs until saves are deleted. Static flags such as
 * OPEN_INGAME_SHOP, SHOW_DEV_PANEL and canPressAchieve let other code request actions or block
 * repeated presses.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {

    //PLAYERPREFS SLIDERS
    string powerSave_string;

    Transform btn_Start;
    Transform btn_Resume;
    Transform btn_Shop;
    Transform btn_Options;
    Transform btn_Quit;

    public GameObject[] destroyPool;

    public UISlider musicSlider;
    public UISlider soundSlider;
    float _musicSliderPP, _soundSliderPP;

    public AudioListener menuAudioListener;
    public GameObject[] tweens;
    public GameObject[] achieveTweens;

    /// <summary>
    /// MenuResume sets this false, and nothing in this class sets it back.
    /// </summary>
    public static bool IN_MENU = true;
    /// <summary>
    /// DeleteSaves sets this and nothing clears it, so after a wipe LateUpdate stops writing frame
    /// rate and slider keys.
    /// </summary>
    bool savesGonaDelete;

    public GameObject btn_devPanel;
    public GameObject developerPanel;
    bool isShowed;

    //NGUI
    float _soundVolume, _musicVolume;
    public GameObject achieveDeliter;
    public GameObject[] achieveCameras;
    public GameObject tooltipObj;
    
    public AudioSource menuAudioSource;

    Camera mainCamera;

    public static bool ALREADY_RATED;
    public Transform rateWindow;

    public static bool canPressAchieve = true;

    public static bool OPEN_INGAME_SHOP;

    void Start()
    {
        _musicSliderPP = PlayerPrefs.GetFloat("music_volume");
        _soundSliderPP = PlayerPrefs.GetFloat("sound_volume");

        musicSlider.sliderValue = _musicSliderPP;
        soundSlider.sliderValue = _soundSliderPP;

        btn_Start = transform.Find("btn_start");
        btn_Resume = transform.Find("btn_resume");
        btn_Shop = transform.Find("btn_shop");
        btn_Options = transform.Find("btn_Options");
        btn_Quit = transform.Find("btn_quit");

        // PAUSE or SCOUT means the menu opened over a running level, so Resume replaces Start and
        // this menu's audio listener is turned off.
        if (Player.state == Player.STATE.PAUSE || Player.state == Player.STATE.SCOUT)
        {
            btn_Start.gameObject.SetActive(false);
            btn_Resume.gameObject.SetActive(true);
        }

        if (Player.state == Player.STATE.PAUSE || Player.state == Player.STATE.SCOUT)
            menuAudioListener.enabled = false;

        // Outside scene 0 the level's main camera is found and hidden; MenuResume shows it again
        // and MenuBloom uses it.
        if (Application.loadedLevel != 0)
        {
            mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            mainCamera.gameObject.SetActive(false);
        }

        // bool.Parse requires already_rated to hold a boolean string.
        ALREADY_RATED = bool.Parse(PlayerPrefs.GetString("already_rated"));
        BLOOM_FIXED = PlayerPrefs.GetString("fps_fix");

        // The flag is cleared as it is used, so a later Start opens the normal menu.
        if (OPEN_INGAME_SHOP)
        {
            OPEN_INGAME_SHOP = false;
            MenuShop();
        }

        StartCoroutine(UpdateGifTizIcon());
        StartCoroutine(ConfigRecheck());
    }

    public static string BLOOM_FIXED;

    //JoyStick Size
    public static string JOY_SIZE;
    public UISlider joySlider;
    public UILabel lbl_JoySlider;
    public static bool JOY_DYNAMIC;

    /// <summary>
    /// Awake runs before Start, so the joystick slider gets its saved value first.
    /// </summary>
    void Awake()
    {
        joySlider.sliderValue = PlayerPrefs.GetFloat("joy_size");
    }

    IEnumerator ConfigRecheck()
    {
        while (true)
        {
            if (Preload.useServerConfig)
            {
                // isShowed limits this to a single reveal, so after DeveloperPanel hides the
                // button the poll does not bring it back.
                if (Preload.showDevPanel && !btn_devPanel.gameObject.active && !isShowed)
                {
                    btn_devPanel.gameObject.SetActive(true);
                    isShowed = true;
                }
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    void LateUpdate()
    {
        // Volumes use the values read on the previous frame, so a change takes effect one frame
        // late; sound is divided by 10, so a stored 1 gives 0.1.
        NGUITools.soundVolume = _soundVolume / 10;
        menuAudioSource.volume = _musicVolume;

        _soundVolume = PlayerPrefs.GetFloat("sound_volume");
        _musicVolume = PlayerPrefs.GetFloat("music_volume");

        if (savesGonaDelete == false)
        {
            powerSave_string = PlayerPrefs.GetString("powerSave_enabled");

            // Power save caps the game at 33 frames per second; otherwise the cap is 60.
            if (powerSave_string == "true")
                Application.targetFrameRate = 33;

            else
                Application.targetFrameRate = 60;

            // Each value is written only when it differs from last frame's value, and these writes
            // are not followed by a Save.
            if (_musicSliderPP != musicSlider.sliderValue)
                PlayerPrefs.SetFloat("music_volume", musicSlider.sliderValue);

            if (_soundSliderPP != soundSlider.sliderValue)
                PlayerPrefs.SetFloat("sound_volume", soundSlider.sliderValue);

            _musicSliderPP = musicSlider.sliderValue;
            _soundSliderPP = soundSlider.sliderValue;
        }

        // SHOW_DEV_PANEL is a one-time request: the panel is toggled here and the flag is cleared.
        if (SHOW_DEV_PANEL)
        {
            DeveloperPanel();
            SHOW_DEV_PANEL = false;
        }
    }

    void DeveloperPanel()
    {
        if (btn_devPanel.gameObject.active)
        {
            btn_devPanel.gameObject.SetActive(false);
            developerPanel.gameObject.SetActive(true);
        }
        else
        {
            btn_devPanel.gameObject.SetActive(true);
            developerPanel.gameObject.SetActive(false);
        }
    }

    void PlayOutro()
    {
        Application.LoadLevel(23);
    }

    void MenuStart()
    {
        // The start animations play if any one of these conditions holds; they are skipped only
        // when the game is not live, server config is in use and killGame is set.
        if (Preload.isLive || !Preload.useServerConfig || !Preload.killGame)
        {
            foreach (GameObject tween in tweens)
            {
                iTweenEvent tweenEvent = iTweenEvent.GetEvent(tween, "Start anime");
                tweenEvent.Play();
            }
        }
    }

    void MenuBack()
    {
        foreach (GameObject tween in tweens)
        {
            iTweenEvent tweenEvent = iTweenEvent.GetEvent(tween, "Back anime");
            tweenEvent.Play();
        }
    }

    void MenuRateYes()
    {
        // The rated flag is set only when online and not yet rated; in every case the app is asked
        // to quit.
        if (Application.internetReachability != NetworkReachability.NotReachable && !ALREADY_RATED)
        {
            PlayerPrefs.SetString("already_rated", "true");
            Application.Quit();
            Application.OpenURL("market://details?id=com.RallaDor.GravityBeats");
        }
        else
            Application.Quit();
    }

    void MenuRateNo()
    {
        Application.Quit();
    }

    void AnalogJoySize(float _joySize)
    {
        // Only the exact slider steps 0, 0.5 and 1 set a size name; any other value keeps the
        // previous JOY_SIZE.
        if (_joySize == 0f)
            JOY_SIZE = "normal";

        if (_joySize == 0.5f)
            JOY_SIZE = "medium";

        if (_joySize == 1f)
            JOY_SIZE = "large";

        lbl_JoySlider.text = JOY_SIZE;

        PlayerPrefs.SetFloat("joy_size", _joySize);

        PlayerPrefs.Save();

        EasyJoystick.isJoySizeChanged = true;
    }

    void AchieveShow()
    {
        // canPressAchieve is false during AchieveCameraHide's wait, so pressing during the hide
        // does nothing.
        if (canPressAchieve)
        {
            achieveCameras[0].gameObject.SetActive(true);
            StartCoroutine(SlideCameraShow(0.7f));

            foreach (GameObject tween in achieveTweens)
            {
                iTweenEvent tweenEvent = iTweenEvent.GetEvent(tween, "AchieveShow");
                tweenEvent.Play();
            }
            achieveDeliter.gameObject.SetActive(true);
        }
    }

    void AchieveHide()
    {
        // The slide camera turns off after 0.4 seconds and the base achievement camera after 1.2.
        StartCoroutine(SlideCameraHide(0.4f));
        StartCoroutine(AchieveCameraHide(1.2f));

        iTweenEvent tooltip = iTweenEvent.GetEvent(tooltipObj, "HideTooltip");
        tooltip.Play();

        foreach (GameObject tween in achieveTweens)
        {
            iTweenEvent tweenEvent = iTweenEvent.GetEvent(tween, "AchieveHide");
            tweenEvent.Play();
        }

        achieveDeliter.gameObject.SetActive(false);
    }

    IEnumerator SlideCameraShow(float _time)
    {
        yield return new WaitForSeconds(_time);
        achieveCameras[1].gameObject.SetActive(true);

        iTweenEvent tooltip = iTweenEvent.GetEvent(tooltipObj, "ShowTooltip");
        tooltip.Play();
    }

    IEnumerator AchieveCameraHide(float _time)
    {
        // A second call while a hide is pending does nothing, so only one wait runs at a time.
        if (canPressAchieve)
        {
            canPressAchieve = false;

            yield return new WaitForSeconds(_time);

            achieveCameras[0].gameObject.SetActive(false);
            canPressAchieve = true;
        }
    }

    IEnumerator SlideCameraHide(float _time)
    {
        yield return new WaitForSeconds(_time);
        achieveCameras[1].gameObject.SetActive(false);
    }

    bool btnChecker;
    void MenuOptions()
    {
        // Hides the shop button at once and disables the options collider; a later press shows it
        // again after 0.5 seconds, and ShowShopButton re-enables the collider.
        if (btn_Shop.gameObject.active)
        {
            btn_Options.GetComponent<Collider>().enabled = false;
            btn_Shop.gameObject.SetActive(false);
        }
        else
            StartCoroutine("ShowShopButton");
    }

    IEnumerator ShowShopButton()
    {
        // btnChecker stops overlapping coroutines from each scheduling a reveal.
        if (btnChecker)
            yield break;

        btnChecker = true;
        yield return new WaitForSeconds(0.5f);
        btn_Shop.gameObject.SetActive(true);
        btn_Options.GetComponent<Collider>().enabled = true;
        btnChecker = false;
    }

    void MenuBloom()
    {
        // Applies only while paused, and requires the bloom key to hold a boolean string.
        if(Player.state == Player.STATE.PAUSE)
            (mainCamera.GetComponent("BloomOptimized") as MonoBehaviour).enabled = bool.Parse(PlayerPrefs.GetString("bloom"));
    }

    void MenuResume()
    {
        // SCOUT keeps its state; any other state returns to play, with gravity back on for every
        // difficulty except EASY.
        if (Player.state != Player.STATE.SCOUT)
        {
            Player.state = Player.STATE.PLAY;
            if (LevelLogic.difficulty != LevelLogic.DIFFICULTY.EASY)
                Player.playerRigidbody.useGravity = true;
        }

        // An active scout camera overrides the state chosen above.
        if (CameraFocus.isScouting)
            Player.state = Player.STATE.SCOUT;

        IN_MENU = false;
        canPressAchieve = true;
        // Resuming destroys every destroyPool object, shows the level camera if Start hid one, and
        // reloads the unlock flags in case the shop changed them.
        foreach (GameObject objectsToDestroy in destroyPool)
        {
            Destroy(objectsToDestroy);
        }

        if (mainCamera != null)
            mainCamera.gameObject.SetActive(true);

        InGameShop.UpdateAbilities();

        EasyJoystick.resetJoy = true;
    }

    void MenuShop()
    {
        foreach (GameObject tween in tweens)
        {
            iTweenEvent tweenEvent = iTweenEvent.GetEvent(tween, "Shop IN");
            tweenEvent.Play();
        }
    }

    void MenuQuit()
    {
        // Offline or already-rated players quit at once; otherwise the rate window opens and its
        // handlers quit.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (!ALREADY_RATED)
            {
                rateWindow.gameObject.SetActive(true);
            }
            else
            {
                Application.Quit();
            }
        }
        else
        {
            Application.Quit();
        }
    }

    void Leaderboards()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Logged-in users see the leaderboard, others get a login request, and presses while
            // offline do nothing.
            if (NGooglePlayServices.UserLogged() == true)
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                NGooglePlayServices.LogToGPlay();
            }
        }
    }

    public UISprite gifTizIcon;

    void GifTiz()
    {
        GiftizBinding.buttonClicked();
    }

    void GetGiftizButtonTexture()
    {
        // OFF and STABLE share the plain logo.
        switch (GiftizBinding.giftizButtonState)
        {
            case GiftizBinding.GiftizButtonState.OFF:
                gifTizIcon.spriteName = "giftiz_logo";
                break;
            case GiftizBinding.GiftizButtonState.STABLE:
                gifTizIcon.spriteName = "giftiz_logo";
                break;
            case GiftizBinding.GiftizButtonState.OFFER:
                gifTizIcon.spriteName = "giftiz_logo_badge";
                break;
            case GiftizBinding.GiftizButtonState.ALERT:
                gifTizIcon.spriteName = "giftiz_logo_warning";
                break;
        }
    }

    IEnumerator UpdateGifTizIcon()
    {
        // Polls every 0.1 seconds for as long as the menu exists.
        while (true)
        {
            GetGiftizButtonTexture();
            yield return new WaitForSeconds(0.1f);
        }
    }

    void DeleteSaves()
    {
        // Set before the wipe so LateUpdate does not write volume and slider keys back into the
        // cleared prefs.
        savesGonaDelete = true;
        PlayerPrefs.DeleteAll();
        LevelsManager.recheckLevels = true;
    }

    void UnlockLevels()
    {
        // Same rule as InGameShop.LetsUnlockAllLevels, but it neither sets levels_unlock nor
        // saves.
        for (int i = 1; i < 22; i++)
        {
            if(PlayerPrefs.GetFloat("total_points_in_lvl_" + i) < 2f)
                PlayerPrefs.SetFloat("total_points_in_lvl_" + i, 10f);
        }
        LevelsManager.recheckLevels = true;
    }

    public static bool SHOW_DEV_PANEL;
}
