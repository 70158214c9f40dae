/*
 * Tracks 35 achievements and shows a popup for each new one. Every frame it reads shared static
 * state on Player, LevelLogic and InGameGUI, and sets a slot in LevelLogic.unlockedAchieves when a
 * condition holds. It saves the unlock to PlayerPrefs and queues its 1-based id for display.
 * Update runs three steps in a fixed order: show queued popups, test conditions, then refresh the
 * running totals and threshold flags. Because of that order, a flag set by RecheckAchieves is
 * acted on by the monitor on the next frame, and a newly queued id is shown on the frame after it
 * is queued.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class Achievements : MonoBehaviour
{
	/// <summary>
	/// Equals the length of both lookup arrays below; ids run from 1 to 35 and map to array index
	/// id-1.
	/// </summary>
	public const int TOTAL_ACHIEVES = 35;

	/// <summary>
	/// Display text for each id at index id-1; "\n" breaks the label onto a second line and the
	/// leading spaces are part of the shown text.
	/// </summary>
	private static readonly string[] achievementsArray = { "GET REKT", "GOT IT", "UNDEAD", "GOPRO", "SPEEDY", "GODSPEED", "GET STARTED", "PROPHET", "NOTICE ME", "WIGGLE WIGGLE\n   WIGGLE", "EASY WIN", "TOUGH STRING", "ALMOST", " LET'S DO\n BETTER", "ACHIEVEMENT", "NUGGET", "ALMOST THER", "MILLIONAIRE", "HALFWAY DONE", " NOVICE\n BOMBER", " EXPERT\n BOMBER", " MASTER\n BOMBER",
		" NOVICE\n MERCHANT", " EXPERT\n MERCHANT", " MASTER\n MERCHANT", " NOVICE\n GRABBER", " EXPERT\n GRABBER", " MASTER\n GRABBER", "YOLO", "KIMCHI", "SWAG", "AVID", "HOARDER", "MELTED", "MASTER OF\nGRAVITY" };

	/// <summary>
	/// Scale choice for each id, in the same order as the names: 1, 2 or 3 picks one of the three
	/// label scales in ShowAchievement. For example, id 9 "NOTICE ME" has style 2 and gets scale
	/// (60, 60, 1).
	/// </summary>
	private static int[] achieveTextStyles = { 1, 1, 1, 1, 1, 1, 3, 1, 2, 3, 2, 3, 1, 3, 3, 1, 3, 2, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 1, 1, 1, 1, 1, 1, 3 };

	private int achieveToShow = 0;

	/// <summary>
	/// Style 1 gives the largest label, for short names; style 3 gives the smallest, for the
	/// two-line names.
	/// </summary>
	private Vector3 textStyleOne = new Vector3(70f, 70f, 1f);
	private Vector3 textStyleTwo = new Vector3(60f, 60f, 1f);
	private Vector3 textStyleThree = new Vector3(50f, 55f, 1f);

	/// <summary>
	/// Start positions for the popup: y 95 during play, y 135 while the results screen is up.
	/// </summary>
	private Vector3 popupObjPoxY1 = new Vector3(-600f, 95f, -3.05f);
	private Vector3 popupObjPoxY2 = new Vector3(-600f, 135f, -3.05f);
	
	private GameObject preload;
	private GameObject achievePanel;
	private Transform achieveTextObj;
	private UILabel achieveTextLabel;
	
	/// <summary>
	/// Queue of 1-based ids waiting to be shown; the monitor appends to it and WFS removes from it.
	/// </summary>
	public List<int> achieveBuffer = new List<int>();
	private AchieveMenu achieveMenu;
	/// <summary>
	/// The id that the next finished WFS timer removes from the queue.
	/// </summary>
	private int nextAchieveInBuffer = 0;
	/// <summary>
	/// Armed by each unlock and by WFS while ids remain, and cleared when a popup starts.
	/// </summary>
	private bool timeToShowNextAchieve = false;
	
	private Transform hideHint;
	private InGameGUI inGameGui;
	
	/// <summary>
	/// One-shot guards for the results-screen work in RecheckAchieves; nothing in this class sets
	/// them back to false.
	/// </summary>
	private bool recheckPointsInEachLevel;
	private bool recheckTotalPoints;

	/// <summary>
	/// Saved score for each of the 21 levels; index i holds level i+1.
	/// </summary>
	public float[] levelPoints = new float[21];

	/// <summary>
	/// Lifetime totals, loaded in Start and written back to PlayerPrefs after every change.
	/// </summary>
	private static int TOTAL_SHIP_CRASHED = 0;
	private static float TOTAL_POINTS_GAINED = 0f;
	private static int TOTAL_DISCS_DELIVERED = 0;

	/// <summary>
	/// Threshold flags set by RecheckAchieves and read by AchievementMonitor on the following
	/// frame.
	/// </summary>
	private bool a_goldInAllLevels = false;
	private bool a_platinumInAllLevels = false;
	private bool a_millionTotalPoints = false;
	private bool a_10milTotalPoints = false;
	private bool a_50milTotalPoints = false;
	private bool a_100milTotalPoints = false;
	private bool a_10timesCrashed = false;
	private bool a_100timesCrashed = false;
	private bool a_1000timesCrashed = false;
	private bool a_10discsDelivered = false;
	private bool a_100discsDelivered = false;
	private bool a_1000discsDelivered = false;

	/// <summary>
	/// Kept across sessions through the red, green and blue laser keys in PlayerPrefs.
	/// </summary>
	private bool wasRedLaserCollided = false;
	private bool wasGreenLaserCollided = false;
	private bool wasBlueLaserCollided = false;

	private bool a_allLasersCollided = false;

	/// <summary>
	/// Counted from the 21 saved level scores when the results screen first appears; they start at
	/// 0 until then.
	/// </summary>
	private int totalGoldMedals = 0;
	private int totalPlatMedals = 0;

	/// <summary>
	/// Index into NGooglePlayServices.ACHIEVE_ID that advances in step with unlockedAchieves.
	/// </summary>
	private	int googleAchieveCounter = 0;

	void Start ()
	{
		// The popup panel is this object; the label is a child, while the info panel and InGameGUI
		// are on the parent.
		achievePanel = this.gameObject;
		achieveTextObj = transform.Find("_lbl_achieve");
		achieveTextLabel = achieveTextObj.GetComponent<UILabel>();
		hideHint = transform.parent.Find("Panel INFO"); 
		inGameGui = transform.parent.GetComponent<InGameGUI>();

		// PlayerPrefs returns 0 for a missing number key, so a first run starts every counter at
		// zero.
		TOTAL_SHIP_CRASHED = PlayerPrefs.GetInt("total_ship_crashed"); 
		TOTAL_POINTS_GAINED = PlayerPrefs.GetFloat("total_points_gained"); 
		TOTAL_DISCS_DELIVERED = PlayerPrefs.GetInt("total_discs_delivered");
		recheckPointsInEachLevel = false;
		recheckTotalPoints = false;

		// Each laser key must already hold text that bool.Parse accepts ("true" or "false"); any
		// other text makes Parse throw and stops Start here.
		wasRedLaserCollided = bool.Parse(PlayerPrefs.GetString("red_laser_collide"));
		wasGreenLaserCollided = bool.Parse(PlayerPrefs.GetString("green_laser_collide"));
		wasBlueLaserCollided = bool.Parse(PlayerPrefs.GetString("blue_laser_collide"));

		// Reports every slot that is already unlocked, so unlocks saved earlier reach Google Play
		// once the user is signed in.
		CheckGooglePlayAchieves();
	}

	/// <summary>
	/// The order matters: the buffer is shown before new unlocks are tested, and totals are
	/// refreshed last.
	/// </summary>
	void Update () 
	{
		AchievementBuffer(); 
		AchievementMonitor(); 
		RecheckAchieves();
	}

	// ------------------------------------------

	void AchievementMonitor() 
	{
		// get rekt
		if(!LevelLogic.unlockedAchieves[0] && Player.shipCrashedTimes == 1)
		{
			// Every block follows the same steps. It sets slot i first so the block cannot fire
			// again, queues id i+1, arms the popup, saves "achievement_<id>", and re-reports to
			// Google Play.
			LevelLogic.unlockedAchieves[0] = true;
			achieveBuffer.Add(1);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_1", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// got it
		if(!LevelLogic.unlockedAchieves[1] && LevelLogic.containersCollected == 1) 
		{ 
			// Fires on the first collected container, since the count must be exactly 1.
			LevelLogic.unlockedAchieves[1] = true;
			achieveBuffer.Add(2);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_2", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// undead
		if (!LevelLogic.unlockedAchieves[2] && Player.shipCrashedTimes == 0 && InGameGUI.SHOW_RESULT && Application.loadedLevel >= 4) 
		{
			// Needs a results screen with no crash, in a scene whose index is at least 4.
			LevelLogic.unlockedAchieves[2] = true;
			achieveBuffer.Add(3);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_3", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// gopro
		if (!LevelLogic.unlockedAchieves[3] && Application.loadedLevel >= 5 && LevelLogic.difficulty == LevelLogic.DIFFICULTY.HARD && InGameGUI.SHOW_RESULT) 
		{
			// Needs a results screen on hard difficulty, in a scene whose index is at least 5.
			LevelLogic.unlockedAchieves[3] = true;
			achieveBuffer.Add(4);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_4", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// speedy
		if (!LevelLogic.unlockedAchieves[4] && Application.loadedLevel >= 3 && InGameGUI.SHOW_RESULT && LevelLogic.timeSinceStart <= 60f) 
		{
			// With timeSinceStart at 15, this block and the next both fire on the same frame, and
			// two ids are queued together.
			LevelLogic.unlockedAchieves[4] = true;
			achieveBuffer.Add(5);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_5", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// godspeed
		if (!LevelLogic.unlockedAchieves[5] && InGameGUI.SHOW_RESULT && LevelLogic.timeSinceStart <= 20f) 
		{
			// Unlike SPEEDY, this one has no scene-index bound.
			LevelLogic.unlockedAchieves[5] = true;
			achieveBuffer.Add(6);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_6", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// get started
		if (!LevelLogic.unlockedAchieves[6] && InGameGUI.SHOW_RESULT) 
		{
			// Fires on the first results screen of any scene.
			LevelLogic.unlockedAchieves[6] = true;
			achieveBuffer.Add(7);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_7", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// prophet
		if (!LevelLogic.unlockedAchieves[7] && InGameGUI.SHOW_RESULT && Application.loadedLevel == 21) 
		{
			LevelLogic.unlockedAchieves[7] = true;
			achieveBuffer.Add(8);
			timeToShowNextAchieve = true;
			// Also sets the separate golden_ship key alongside the achievement key.
			PlayerPrefs.SetString("golden_ship", "true"); // alternate 
			PlayerPrefs.SetString("achievement_8", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// notice me
		if (!LevelLogic.unlockedAchieves[8] && Player.collideMagnetto) 
		{
			// Player.collideMagnetto is a collision flag on Player.
			LevelLogic.unlockedAchieves[8] = true;
			achieveBuffer.Add(9);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_9", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// wiggle wiggle wiggle
		if (!LevelLogic.unlockedAchieves[9] && Player.collideRotator) 
		{
			// Player.collideRotator is a collision flag on Player, read here the same way.
			LevelLogic.unlockedAchieves[9] = true;
			achieveBuffer.Add(10);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_10", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// easy win
		if (!LevelLogic.unlockedAchieves[10] && Application.loadedLevel >= 3 && inGameGui.totalPoints >= 200000) 
		{
			// Scores are tested against this run's InGameGUI total. For example, 260000 in scene 5
			// meets this check, the 250000 check and the 190000 check, so all three fire on the
			// same frame.
			LevelLogic.unlockedAchieves[10] = true;
			achieveBuffer.Add(11);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_11", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// tough string
		if (!LevelLogic.unlockedAchieves[11] && Application.loadedLevel >= 3 && inGameGui.totalPoints >= 250000) 
		{
			LevelLogic.unlockedAchieves[11] = true;
			achieveBuffer.Add(12);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_12", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// almost
		if (!LevelLogic.unlockedAchieves[12] && Player.collideStartPlatWithDisc) 
		{
			// Triggered by Player.collideStartPlatWithDisc.
			LevelLogic.unlockedAchieves[12] = true;
			achieveBuffer.Add(13);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_13", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// lets do better
		if (!LevelLogic.unlockedAchieves[13] && InGameGUI.restartPressed) 
		{
			// Triggered by InGameGUI.restartPressed.
			LevelLogic.unlockedAchieves[13] = true;
			achieveBuffer.Add(14);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_14", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// achievment
		if(!LevelLogic.unlockedAchieves[14]) 
		{
			// Fires once ten or more slots are true, so unlocks that land together and jump past
			// ten, or saved progress above ten, still grant it.
			if (LevelLogic.unlockedAchieves.Where(c => c == true).Count() >= 10) 
			{
				LevelLogic.unlockedAchieves[14] = true;
				achieveBuffer.Add(15);
				timeToShowNextAchieve = true;
				PlayerPrefs.SetString("achievement_15", "true");
				PlayerPrefs.Save();
				CheckGooglePlayAchieves();
			}
		}

		// nugget
		if (!LevelLogic.unlockedAchieves[15] && Application.loadedLevel >= 5 && inGameGui.totalPoints >= 190000)
		{
			// The lowest score bound of the three, but only from scene index 5 onward.
			LevelLogic.unlockedAchieves[15] = true;
			achieveBuffer.Add(16);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_16", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// almost there
		if (!LevelLogic.unlockedAchieves[16] && a_goldInAllLevels && InGameGUI.SHOW_RESULT) 
		{
			// a_goldInAllLevels is only set on a results screen, so this block waits for the next
			// results screen. It also sets the golden_key key.
			LevelLogic.unlockedAchieves[16] = true;
			achieveBuffer.Add(17);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("golden_key", "true"); // alternate 
			PlayerPrefs.SetString("achievement_17", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// millionaire
		if (!LevelLogic.unlockedAchieves[17] && a_millionTotalPoints)
		{
			// a_millionTotalPoints comes from the lifetime point total built up in
			// RecheckAchieves.
			LevelLogic.unlockedAchieves[17] = true;
			achieveBuffer.Add(18);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_18", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// halfway done
		if (!LevelLogic.unlockedAchieves[18] && Application.loadedLevel == 11)
		{
			// Fires as soon as scene index 11 is loaded, with no results-screen condition.
			LevelLogic.unlockedAchieves[18] = true;
			achieveBuffer.Add(19);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_19", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// novice bomber
		if (!LevelLogic.unlockedAchieves[19] && a_10timesCrashed)
		{
			// The three bomber blocks read flags that the lifetime crash counter sets at 10, 100
			// and 1000.
			LevelLogic.unlockedAchieves[19] = true;
			achieveBuffer.Add(20);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_20", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// expert bomber
		if (!LevelLogic.unlockedAchieves[20] && a_100timesCrashed)
		{
			LevelLogic.unlockedAchieves[20] = true;
			achieveBuffer.Add(21);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_21", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// master bomber
		if (!LevelLogic.unlockedAchieves[21] && a_1000timesCrashed)
		{
			LevelLogic.unlockedAchieves[21] = true;
			achieveBuffer.Add(22);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_22", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// novice merchant
		if (!LevelLogic.unlockedAchieves[22] && a_10milTotalPoints)
		{
			// The three merchant blocks read the 10, 50 and 100 million point flags.
			LevelLogic.unlockedAchieves[22] = true;
			achieveBuffer.Add(23);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_23", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// expert merchant
		if (!LevelLogic.unlockedAchieves[23] && a_50milTotalPoints)
		{
			LevelLogic.unlockedAchieves[23] = true;
			achieveBuffer.Add(24);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_24", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// master merchant
		if (!LevelLogic.unlockedAchieves[24] && a_100milTotalPoints)
		{
			LevelLogic.unlockedAchieves[24] = true;
			achieveBuffer.Add(25);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_25", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// novice grabber
		if (!LevelLogic.unlockedAchieves[25] && a_10discsDelivered)
		{
			// The three grabber blocks read flags that the lifetime disc total sets at 10, 100 and
			// 1000.
			LevelLogic.unlockedAchieves[25] = true;
			achieveBuffer.Add(26);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_26", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// expert grabber
		if (!LevelLogic.unlockedAchieves[26] && a_100discsDelivered)
		{
			LevelLogic.unlockedAchieves[26] = true;
			achieveBuffer.Add(27);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_27", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// master grabber
		if (!LevelLogic.unlockedAchieves[27] && a_1000discsDelivered)
		{
			LevelLogic.unlockedAchieves[27] = true;
			achieveBuffer.Add(28);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_28", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// yolo
		if (!LevelLogic.unlockedAchieves[28] && Player.shipCrashedTimes == 0 && LevelLogic.containersCollected == 4 && InGameGUI.SHOW_RESULT)
		{
			// Together with the next two blocks, this needs a crash-free results screen with
			// exactly 4, 5 or 6 containers. A run with 5 containers unlocks only KIMCHI.
			LevelLogic.unlockedAchieves[28] = true;
			achieveBuffer.Add(29);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_29", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// kimchi
		if (!LevelLogic.unlockedAchieves[29] && Player.shipCrashedTimes == 0 && LevelLogic.containersCollected == 5 && InGameGUI.SHOW_RESULT)
		{
			LevelLogic.unlockedAchieves[29] = true;
			achieveBuffer.Add(30);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_30", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// swag
		if (!LevelLogic.unlockedAchieves[30] && Player.shipCrashedTimes == 0 && LevelLogic.containersCollected == 6 && InGameGUI.SHOW_RESULT)
		{
			LevelLogic.unlockedAchieves[30] = true;
			achieveBuffer.Add(31);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_31", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// avid
		if (!LevelLogic.unlockedAchieves[31] && totalGoldMedals >= 10)
		{
			// totalGoldMedals counts levels scoring more than 100000, so this needs ten such
			// levels.
			LevelLogic.unlockedAchieves[31] = true;
			achieveBuffer.Add(32);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_32", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// hoarder 
		if (!LevelLogic.unlockedAchieves[32] && totalPlatMedals >= 10)
		{
			LevelLogic.unlockedAchieves[32] = true;
			achieveBuffer.Add(33);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_33", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// melted
		if (!LevelLogic.unlockedAchieves[33] && wasRedLaserCollided && wasGreenLaserCollided && wasBlueLaserCollided)
		{
			// The three laser flags can come from different sessions, because each one is restored
			// from PlayerPrefs.
			LevelLogic.unlockedAchieves[33] = true;
			achieveBuffer.Add(34);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("achievement_34", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

		// Master of gravity
		if (!LevelLogic.unlockedAchieves[34] && totalPlatMedals >= 21)
		{
			// 21 equals the number of levels the medal loop counts, so every level must be
			// platinum. It also sets the golden_shield key and queues TOTAL_ACHIEVES as id 35.
			LevelLogic.unlockedAchieves[34] = true;
			achieveBuffer.Add(TOTAL_ACHIEVES);
			timeToShowNextAchieve = true;
			PlayerPrefs.SetString("golden_shield", "true"); // alternate 
			PlayerPrefs.SetString("achievement_35", "true");
			PlayerPrefs.Save();
			CheckGooglePlayAchieves();
		}

	} // Monitor END

	// ------------------------------------------

	void AchievementBuffer()
	{
		// Only runs when armed, so the queue is not re-shown on every frame.
		if (timeToShowNextAchieve)
		{
			// Walks every queued id in one frame: each one starts its own popup coroutine, and
			// nextAchieveInBuffer is left holding the last id.
			foreach (int item in achieveBuffer)
			{
				nextAchieveInBuffer = item;
				AchievementToShow(nextAchieveInBuffer);
			}
		}
	}

	// ------------------------------------------

	void AchievementToShow(int _achieveToShow)
	{

		achieveToShow = _achieveToShow;
		// The id is 1-based, so id-1 indexes both arrays; an id outside 1 to 35 would go out of
		// range.
		StartCoroutine(ShowAchievement(achieveTextStyles[achieveToShow-1], achievementsArray[achieveToShow-1]));
		
	}

	// ------------------------------------------

	IEnumerator ShowAchievement(int _textStyle, string _achieveText)
	{
		// Disarms the buffer at once, since the coroutine runs up to its first yield inside the
		// caller's frame.
		timeToShowNextAchieve = false;

		// A style outside 1 to 3 matches no case, and the label keeps its previous scale.
		switch (_textStyle)
		{
			case 1:
				achieveTextObj.localScale = textStyleOne;
			break;
			case 2:
				achieveTextObj.localScale = textStyleTwo;
			break;
			case 3:
				achieveTextObj.localScale = textStyleThree;
			break;
		}

		achieveTextLabel.text = _achieveText;
		
		// Hides the info panel during the popup; nothing in this class shows it again.
		hideHint.gameObject.active = false;

		// The results screen uses a higher start point and its own pair of tween events; both
		// events are started in the same call.
		if (!InGameGUI.SHOW_RESULT)
		{
			achievePanel.transform.localPosition = popupObjPoxY1;
			iTweenEvent.GetEvent(achievePanel, "Start anime").Play(); // анимация появления
			iTweenEvent.GetEvent(achievePanel, "Back anime").Play(); // анимация исчезновения
		}
		else if (InGameGUI.SHOW_RESULT == true)
		{
			achievePanel.transform.localPosition = popupObjPoxY2; 
			iTweenEvent.GetEvent(achievePanel, "Start anime2").Play(); 
			iTweenEvent.GetEvent(achievePanel, "Back anime2").Play(); 
		}

		// Starts a separate 3-second timer that advances the queue.
		StartCoroutine(WFS(3f));

		yield return new WaitForEndOfFrame();
	}

	// ------------------------------------------

	IEnumerator WFS(float _secToWait)
	{
		// WaitForSeconds uses scaled time, so a time scale of 0 holds the queue here.
		yield return new WaitForSeconds(_secToWait);

		// List.Remove drops only the first matching id and does nothing if that id is already
		// gone.
		achieveBuffer.Remove(nextAchieveInBuffer);

		// Re-arms the buffer so AchievementBuffer shows the remaining ids on the next frame.
		if (achieveBuffer.Count > 0)
		{
			timeToShowNextAchieve = true;
		}
	}

	// ------------------------------------------

	void RecheckAchieves()
	{
		// The medal and point work below runs once per component lifetime, on the first results
		// screen.
		if (InGameGUI.SHOW_RESULT)
		{
			// проверка что все уровни кожаны золотом или платиной
			if (!recheckPointsInEachLevel)
			{
				for (int i = 0; i < 21; i++)
				{
					// Reads keys "total_points_in_lvl_1" through "total_points_in_lvl_21"; a
					// missing key reads as 0.
					levelPoints[i] = PlayerPrefs.GetFloat("total_points_in_lvl_" + (i+1));
					
					// Gold needs more than 100000 and platinum at least 160000. For example,
					// 160000 adds one to both counts.
					if (levelPoints[i] > 100000f)
						totalGoldMedals += 1;

					if (levelPoints[i] >= 160000f)
						totalPlatMedals += 1;
				}

				// All() looks at all 21 entries, so one low level keeps the flag false.
				if (levelPoints.All(x => x >= 100000))
				{
					a_goldInAllLevels = true;
				}

				if (levelPoints.All(x => x >= 160000))
				{
					a_platinumInAllLevels = true;
				}

				recheckPointsInEachLevel = true;
			}

			// проверка количества очкав всего
			if (!recheckTotalPoints)
			{
				// Adds this run's score to the lifetime total once; the guard stops the same score
				// being added on every frame of the results screen.
				TOTAL_POINTS_GAINED += inGameGui.totalPoints;
				PlayerPrefs.SetFloat("total_points_gained", TOTAL_POINTS_GAINED); PlayerPrefs.Save();

				if (TOTAL_POINTS_GAINED >= 1000000)
				{
					a_millionTotalPoints = true;
				}

				if (TOTAL_POINTS_GAINED >= 10000000)
				{
					a_10milTotalPoints = true;
				}

				if (TOTAL_POINTS_GAINED >= 50000000)
				{
					a_50milTotalPoints = true;
				}

				if (TOTAL_POINTS_GAINED >= 100000000)
				{
					a_100milTotalPoints = true;
				}

				recheckTotalPoints = true;
			}
		}

		// Player.playerCrashed is a one-shot signal that is consumed and cleared at the end of
		// this block.
		if (Player.playerCrashed) 
		{
			// Crashes are counted only while the master bomber slot, unlockedAchieves[21], is still false.
			if (!LevelLogic.unlockedAchieves[21]) // если мастер бомбера не получен, то считать разбившиеся корабли
			{
				TOTAL_SHIP_CRASHED += 1;
				PlayerPrefs.SetInt("total_ship_crashed", TOTAL_SHIP_CRASHED); PlayerPrefs.Save();
				
				if (TOTAL_SHIP_CRASHED >= 10)
				{
					a_10timesCrashed = true;
				}

				if (TOTAL_SHIP_CRASHED >= 100)
				{
					a_100timesCrashed = true;
				}

				if (TOTAL_SHIP_CRASHED >= 1000)
				{
					a_1000timesCrashed = true;
				}
			}

			// Laser hits are recorded only until slot 33 unlocks; each one is saved first and then
			// read back into its field.
			if (!LevelLogic.unlockedAchieves[33])
			{
				if (Player.collideRedLaser)
				{
					PlayerPrefs.SetString("red_laser_collide", "true"); PlayerPrefs.Save();
					wasRedLaserCollided = bool.Parse(PlayerPrefs.GetString("red_laser_collide"));
				}

				if (Player.collideGreenLaser)
				{
					PlayerPrefs.SetString("green_laser_collide", "true"); PlayerPrefs.Save();
					wasGreenLaserCollided = bool.Parse(PlayerPrefs.GetString("green_laser_collide"));
				}

				if (Player.collideBlueLaser)
				{
					PlayerPrefs.SetString("blue_laser_collide", "true"); PlayerPrefs.Save();
					wasBlueLaserCollided = bool.Parse(PlayerPrefs.GetString("blue_laser_collide"));
				}
			}

			// Clearing the flag makes each crash count once.
			Player.playerCrashed = false;
		}

		// Adds the containers gained since the last signal, then zeroes that count and the flag so
		// the same containers are not added twice.
		if (Player.newDiscGET) // если только что был получен диск, то добавить его к заработанному количеству
		{
			TOTAL_DISCS_DELIVERED += LevelLogic.containersGot;
			LevelLogic.containersGot = 0;
			PlayerPrefs.SetInt("total_discs_delivered", TOTAL_DISCS_DELIVERED); PlayerPrefs.Save();

			if (TOTAL_DISCS_DELIVERED >= 10)
			{
				a_10discsDelivered = true;
			}

			if (TOTAL_DISCS_DELIVERED >= 100)
			{
				a_100discsDelivered = true;
			}

			if (TOTAL_DISCS_DELIVERED >= 1000)
			{
				a_1000discsDelivered = true;
			}

			Player.newDiscGET = false;
		}
	} // RecheckAchieves END

	// ------------------------------------------
	void CheckGooglePlayAchieves() // выдать ачивки игрокам в gp
	{
		// Does nothing when the user is not signed in; the next unlock or the next Start call
		// tries again.
		if(Social.localUser.authenticated)
		{
			// Re-sends every unlocked slot, not just the new one, so ACHIEVE_ID needs an entry for
			// each slot index.
			foreach (var achieve in LevelLogic.unlockedAchieves)
			{
				if (achieve)
				{
					// Progress 100.0 marks the achievement fully earned; the result callback is
					// ignored.
					Social.ReportProgress(NGooglePlayServices.ACHIEVE_ID[googleAchieveCounter], 100.0, success => { });
				}

				googleAchieveCounter += 1;
			}

			// Reset so the next call starts again at index 0.
			googleAchieveCounter = 0;
		}
	}
}
