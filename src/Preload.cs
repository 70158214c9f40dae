using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Text.RegularExpressions;
using GooglePlayGames;
using Parse;

/// <summary>
/// Runs first at startup; sets up static flags, the tester name, and the optional remote config
/// that picks ads and debug settings.
/// </summary>
public class Preload : MonoBehaviour 
{
	public enum AD_NETWORK_TO_USE {ADMOB, ADBUDDIZ, UNITYADS}
	public static AD_NETWORK_TO_USE adNetworkToUse;
	public UIInput inputPanel;
	public bool siteLock;
	public string gameHost = "http://mygame.com/game.unity3d";
	public string configUrl = "https://config.example/cfg/config.gb";
	public static bool useServerConfig;
	public bool turnServerConfig;
	public static  bool isLive;
	public static bool showDevPanel;
	public static bool killGame;
	public static int adsCount;
	public static bool GAME_STARTED;
	
	public static int CUR_LEVEL;
	
	public static string testerID = "Enter your name:";
	
	void Awake()
	{
		GAME_STARTED = true;
		useServerConfig = turnServerConfig;
		if(siteLock)SiteLock();
		// Default ad count, used when the server config is off or cannot be fetched.
		adsCount = 5;
		
		if (useServerConfig &&  NGooglePlayServices.InternetLive() && GAME_STARTED)
			StartCoroutine(ServerConfig());
	}
	
	void Start()
	{
		// A saved name takes the place of the placeholder prompt.
		if (PlayerPrefs.HasKey("tester_id")) testerID = PlayerPrefs.GetString("tester_id");
		
		inputPanel.activeColor = Color.green;
		inputPanel.text = testerID; // copy of entered text
		
		if (PlayerPrefs.GetString("kill_game") == "true") killGame = true;
		
		if (NGooglePlayServices.UserLogged()) 
		{
			// Uses the Play Games user name only when no real name was entered, and saves it for
			// later runs.
			if (inputPanel.text == "Enter your name:" || inputPanel.text == string.Empty)
			{
				testerID = PlayGamesPlatform.Instance.localUser.userName;
				TesterID(testerID);
			}
		}
		
		if (ParseUser.CurrentUser != null) ParseUser.LogOut();
	}
	
	void TesterID(string _testerId)
	{
		testerID = _testerId;
		PlayerPrefs.SetString("tester_id", testerID);
	}

	void SiteLock()
	{
		bool isAbuse=false;
		// Only acts in the web player; other platforms skip this check.
		if (Application.isWebPlayer)
		{   // if you are our site, then proceed! also can check for domain & absoluteURL!
			if (Application.srcValue != gameHost)  isAbuse=true;   	// A bloke has hotlinked (ie, stolen!) our game!! abort!! 
			if (string.Compare(Application.absoluteURL, gameHost, true) !=0) isAbuse=true; 	//  A bloke has stolen our game! our game has dropped onto their web site!! abort!!
			if (isAbuse)
			{
				Application.OpenURL("http://www.google.com");
			}
		}
	}
	
	IEnumerator ServerConfig()
	{
		WWW www = new WWW(configUrl);
		yield return www;		
		
		// Takes the first run of digits anywhere in the response as the ad count, whatever key it
		// belongs to; with no digits (or a failed download) the count is kept.
		string adsDelay = Regex.Match(www.text, @"\d+").Value;
		if (adsDelay != string.Empty) adsCount = int.Parse(adsDelay);
		
		if (www.text.Contains("live=true")) isLive = true;
		if (www.text.Contains("debug=true")) LevelLogic.DEBUG = true;
		if (www.text.Contains("developer=true")) showDevPanel = true;
		// Only saved here; killGame itself is read from prefs in Start, so it takes effect on the
		// next launch.
		if (www.text.Contains("killgame=true")) PlayerPrefs.SetString("kill_game", "true");
		
		// Checked in order, so if more than one entry is present the last match wins.
		if (www.text.Contains("adsToUse=admob")) adNetworkToUse = AD_NETWORK_TO_USE.ADMOB;
		if (www.text.Contains("adsToUse=adbuddiz")) adNetworkToUse = AD_NETWORK_TO_USE.ADBUDDIZ;
		if (www.text.Contains("adsToUse=unityads")) adNetworkToUse = AD_NETWORK_TO_USE.UNITYADS;
	}
}
