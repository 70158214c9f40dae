/*
 * Covers startup in scene 0 as built by Scenes.Preload: first-launch defaults, tester name, server
 * config, seeding of saved prefs and Play Games sign-in. LoadPreloadScene loads the scene and
 * steps five frames. Relaunch separates launches within a test, and prefs set before it are read
 * by the next load.
 */
using System.Net;
using System.Text;
using System.Threading;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using StandIn;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	void LoadPreloadScene(string configUrl = null)
	{
		Host.LoadScene(0, () => Scenes.Preload(configUrl));
		Host.Step(5);
	}

	static string NameInput() { return GameObject.Find("Input Name").GetComponent<UIInput>().text; }

	[Fact]
	public void J01_Startup()
	{
		LoadPreloadScene();
		Assert.True(Preload.GAME_STARTED);
		// Without a server config, adsCount is 5.
		Assert.Equal(5, Preload.adsCount);
		Assert.Equal("Enter your name:", NameInput());
		Assert.True(GameObject.Find("_PRELOAD").GetComponent<AudioSource>().isPlaying);

		// The TesterID message stores the name under tester_id.
		GameObject.Find("_PRELOAD").SendMessage("TesterID", "Ann");
		Assert.Equal("Ann", PlayerPrefs.GetString("tester_id"));

		// Next launch: the saved name wins over the Play Games name of a player already signed in.
		Relaunch();
		PlayGamesPlatform.Activate().localUser.Authenticate(ok => { });
		LoadPreloadScene();
		Assert.Equal("Ann", NameInput());
		Assert.Equal("Ann", Preload.testerID);
	}

	[Fact]
	public void J01_Startup_SignedInPlayerNamesTheTesterWhenNoNameWasSaved()
	{
		LocalPlayer.playerName = "Pilot";
		PlayGamesPlatform.Activate().localUser.Authenticate(ok => { });
		LoadPreloadScene();
		Assert.Equal("Pilot", Preload.testerID);
		Assert.Equal("Pilot", PlayerPrefs.GetString("tester_id"));
	}

	[Fact]
	public void J02_ServerConfig()
	{
		int requests = 0;
		// A loopback listener answers every request with the same config line and counts requests.
		using var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:18764/");
		listener.Start();
		var server = new Thread(() =>
		{
			try
			{
				while (true)
				{
					// Once listener.Stop runs, GetContext throws HttpListenerException, which ends
					// this loop. The thread is a background thread, so it cannot keep the process
					// alive.
					HttpListenerContext context = listener.GetContext();
					Interlocked.Increment(ref requests);
					byte[] body = Encoding.UTF8.GetBytes("ads=3 live=true adsToUse=adbuddiz killgame=true developer=true");
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
			}
			catch (HttpListenerException) { }
		}) { IsBackground = true };
		server.Start();

		LoadPreloadScene("http://127.0.0.1:18764/cfg/config.gb");
		Assert.Equal(1, requests);
		Assert.Equal(3, Preload.adsCount);
		Assert.True(Preload.isLive);
		Assert.True(Preload.showDevPanel);
		Assert.Equal(Preload.AD_NETWORK_TO_USE.ADBUDDIZ, Preload.adNetworkToUse);
		Assert.Equal("true", PlayerPrefs.GetString("kill_game"));
		// kill_game is saved now, but killGame stays false until the next launch.
		Assert.False(Preload.killGame);
		PlayerPrefs.Save();

		// The kill switch takes effect on the next launch; with the server config off nothing is fetched.
		Relaunch();
		LoadPreloadScene();
		Assert.True(Preload.killGame);
		Assert.Equal(5, Preload.adsCount);
		// No URL is given on this launch, so the request count stays 1 and adsCount returns to 5.
		Assert.Equal(1, requests);
		listener.Stop();
	}

	[Fact]
	public void J03_SaveDefaults()
	{
		LoadPreloadScene();
		Assert.Equal("[FFFF00]EASY", PlayerPrefs.GetString("difficulty_level"));
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("sound_volume"));
		Assert.Equal("false", PlayerPrefs.GetString("achievement_35"));
		Assert.Equal("true", PlayerPrefs.GetString("show_intro"));
		Assert.Equal("true", PlayerPrefs.GetString("bloom"));

		// Saved by a version before the golden key: the player's values stay, only the missing key is seeded.
		PlayerPrefs.DeleteAll();
		// The player_prefs marker makes startup treat prefs as already saved. Existing values
		// stay, and only the missing golden_key is seeded.
		PlayerPrefs.SetString("player_prefs", "true");
		PlayerPrefs.SetString("difficulty_level", "[FF0000]HARD");
		PlayerPrefs.SetString("bloom", "false");
		Relaunch();
		LoadPreloadScene();
		Assert.Equal("[FF0000]HARD", PlayerPrefs.GetString("difficulty_level"));
		Assert.Equal("false", PlayerPrefs.GetString("bloom"));
		Assert.Equal("false", PlayerPrefs.GetString("golden_key"));
	}

	[Fact]
	public void J04_SignIn()
	{
		Host.Reachability = NetworkReachability.NotReachable;
		LoadPreloadScene();
		Assert.Same(PlayGamesPlatform.Instance, Social.Active);
		Assert.False(NGooglePlayServices.UserLogged());
		Assert.False(NGooglePlayServices.InternetLive());

		Host.Reachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Assert.True(NGooglePlayServices.InternetLive());
		// Two loads while online still give exactly one sign-in.
		LoadPreloadScene();
		LoadPreloadScene();
		Assert.True(NGooglePlayServices.UserLogged());
		Assert.Equal(1, ((LocalPlayer)PlayGamesPlatform.Instance.localUser).signIns);
		// UserID is the crypted player ID, not the raw one.
		Assert.Equal(NCryptor.Crypt(LocalPlayer.playerId), NGooglePlayServices.UserID());
		Assert.NotEqual(LocalPlayer.playerId, NGooglePlayServices.UserID());
	}
}
