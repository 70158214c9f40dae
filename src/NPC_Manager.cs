/*
 * Creates and redeems promo codes stored as Parse objects of class PromoCodes, where a code is the
 * object's id. Start polls every second for inspector trigger flags (generate, check, list) and
 * for results that asynchronous Parse callbacks leave in stateToReport and unlockName. It then
 * reports those results and turns them into InGameShop unlocks. A redeemed code records the
 * scrambled id of the device that used it, so that device can restore the code and other devices
 * are refused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;

public class NPC_Manager : MonoBehaviour
{
	public int amountOfCodesToGenerate;
	public string unlock;
	public bool generateCodes;
	
	public string codeToCheck;

	public bool checkCodeNow;

	/// <summary>
	/// Holds the NCryptor form of the Android secure id, or the fixed "testID" on other platforms;
	/// it is stored in and compared with each code's DeviceID.
	/// </summary>
	private string deviceID;

	private string unlockName;

	/// <summary>
	/// Result code written by the check callback and read by Start, where 0 means nothing is
	/// pending; values 1–8 select the messages in ReportState.
	/// </summary>
	private int stateToReport;

	public bool getPromocodes;

	private List<string> allPromoCodes = new List<string>();

	public UILabel lbl_promo;
	public UIInput input_promo;

	public bool debugMode = true;

	private InGameShop inGameShop;

	private string android_id = "test";

	IEnumerator Start ()
	{

		if (Application.platform == RuntimePlatform.Android) {
			deviceID = GetDeviceID ();
		} else {
		
			deviceID = "testID";
		}

		inGameShop = transform.parent.GetComponent<InGameShop> ();

		while (true) {
			
			if (generateCodes) {
				NPC_Write (amountOfCodesToGenerate, unlock);
				generateCodes = false;
	}

			if (checkCodeNow) {
				NPC_Check (codeToCheck);
				checkCodeNow = false;
			}

			if (stateToReport != 0) {
				ReportState (stateToReport);
				stateToReport = 0;
			}

			// unlockName starts as null, which differs from string.Empty, so the first pass calls
			// UnlockGameFeature(null); that matches no name and only resets the field.
			if (unlockName != string.Empty) {
				UnlockGameFeature ( unlockName);
				unlockName = string.Empty;
			}

			if (getPromocodes) {
				GetPromoCodes ();
				getPromocodes = false;
			}

			yield return new WaitForSeconds (1f);
			
		}
		
		
	}
	
	/// <summary>
	/// Each code is a new object with Unlock set to the feature name, Redeemed set to false and an
	/// empty DeviceID. Its object id, assigned by Parse on save, is the code that users type.
	/// </summary>
	void NPC_Write (int _amount, string _unlockName)
	{
		if (_amount != 0 && _unlockName != string.Empty) {
			for (int i = 0; i < amountOfCodesToGenerate; i++) {
				
				ParseObject codeObject = new ParseObject ("PromoCodes");
				codeObject ["Unlock"] = _unlockName;
				codeObject ["Redeemed"] = false;
				codeObject ["DeviceID"] = string.Empty;
				codeObject.SaveAsync ();
			
	}
			// Saves are started without waiting, so state 1 is reported before they finish.
			ReportState (1);

		} else {
			ReportState (2);
		}
		}

	void GetPromoCodes () {
		ParseQuery<ParseObject> query = ParseObject.GetQuery ("PromoCodes");
		query.FindAsync ().ContinueWith (t => {
			IList<ParseObject> play = (IList<ParseObject>)t.Result;
			allPromoCodes.Clear ();
			Debug.Log ("Total amount of promo codes: " + play.Count);
			foreach (ParseObject item in play) {
				allPromoCodes.Add (item.ObjectId);
	}

			Debug.Log (string.Join ("\n", allPromoCodes.ToArray ()));

		} );
	}

	/// <summary>
	/// Outcomes are: empty code → 7, no network → 8, unredeemed → 3 and claimed for this device,
	/// redeemed by this device → 4, redeemed elsewhere → 5, lookup failure or unknown id → 6. Only
	/// 3 and 4 set unlockName.
	/// </summary>
	void NPC_Check (string _code)
	{
if (_code != string.Empty) {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				ParseQuery<ParseObject> query = ParseObject.GetQuery ("PromoCodes");
				// The callback only stores stateToReport and unlockName; Start reports them and
				// applies the unlock on its next pass.
				query.GetAsync (_code).ContinueWith (t => {
					try {
						ParseObject codeObject = t.Result;

						if (! codeObject.Get<bool> ("Redeemed")) {
							
							codeObject ["Redeemed"] = true;
							codeObject ["DeviceID"] = deviceID;
							codeObject.SaveAsync ();
							
							stateToReport = 3;
							
							unlockName = codeObject.Get<string> ("Unlock");
							
							
						} else if (codeObject.Get<bool> ("Redeemed") && codeObject.Get<string> ("DeviceID") == deviceID) {
							
							stateToReport = 4;
							unlockName = codeObject.Get<string> ("Unlock");
							
						} else {
							stateToReport = 5;
						}
					} catch {
						
						stateToReport = 6;
						
					}
					
					
					
				});
				
	} else {
				ReportState (8);
			}
		} else {
			ReportState (7);
		}
		
		}

	string GetDeviceID ()
	{

		// Reads Settings.Secure android_id through the JNI bridge, using the current activity's
		// content resolver; Start calls this only on Android.
		AndroidJavaClass up = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject> ("getContentResolver");
		AndroidJavaClass secure = new AndroidJavaClass ("android.provider.Settings$Secure");
		android_id = secure.CallStatic<string> ("getString", contentResolver, "android_id");

		// Crypt is deterministic, so the same device always yields the same string for the
		// DeviceID comparison.
		string androidIdToReturn = NCryptor.Crypt (android_id);

		return(androidIdToReturn);
	}

	/// <summary>
	/// With debugMode on, messages go to the console; otherwise they go to lbl_promo with a colour
	/// tag. Unknown values show nothing, and case 1 quotes the unlock field rather than a
	/// parameter.
	/// </summary>
	void ReportState (int _case) {
		if (debugMode) {
			switch (_case) {
			case 1: 
				Debug.Log ("Succesfully created " + amountOfCodesToGenerate + " promo codes with \"" + unlock + "\" name.");
				break;
			case 2: 
				Debug.Log ("Seems you haven't provided the amount or the unlock name!");
				break;
			case 3: 
				Debug.Log ("Code succesfully redeemed!");
				break;
			case 4: 
				Debug.Log ("You succesfully restored your promo code!");
				break;
			case 5:
				Debug.Log ("Sorry, the code you have entered was already redeemed!");
				break;
			case 6:
				Debug.Log ("Sorry, the code you have entered is invalid!");
				break;
			case 7:
				Debug.Log ("Error. Please provide the code to check!");
				break;
			case 8:
				Debug.Log ("Error. No internet connection!");
				break;
}
	}	

	
		if (! debugMode) {
			switch (_case) {
			case 1: 
				lbl_promo.text = "[FFFF00]Succesfully created " + amountOfCodesToGenerate + " promo codes with \"" + unlock + "\" name.";
				break;
			case 2: 
				lbl_promo.text = "[FFFF00]Seems you haven't provided the amount or the unlock name!";
				break;
			case 3: 
				lbl_promo.text = "[FFFF00]Code succesfully redeemed!";
				break;
			case 4: 
				lbl_promo.text = "[FFFF00]You succesfully restored your promo code!";
				break;
			case 5:
				lbl_promo.text = "[FFFF00]Sorry, the code you have entered was already redeemed!";
				break;
			case 6:
				lbl_promo.text = "[FFFF00]Sorry, the code you have entered is invalid!";
				break;
			case 7:
				lbl_promo.text = "[FFFF00]Error. Please provide the code to check!";
				break;
			case 8:
				lbl_promo.text = "[FFFF00]Error. No internet connection!";
				break;
			}
		}
	}

	void RedeemCode () {
		NPC_Check (input_promo.text);
	}

	/// <summary>
	/// Names that are not listed are ignored. golden_ship, golden_key, golden_shield and
	/// unlock_levels match the NStoreAssets SKUs, while no_ads does not match SKU_REMOVE_ADS.
	/// </summary>
	void UnlockGameFeature (string _unlockName) {


		if (_unlockName == "no_ads") { // Unlock ADS
			inGameShop.LetsUnlockADS ();

		} else if (_unlockName == "golden_ship") { // Unlock GoldenShip
			inGameShop.LetsUnlockGoldenShip ();

		} else if (_unlockName == "golden_key") { // Unlock GoldenKey
			inGameShop.LetsUnlockGoldenKey ();

		} else if (_unlockName == "golden_shield") { // Unlock GoldenShield
			inGameShop.LetsUnlockGoldenShield ();

		} else if (_unlockName == "unlock_levels") { // Unlock all Levels
			inGameShop.LetsUnlockAllLevels ();

		} else if (_unlockName == "test_features") { // Uncheck RateView; GodMode
			Testing ();

		} else if (_unlockName == "dev_panel") { // Unlock DevPanel
			DevPanel ();

		}
	}

	void Testing () {
		MainMenu.ALREADY_RATED = false;
		InGameShop.GOD_MODE = true;
	}

	void DevPanel () {
		MainMenu.SHOW_DEV_PANEL = true;
	}
}
