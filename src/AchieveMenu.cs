/*
 * Loads saved achievement flags and lifetime totals, and drives the achievement screen's icons and
 * description label. Start first runs FindUnlockedAchieves, which fills the shared
 * LevelLogic.unlockedAchieves array from PlayerPrefs, swaps locked icons for unlocked ones when in
 * the menu, and caches the crash, point and disc totals. Only then does it show hint 0.
 * AchievementHint depends on that order, because its progress cases read the cached totals. The
 * index counters are shared fields, and each loop resets its counter to zero when it finishes.
 */
using UnityEngine;

public class AchieveMenu : MonoBehaviour {

	/// <summary>
	/// The icon arrays run in parallel by achievement index: entry i of each belongs to achievement
	/// i + 1.
	/// </summary>
	public GameObject[] objArrayLocked;
	public GameObject[] objArrayUnlocked;
	public GameObject[] strokesList;
	private int achieveNumber;
	public UILabel achieveText;
	private int tooltipNumber;
	private int strokeNumber;
	private int lockUnlockNumber;

	/// <summary>
	/// Lifetime totals read from PlayerPrefs; total_points_short holds total points as whole
	/// millions for the point-progress hints.
	/// </summary>
	private int total_ship_crashed;
	private float total_points_gained;
	private int total_discs_delivered;
	private int total_points_short;

	/// <summary>
	/// Progress values shown in hints, each clamped to its achievement's target.
	/// </summary>
	private int _howMuchCrashed10 = 0;
	private int _howMuchCrashed100 = 0;
	private int _howMuchCrashed1000 = 0;
	private int _howMuchPoints10m = 0;
	private int _howMuchPoints50m = 0;
	private int _howMuchPoints100m = 0;
	private int _howMuchDelivered10 = 0;
	private int _howMuchDelivered100 = 0;
	private int _howMuchDelivered1000 = 0;


	void Awake (){
	}

	void Start (){
		FindUnlockedAchieves();
		// Hint 0 is shown only in the menu, where the label shows the tap prompt.
		if (MainMenu.IN_MENU == true)
			AchievementHint(0);
	}

	void Update (){

	}

	private void FindUnlockedAchieves(){
		for (int i = 0; i < Achievements.TOTAL_ACHIEVES; i++){
			// Array entry i uses key achievement_(i+1). Each key must hold text that bool.Parse
			// accepts, such as "True" or "False". GetString returns an empty string for a missing
			// key, and parsing that throws a FormatException.
			LevelLogic.unlockedAchieves[i] = bool.Parse(PlayerPrefs.GetString("achievement_" + (i + 1)));
		}
		if (MainMenu.IN_MENU == true){		
			// b is not read; lockUnlockNumber walks the same indices, so both icon arrays need at
			// least as many entries as unlockedAchieves. Only unlocked entries are changed, and
			// locked ones keep their scene state.
			foreach (bool b in LevelLogic.unlockedAchieves){
				if (LevelLogic.unlockedAchieves[lockUnlockNumber] == true){
					objArrayLocked[lockUnlockNumber].active = false;
					objArrayUnlocked[lockUnlockNumber].active = true;
				}
				lockUnlockNumber++;
			}
			// Reset so that a later call starts from index 0 again.
			lockUnlockNumber = 0;
		}

		total_ship_crashed = PlayerPrefs.GetInt("total_ship_crashed");
		total_points_gained = PlayerPrefs.GetFloat("total_points_gained");
		// Rounded to the nearest million: 2,600,000 gives 3, 1,400,000 gives 1, and anything up to
		// and including 1,000,000 gives 0.
		if (total_points_gained > 1000000f)
			total_points_short = Mathf.RoundToInt(total_points_gained / 1000000f);
		else
			total_points_short = 0;
		total_discs_delivered = PlayerPrefs.GetInt("total_discs_delivered");
		// Logs only when paused with the debug flag set.
		if (Player.state == Player.STATE.PAUSE && LevelLogic.DEBUG == true)
			Debug.Log("*** REFRESH ACHIEVES");
	}
	
	/// <summary>
	/// Records the number and logs; it changes nothing on screen.
	/// </summary>
	private void AchieveSwitcher(int _achieve){
		tooltipNumber = _achieve;
		Debug.Log("Achieve!");
	}

