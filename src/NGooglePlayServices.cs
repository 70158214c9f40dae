/*
 * Holds the Google Play Games leaderboard and achievement identifiers and wraps sign-in. Start
 * activates the Play Games platform and, when a network route exists, begins authentication.
 * Static helpers report sign-in state, an encrypted player id and network reachability. The static
 * userAlreadyLogged flag stops later Start calls from repeating this once authentication has been
 * started.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Soomla;
using Soomla.Store;

public class NGooglePlayServices : MonoBehaviour {

	#region ---------------- LEADERBOARDS ---------------- //

	// Groups all Google Play Leaderboards
	public static string[] LEADERBOARD_ID = 
		new string[] {"YOUR_LEADERBOARD_ID_LEVEL_1", "YOUR_LEADERBOARD_ID_LEVEL_2", "YOUR_LEADERBOARD_ID_LEVEL_3", "YOUR_LEADERBOARD_ID_LEVEL_4", 
			"YOUR_LEADERBOARD_ID_LEVEL_5", "YOUR_LEADERBOARD_ID_LEVEL_6", "YOUR_LEADERBOARD_ID_LEVEL_7", "YOUR_LEADERBOARD_ID_LEVEL_8",
			"YOUR_LEADERBOARD_ID_LEVEL_9", "YOUR_LEADERBOARD_ID_LEVEL_10", "YOUR_LEADERBOARD_ID_LEVEL_11", "YOUR_LEADERBOARD_ID_LEVEL_12",
			"YOUR_LEADERBOARD_ID_LEVEL_13", "YOUR_LEADERBOARD_ID_LEVEL_14", "YOUR_LEADERBOARD_ID_LEVEL_15", "YOUR_LEADERBOARD_ID_LEVEL_16",
			"YOUR_LEADERBOARD_ID_LEVEL_17", "YOUR_LEADERBOARD_ID_LEVEL_18", "YOUR_LEADERBOARD_ID_LEVEL_19", "YOUR_LEADERBOARD_ID_LEVEL_20",
			"YOUR_LEADERBOARD_ID_LEVEL_21"};

	public const string TOTAL_SCORES_ID = "YOUR_LEADERBOARD_ID_TOTAL_SCORES";

	/// <summary>
	/// These named constants hold the same strings as LEADERBOARD_ID, where LEVEL_n sits at index n
	/// − 1, so the two must be changed together.
	/// </summary>
	public const string LEVEL_1 = "YOUR_LEADERBOARD_ID_LEVEL_1";
	public const string LEVEL_2 = "YOUR_LEADERBOARD_ID_LEVEL_2";
	public const string LEVEL_3 = "YOUR_LEADERBOARD_ID_LEVEL_3";
	public const string LEVEL_4 = "YOUR_LEADERBOARD_ID_LEVEL_4";
	public const string LEVEL_5 = "YOUR_LEADERBOARD_ID_LEVEL_5";
	public const string LEVEL_6 = "YOUR_LEADERBOARD_ID_LEVEL_6";
	public const string LEVEL_7 = "YOUR_LEADERBOARD_ID_LEVEL_7";
	public const string LEVEL_8 = "YOUR_LEADERBOARD_ID_LEVEL_8";
	public const string LEVEL_9 = "YOUR_LEADERBOARD_ID_LEVEL_9";
	public const string LEVEL_10 = "YOUR_LEADERBOARD_ID_LEVEL_10";
	public const string LEVEL_11 = "YOUR_LEADERBOARD_ID_LEVEL_11";
	public const string LEVEL_12 = "YOUR_LEADERBOARD_ID_LEVEL_12";
	public const string LEVEL_13 = "YOUR_LEADERBOARD_ID_LEVEL_13";
	public const string LEVEL_14 = "YOUR_LEADERBOARD_ID_LEVEL_14";
	public const string LEVEL_15 = "YOUR_LEADERBOARD_ID_LEVEL_15";
	public const string LEVEL_16 = "YOUR_LEADERBOARD_ID_LEVEL_16";
	public const string LEVEL_17 = "YOUR_LEADERBOARD_ID_LEVEL_17";
	public const string LEVEL_18 = "YOUR_LEADERBOARD_ID_LEVEL_18";
	public const string LEVEL_19 = "YOUR_LEADERBOARD_ID_LEVEL_19";
	public const string LEVEL_20 = "YOUR_LEADERBOARD_ID_LEVEL_20";
	public const string LEVEL_21 = "YOUR_LEADERBOARD_ID_LEVEL_21";
	
	#endregion

	#region ---------------- ACHIEVEMENTS ---------------- //
	/// <summary>
	/// Holds thirty-five achievement ids indexed from 0, so achievement n is ACHIEVE_ID[n − 1].
	/// </summary>
	public static string[] ACHIEVE_ID = 
	new string[] {"YOUR_ACHIEVEMENT_ID_1", "YOUR_ACHIEVEMENT_ID_2", "YOUR_ACHIEVEMENT_ID_3", "YOUR_ACHIEVEMENT_ID_4", 
		"YOUR_ACHIEVEMENT_ID_5", "YOUR_ACHIEVEMENT_ID_6", "YOUR_ACHIEVEMENT_ID_7", "YOUR_ACHIEVEMENT_ID_8",
		"YOUR_ACHIEVEMENT_ID_9", "YOUR_ACHIEVEMENT_ID_10", "YOUR_ACHIEVEMENT_ID_11", "YOUR_ACHIEVEMENT_ID_12",
		"YOUR_ACHIEVEMENT_ID_13", "YOUR_ACHIEVEMENT_ID_14", "YOUR_ACHIEVEMENT_ID_15", "YOUR_ACHIEVEMENT_ID_16",
		"YOUR_ACHIEVEMENT_ID_17", "YOUR_ACHIEVEMENT_ID_18", "YOUR_ACHIEVEMENT_ID_19", "YOUR_ACHIEVEMENT_ID_20",
		"YOUR_ACHIEVEMENT_ID_21", "YOUR_ACHIEVEMENT_ID_22", "YOUR_ACHIEVEMENT_ID_23", "YOUR_ACHIEVEMENT_ID_24",
		"YOUR_ACHIEVEMENT_ID_25", "YOUR_ACHIEVEMENT_ID_26", "YOUR_ACHIEVEMENT_ID_27", "YOUR_ACHIEVEMENT_ID_28",
		"YOUR_ACHIEVEMENT_ID_29", "YOUR_ACHIEVEMENT_ID_30", "YOUR_ACHIEVEMENT_ID_31", "YOUR_ACHIEVEMENT_ID_32",
		"YOUR_ACHIEVEMENT_ID_33", "YOUR_ACHIEVEMENT_ID_34", "YOUR_ACHIEVEMENT_ID_35"};
	#endregion

	/// <summary>
	/// Static, so it survives scene loads for the life of the process. It is set only when
	/// authentication was started, so a Start that ran offline is retried by the next Start.
	/// </summary>
	private static bool userAlreadyLogged;



	void Start () {
		if (! userAlreadyLogged) {

			// Activation happens before the network check, so it still takes place offline.
			PlayGamesPlatform.DebugLogEnabled = false;
			PlayGamesPlatform.Activate();

		if (Application.internetReachability != NetworkReachability.NotReachable) {
				LogToGPlay ();
				userAlreadyLogged = true;
			}
		
		}
	}



	public static void LogToGPlay () {

		// Authentication is asynchronous: this returns at once and the callback runs later, so
		// UserLogged may still be false right after the call.
		Social.localUser.Authenticate((bool success) => {
			if (success) {
			
			}
		});
	}

	/// <summary>
	/// Reads the live state from the Play Games instance rather than userAlreadyLogged, which only
	/// records that sign-in was attempted.
	/// </summary>
	public static bool UserLogged () {
		return PlayGamesPlatform.Instance.localUser.authenticated;
	}




	/// <summary>
	/// Returns the player id in NCryptor.Crypt form, the same deterministic scrambling used for
	/// device ids, so equal ids give equal strings.
	/// </summary>
	public static string UserID () {
		return NCryptor.Crypt (PlayGamesPlatform.Instance.localUser.id);
	}

	/// <summary>
	/// Reachability only says that a network route exists, not that any server answers. NParseEvent
	/// uses it as a gate before sending.
	/// </summary>
	public static bool InternetLive () {
		
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			return true;
		} else {
			
			return false;
		}
	}
}
