/*
 * Shows which level entries are opened and which medal each has earned, using each level's
 * total_points_in_lvl_ score in PlayerPrefs. Both checks run in Awake, and again on the next
 * Update after any code sets recheckLevels. It also loads a chosen level and relabels the gravity
 * text for the chosen difficulty.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelsManager : MonoBehaviour {

    public List<GameObject> levels = new List<GameObject>();

    public UILabel lbl_gravity;
    /// <summary>
    /// Maps a list index to a level number, so levels can hold at most 21 entries.
    /// </summary>
    int[] levelNumbers = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21 };
    public List<UISprite> sprites = new List<UISprite>();
    int levelNumber = 1;

    public static bool recheckLevels;

    void Awake()
    {
        FindOpenedLevels();
        FindMedals();
    }

    void Update()
    {
        if (recheckLevels)
        {
            FindOpenedLevels();
            FindMedals();
            recheckLevels = false;
        }
    }

    void FindOpenedLevels()
    {
        for (int i = 0; i < levels.Count; i++)
        {
            // Any score above zero opens the entry; entries are never deactivated here, so a later
            // lower score leaves them as they were.
            if (PlayerPrefs.GetFloat("total_points_in_lvl_" + levelNumbers[i]) > 0f)
                levels[i].active = true;
        }
    }

    void FindMedals()
    {
        // Reset so each pass starts at level 1; sprites must be at least as long as levels.
        levelNumber = 1;
        foreach (GameObject go in levels)
        {
            // Thresholds from the top are 160000 platinum, 100000 gold, 60000 silver and 11
            // bronze; for example, 75000 lands in the silver range. Scores under 11, including the
            // 10 set by the unlock helpers, leave the sprite unchanged.
            if (PlayerPrefs.GetFloat("total_points_in_lvl_" + levelNumber) >= 160000f)
            {
                sprites[levelNumber - 1].spriteName = "MedalPlatinum";
                sprites[levelNumber - 1].alpha = 1f;
            }
            else if (PlayerPrefs.GetFloat("total_points_in_lvl_" + levelNumber) <= 159999f && PlayerPrefs.GetFloat("total_points_in_lvl_" + levelNumber) >= 100000f)
            {
                sprites[levelNumber - 1].spriteName = "MedalGold";
                sprites[levelNumber - 1].alpha = 1f;
            }
            else if (PlayerPrefs.GetFloat("total_points_in_lvl_" + levelNumber) <= 99999f && PlayerPrefs.GetFloat("total_points_in_lvl_" + levelNumber) >= 60000f)
            {
                sprites[levelNumber - 1].spriteName = "MedalSilver";
                sprites[levelNumber - 1].alpha = 1f;
            }
            else if (PlayerPrefs.GetFloat("total_points_in_lvl_" + levelNumber) >= 11f)
            {
                sprites[levelNumber - 1].spriteName = "MedalBronze";
                sprites[levelNumber - 1].alpha = 1f;
            }
            levelNumber++;
        }
    }

    void LoadLevel(int level)
    {
        // The state and music changes below still run in this frame, because the scene load only
        // takes effect after the frame ends.
        Application.LoadLevel(level);

        if (Player.state != Player.STATE.PLAY)
            Player.state = Player.STATE.PLAY;

        GameObject.Find("_PRELOAD").SendMessage("TurnOffMusic");
    }

    void OnSelectionChange(string _difficulty)
    {
        // Matches the full labels including their color codes; any other string leaves the label
        // unchanged.
        switch (_difficulty)
        {
            case "[FFFF00]EASY":
                lbl_gravity.text = "[FFFF00] No Gravity";
                break;
            case "[00FF00]NORMAL":
                lbl_gravity.text = "[00FF00] Low Gravity";
                break;
            case "[FF0000]HARD":
                lbl_gravity.text = "[FF0000] Real Gravity!!";
                break;
        }
    }
}