	private void AchievementHint(int _achieve){
		tooltipNumber = _achieve;
		// Hides every stroke first so that at most one is highlighted; strokeNumber is the real
		// index and is reset afterwards.
		foreach (GameObject str in strokesList){
			strokesList[strokeNumber].active = false;
			strokeNumber++;
		}
		strokeNumber = 0;
		// Cases 1 to 35 set the description and highlight stroke tooltipNumber - 1, so strokesList
		// needs 35 entries. Case 0 shows the prompt with no stroke. Any other value leaves the
		// previous text in place with all strokes hidden.
		switch (tooltipNumber){			
			case 1:
				achieveText.text = "Crash for the first time";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 2:
				achieveText.text = "Deliver your first\ndata disc";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 3:
				achieveText.text = "Finish level 4+\nwithout crash";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 4:
				achieveText.text = "Finish level 5+\non hard difficulty";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 5:
				achieveText.text = "Finish level 3+\nunder 1 minute";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 6:
				achieveText.text = "Finish level in less\nthan 20 seconds";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 7:
				achieveText.text = "Finish your first level";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 8:
				// The bracketed hex code is NGUI label colour markup, colouring the reward line.
				achieveText.text = "Pass all levels\n[FFFF00]Golden ship UNLOCKED!";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 9:
				achieveText.text = "Collide with magneto";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 10:
				achieveText.text = "Collide with rotator";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 11:
				achieveText.text = "Finish level 3+\nwith 200k+ points";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 12:
				achieveText.text = "Finish level 3+\nwith 250k+ points";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 13:
				achieveText.text = "Collide with decrypting\nplatform having disc\non board";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 14:
				achieveText.text = "Use restart button";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 15:
				achieveText.text = "Get 10 achievements";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 16:
				achieveText.text = "Get platinum medal\nin level 5+";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 17:
				achieveText.text = "Get gold+ medal\non each level\n[FFFF00]Golden key UNLOCKED!";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 18:
				achieveText.text = "Get million total points";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 19:
				achieveText.text = "Reach level 11";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 20:
				// Shows progress capped at the target: 4 crashes gives (4/10), and 37 gives
				// (10/10). Cases 21 to 28 follow the same pattern.
				if (total_ship_crashed <= 10){
					_howMuchCrashed10 = total_ship_crashed;
				}else{
					_howMuchCrashed10 = 10;
				}
				achieveText.text = "Crash 10 times total\n(" + _howMuchCrashed10 + "/10)";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 21:
				if (total_ship_crashed <= 100){
					_howMuchCrashed100 = total_ship_crashed;
				}else{
					_howMuchCrashed100 = 100;
				}
				achieveText.text = "Crash 100 times total\n(" + _howMuchCrashed100 + "/100)";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 22:
				if (total_ship_crashed <= 1000){
					_howMuchCrashed1000 = total_ship_crashed;
				}else{
					_howMuchCrashed1000 = 1000;
				}
				achieveText.text = "Crash 1000 times total\n(" + _howMuchCrashed1000 + "/1000)";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 23:
				// Uses the rounded millions, so 2,600,000 total points reads (3/10m).
				if (total_points_short <= 10){
					_howMuchPoints10m = total_points_short;
				}else{
					_howMuchPoints10m = 10;
				}
				achieveText.text = "Get 10 millions\ntotal points (" + _howMuchPoints10m + "/10m)";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 24:
				if (total_points_short <= 50){
					_howMuchPoints50m = total_points_short;
				}else{
					_howMuchPoints50m = 50;
				}
				achieveText.text = "Get 50 millions\ntotal points (" + _howMuchPoints50m + "/50m)";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 25:
				if (total_points_short <= 100){
					_howMuchPoints100m = total_points_short;
				}else{
					_howMuchPoints100m = 100;
				}
				achieveText.text = "Get 100 millions\ntotal points (" + _howMuchPoints100m + "/100m)";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 26:
				if (total_discs_delivered <= 10){
					_howMuchDelivered10 = total_discs_delivered;
				}else{
					_howMuchDelivered10 = 10;
				}
				achieveText.text = "Deliver 10 data discs\n(" + _howMuchDelivered10 + "/10)";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 27:
				if (total_discs_delivered <= 100){
					_howMuchDelivered100 = total_discs_delivered;
				}else{
					_howMuchDelivered100 = 100;
				}
				achieveText.text = "Deliver 100 data discs\n(" + _howMuchDelivered100 + "/100)";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 28:
				if (total_discs_delivered <= 1000){
					_howMuchDelivered1000 = total_discs_delivered;
				}else{
					_howMuchDelivered1000 = 1000;
				}
				achieveText.text = "Deliver 1000 data discs\n(" + _howMuchDelivered1000 + "/1000)";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 29:
				achieveText.text = "Finish level with 4 discs\nwithout dying";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 30:
				achieveText.text = "Finish level with 5 discs\nwithout dying";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 31:
				achieveText.text = "Finish level with 6 discs\nwithout dying";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 32:
				achieveText.text = "Get 10 gold+ medals";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 33:
				achieveText.text = "Get 10 platinum medals";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 34:
				achieveText.text = "Crash with lasers\nof each color";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 35:
				achieveText.text = "Get platinum medal\non each level\n[FFFF00]Golden shield UNLOCKED";
				strokesList[tooltipNumber - 1].active = true;
				break;
			case 0:
				achieveText.text = "Tap on achieve to see\nits description!";
				break;
		}
	}
}
