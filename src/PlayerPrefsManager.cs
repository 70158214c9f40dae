using UnityEngine;

/// <summary>
/// Player prefs manager. This script fixes the situation if player doesn't have any prefs set (for ex. After
/// reinstalling the game). Also during the developement phase it was really handy. It can create a set of prefs and
/// delete all the prefs with a button. Just attach this script to any object on the level 1, edit the function SetAllPrefs to match 
/// your needs.
/// </summary>

[AddComponentMenu("RallaDor/PlayerPrefs Manager")]
public class PlayerPrefsManager : MonoBehaviour
{
	private void Awake()
	{
		// player_prefs marks a full seeding; if it is missing, every default below is written,
		// including resets of existing keys.
		if(!PlayerPrefs.HasKey("player_prefs")) SetAllPrefs ();

		// Each key is checked on its own so that keys added after the first seeding still get a
		// default without clearing saved progress.
		if(!PlayerPrefs.HasKey("golden_ship")) PlayerPrefs.SetString("golden_ship", "false");

		if(!PlayerPrefs.HasKey("golden_shield")) PlayerPrefs.SetString("golden_shield", "false");
		
		if(!PlayerPrefs.HasKey("golden_key")) PlayerPrefs.SetString("golden_key", "false");

		if(!PlayerPrefs.HasKey("ads_unlock")) PlayerPrefs.SetString("ads_unlock", "false");
		
		if(!PlayerPrefs.HasKey("levels_unlock")) PlayerPrefs.SetString("levels_unlock", "false");
		
		if(!PlayerPrefs.HasKey("all_in")) PlayerPrefs.SetString("all_in", "false");

		if(!PlayerPrefs.HasKey("kill_game")) PlayerPrefs.SetString("kill_game", "false");

		if(!PlayerPrefs.HasKey("red_laser_collide")) PlayerPrefs.SetString("red_laser_collide", "false");
		if(!PlayerPrefs.HasKey("green_laser_collide")) PlayerPrefs.SetString("green_laser_collide", "false");
		if(!PlayerPrefs.HasKey("blue_laser_collide")) PlayerPrefs.SetString("blue_laser_collide", "false");

		// Bloom defaults to on; SimpleProfiler switches it off when the benchmark FPS is low.
		if(!PlayerPrefs.HasKey("bloom")) PlayerPrefs.SetString("bloom", "true");

		if(!PlayerPrefs.HasKey("fps_fix")) PlayerPrefs.SetString("fps_fix", "false");

		if(!PlayerPrefs.HasKey("already_rated")) PlayerPrefs.SetString("already_rated", "false");
	}
	
