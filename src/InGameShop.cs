/*
 * Stores bought unlocks in PlayerPrefs as the string "true", mirrors them into static flags and
 * shows them on the shop buttons. Most LetsUnlock methods write their key through
 * UnlockNewAbility, which then reloads every flag through UpdateAbilities. When the game is paused
 * mid-level, they also apply the effect to the running level, and each one ends in Checker through
 * Unlocked. Checker first saves derived unlocks (level 21 reached, or all five items owned),
 * reloads the flags, then walks them in button order to mark owned items.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameShop : MonoBehaviour {

    /// <summary>
    /// Rebuilt on every Checker call; its order (ads, levels, all-in, ship, key, shield) must match
    /// the order of shopButtons.
    /// </summary>
    private List<bool> unlockBools = new List<bool>();
    public GameObject[] f2pWindow;
    public GameObject[] shopButtons;
    private int unlockCounter;
    public static bool GOLDEN_SHIP, GOLDEN_SHIELD, GOLDEN_KEY, UNLOCK_ADS, UNLOCK_LEVELS, ALL_IN, GOD_MODE;
    private LevelLogic lvlLogic;
    private Player player;

    public Transform[] RedeemObjects;

    void Start()
    {
        // lvlLogic and player stay null unless the shop starts while paused; the LetsUnlock
        // methods use them only under the same pause check plus LevelLogic.GAME_STARTED.
        if (Player.state == Player.STATE.PAUSE)
        {
            lvlLogic = GameObject.Find("LevelLogic").GetComponent<LevelLogic>();
            player = GameObject.Find("Player").GetComponent<Player>();
        }
        Checker();
    }

    /// <summary>
    /// An unknown name writes nothing but still reloads every flag from PlayerPrefs.
    /// </summary>
    public static void UnlockNewAbility(string _newAbility)
    {
        switch (_newAbility)
        {
            case "GShip":
                PlayerPrefs.SetString("golden_ship", "true");
                PlayerPrefs.Save();
                break;
            case "GShield":
                PlayerPrefs.SetString("golden_shield", "true");
                PlayerPrefs.Save();
                break;
            case "GKey":
                PlayerPrefs.SetString("golden_key", "true");
                PlayerPrefs.Save();
                break;
            case "ADS":
                PlayerPrefs.SetString("ads_unlock", "true");
                PlayerPrefs.Save();
                break;
            case "Levels":
                PlayerPrefs.SetString("levels_unlock", "true");
                PlayerPrefs.Save();
                break;
            case "AllIN":
                PlayerPrefs.SetString("all_in", "true");
                PlayerPrefs.Save();
                break;
        }
        UpdateAbilities();
    }

    public static void UpdateAbilities()
    {
        // Each flag is bool.Parse of its stored string, so a key holding "true" reads as true.
        GOLDEN_SHIP = bool.Parse(PlayerPrefs.GetString("golden_ship"));
        GOLDEN_SHIELD = bool.Parse(PlayerPrefs.GetString("golden_shield"));
        GOLDEN_KEY = bool.Parse(PlayerPrefs.GetString("golden_key"));
        UNLOCK_ADS = bool.Parse(PlayerPrefs.GetString("ads_unlock"));
        UNLOCK_LEVELS = bool.Parse(PlayerPrefs.GetString("levels_unlock"));
        ALL_IN = bool.Parse(PlayerPrefs.GetString("all_in"));
    }

    void Checker()
    {
        CheckIfLastLvlOpened();
        UpdateAbilities();
        CheckIfAllUnlocked();
        
        // Clearing first keeps the list at exactly six entries across repeated calls.
        unlockBools.Clear();
        unlockBools.Add(UNLOCK_ADS);
        unlockBools.Add(UNLOCK_LEVELS);
        unlockBools.Add(ALL_IN);
        unlockBools.Add(GOLDEN_SHIP);
        unlockBools.Add(GOLDEN_KEY);
        unlockBools.Add(GOLDEN_SHIELD);

        // unlockCounter advances in step with the list and is reset afterwards, so the next call
        // starts at the first button again. For example, with only GOLDEN_SHIP true, only
        // shopButtons[3] hides its Pricebox, shows Unlocked and has its click message and sound
        // disabled.
        foreach(bool b in unlockBools)
        {
            if (b)
            {
                shopButtons[unlockCounter].transform.Find("Pricebox").gameObject.SetActive(false);
                shopButtons[unlockCounter].transform.Find("Unlocked").gameObject.SetActive(true);
                shopButtons[unlockCounter].GetComponent<UIButtonMessage>().enabled = false;
                shopButtons[unlockCounter].GetComponent<UIButtonSound>().enabled = false;
            }

            unlockCounter++;
        }
        unlockCounter = 0;
    }

    public void LetsUnlockADS()
    {
        UnlockNewAbility("ADS");
        UNLOCK_ADS = true;
        PlayerPrefs.SetString("ads_unlock", "true");
        Unlocked("ADS");
    }

    public void LetsUnlockAllLevels()
    {
        // Levels 1 to 21 scoring under 2 are set to 10: above the 0 that LevelsManager treats as
        // opened, but under its bronze threshold of 11. Higher scores are kept.
        for (int i = 1; i < 22; i++)
        {
            if (PlayerPrefs.GetFloat("total_points_in_lvl_" + i) < 2f)
                PlayerPrefs.SetFloat("total_points_in_lvl_" + i, 10f);
        }
        // The static flag makes LevelsManager rerun its open and medal checks on its next Update.
        LevelsManager.recheckLevels = true;
        PlayerPrefs.SetString("levels_unlock", "true");
        PlayerPrefs.Save();
        Unlocked("All Levels");
    }

    public void LetsUnlockGoldenShip()
    {
        UnlockNewAbility("GShip");
        GOLDEN_SHIP = true;
        if (Player.state == Player.STATE.PAUSE && LevelLogic.GAME_STARTED)
            player.GoldenShip();
        Unlocked("Golden Ship");
    }

    public void LetsUnlockGoldenKey()
    {
        UnlockNewAbility("GKey");
        GOLDEN_KEY = true;
        if (Player.state == Player.STATE.PAUSE && LevelLogic.GAME_STARTED)
            lvlLogic.OnGoldenKey();
        Unlocked("Golden Key");
    }

    public void LetsUnlockGoldenShield()
    {
        UnlockNewAbility("GShield");
        // Unlike the ship and key, this sets the player's shield directly, whatever the pause
        // state.
        Player.shield = Player.SHIELD.GOLDEN_SHIELD;
        if (Player.state == Player.STATE.PAUSE && LevelLogic.GAME_STARTED)
            lvlLogic.OnGoldenShield();
        Unlocked("Golden Shield");
    }

    /// <summary>
    /// all_in is written first, then each part runs; every part ends in its own Checker pass, so
    /// the buttons are refreshed five times.
    /// </summary>
    public void LetsUnlockAllIn()
    {
        PlayerPrefs.SetString("all_in", "true");
        PlayerPrefs.Save();
        LetsUnlockADS();
        LetsUnlockAllLevels();
        LetsUnlockGoldenShip();
        LetsUnlockGoldenKey();
        LetsUnlockGoldenShield();
    }

    /// <summary>
    /// Toggles every window object and redeem objects 0 and 3, and always hides redeem object 4, so
    /// RedeemObjects needs at least five entries.
    /// </summary>
    void ButtonF2P()
    {
        foreach (GameObject obj in f2pWindow)
        {
            obj.active = !obj.active;
        }

        RedeemObjects[0].gameObject.active = !RedeemObjects[0].gameObject.active;
        RedeemObjects[3].gameObject.active = !RedeemObjects[3].gameObject.active;
        RedeemObjects[4].gameObject.SetActive(false);
    }

    void CheckIfLastLvlOpened()
    {
        // A score of 10 or more on level 21 counts as all levels unlocked, matching the 10 that
        // LetsUnlockAllLevels writes.
        if (PlayerPrefs.GetFloat("total_points_in_lvl_21") >= 10f)
        {
            PlayerPrefs.SetString("levels_unlock", "true");
            PlayerPrefs.Save();
        }
    }

    void CheckIfAllUnlocked()
    {
        // ALL_IN is not part of this test; it is the result saved once the other five are owned,
        // and it relies on the flags loaded just before.
        if (UNLOCK_ADS && UNLOCK_LEVELS && GOLDEN_SHIP && GOLDEN_SHIELD && GOLDEN_KEY)
        {
            PlayerPrefs.SetString("all_in", "true");
            PlayerPrefs.Save();
        }
        UpdateAbilities();
    }

    /// <summary>
    /// The label is ignored; every unlock simply reruns Checker.
    /// </summary>
    void Unlocked(string str)
    {
        Checker();
    }

    /// <summary>
    /// Shows only redeem object 1; CloseNPC brings back 0, 2 and 3 but leaves 4 hidden.
    /// </summary>
    void OpenNPC()
    {
            RedeemObjects[0].gameObject.SetActive(false);
            RedeemObjects[1].gameObject.SetActive(true);
            RedeemObjects[2].gameObject.SetActive(false);
            RedeemObjects[3].gameObject.SetActive(false);
            RedeemObjects[4].gameObject.SetActive(false);
    }

    void CloseNPC()
    {
            RedeemObjects[0].gameObject.SetActive(true);
            RedeemObjects[1].gameObject.SetActive(false);
            RedeemObjects[2].gameObject.SetActive(true);
            RedeemObjects[3].gameObject.SetActive(true);
    }
}