	/// <summary>
	/// Writes every default and saves. It overwrites values already stored, so call it only when
	/// player_prefs is absent.
	/// </summary>
	private void SetAllPrefs()
	{
		PlayerPrefs.SetString("player_prefs", "true");

		// The value keeps the NGUI color tag [FFFF00] because it is shown as label text.
		PlayerPrefs.SetString("difficulty_level", "[FFFF00]EASY");
		PlayerPrefs.SetFloat("music_volume", 0.15f);
		PlayerPrefs.SetFloat("sound_volume", 0.7f);
		PlayerPrefs.SetString("powerSave_enabled", "false");
		PlayerPrefs.SetString("bgAnime_enabled", "true");

		// achievements 
		PlayerPrefs.SetString("achievement_1", "false"); 		// you're no captain no
		PlayerPrefs.SetString("achievement_2", "false"); 		// clumsy
		PlayerPrefs.SetString("achievement_3", "false"); 		// slow learner
		PlayerPrefs.SetString("achievement_4", "false"); 		// is it hard to control?
		PlayerPrefs.SetString("achievement_5", "false"); 		// insomnia
		PlayerPrefs.SetString("achievement_6", "false"); 		// extra ador
		PlayerPrefs.SetString("achievement_7", "false"); 		// extra beginner
		PlayerPrefs.SetString("achievement_8", "false"); 		// how did you get here ?
		PlayerPrefs.SetString("achievement_9", "false"); 		// X Marks the spot
		PlayerPrefs.SetString("achievement_10", "false");		// oh come on adolf
		PlayerPrefs.SetString("achievement_11", "false");		// shiny happy community
		PlayerPrefs.SetString("achievement_12", "false");		// extra wizard (expert)
		PlayerPrefs.SetString("achievement_13", "false");		// SPOOKY??
		PlayerPrefs.SetString("achievement_14", "false");		// portal
		PlayerPrefs.SetString("achievement_15", "false");		// bonus is OP
		PlayerPrefs.SetString("achievement_16", "false");		// .cpp level
		PlayerPrefs.SetString("achievement_17", "false");		// alma mata
		PlayerPrefs.SetString("achievement_18", "false");		// GG, we need a carry
		PlayerPrefs.SetString("achievement_19", "false");		// top notch purple
		PlayerPrefs.SetString("achievement_20", "false");		// 60 fps!
		PlayerPrefs.SetString("achievement_21", "false");		// fuuuuuu
		PlayerPrefs.SetString("achievement_22", "false");		// NanoTrasen?
		PlayerPrefs.SetString("achievement_23", "false");		// lazor snipe
		PlayerPrefs.SetString("achievement_24", "false");		// told you so
		PlayerPrefs.SetString("achievement_25", "false");		// #INSTACAP
		PlayerPrefs.SetString("achievement_26", "false");		// #SBAHJ
		PlayerPrefs.SetString("achievement_27", "false");		// Yeehaw BITCHES
		PlayerPrefs.SetString("achievement_28", "false");		// PSYCHIC
		PlayerPrefs.SetString("achievement_29", "false");		// CLOTHES OPTIONAL
		PlayerPrefs.SetString("achievement_30", "false");		// SUBZERO
		PlayerPrefs.SetString("achievement_31", "false");		// STILL ALIVE?
		PlayerPrefs.SetString("achievement_32", "false");		// YOU WASTED HOURS HERE MORE
		PlayerPrefs.SetString("achievement_33", "false");		// It's quiet
		PlayerPrefs.SetString("achievement_34", "false");		// PLUTOID
		PlayerPrefs.SetString("achievement_35", "false");		// lots of smack

		PlayerPrefs.SetInt("total_ship_crashed", 0);			// Initialize crashed ships var
		PlayerPrefs.SetFloat("total_points_gained", 0);			// Initialize total points gained
		PlayerPrefs.SetInt("total_discs_delivered", 0);			// Initialize total discs

		PlayerPrefs.SetString("red_laser_collide", "false");	
		PlayerPrefs.SetString("green_laser_collide", "false");	
		PlayerPrefs.SetString("blue_laser_collide", "false");	
		PlayerPrefs.SetString("golden_ship", "false");	
		PlayerPrefs.SetString("golden_shield", "false");	
		PlayerPrefs.SetString("golden_key", "false");	
		PlayerPrefs.SetString("ads_unlock", "false");	
		PlayerPrefs.SetString("levels_unlock", "false");	
		PlayerPrefs.SetString("all_in", "false");	
		// show_intro is seeded only here, not in the per-key checks in Awake, so it exists only
		// after a full seeding.
		PlayerPrefs.SetString("show_intro", "true");

		PlayerPrefs.SetString("kill_game", "false");	

		PlayerPrefs.SetString("bloom", "true");	
		PlayerPrefs.SetString("fps_fix", "false");	

		PlayerPrefs.SetString("already_rated", "false");	
		
		// Saves to disk at once, so defaults survive a crash before the normal save on quit.
		PlayerPrefs.Save();									// Save all the data by the "Save" command 

		if(LevelLogic.DEBUG) Debug.Log("New prefs were SET");	// Debug
	}
	
	private void GetAllPrefs()
	{
		
	}

	/// <summary>
	/// Clears every key, including player_prefs, so the next Awake of this component writes all
	/// defaults again.
	/// </summary>
	public static void DeleteAllPrefs()							// Deleting all the data in player prefs by the "DeleteAll" command. Could have some bad side efects. Testing only						
	{
		PlayerPrefs.DeleteAll();
	}
}
