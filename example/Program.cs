// The engine's part of starting the game: loads the first scene (the _PRELOAD object and the
// tester-name input), steps frames for a few seconds and prints what the startup scripts did.
// An optional argument is a config URL: it switches the server config on and points it there.
using System;
using System.IO;
using StandIn;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "example-prefs-" + Guid.NewGuid().ToString("N") + ".json");
		Host.Reset(prefs);
		Host.LoadScene(0, () =>
		{
			UIInput input = new GameObject("Input Name").AddComponent<UIInput>();
			var preload = new GameObject("_PRELOAD");
			preload.AddComponent<PlayerPrefsManager>();
			Preload start = preload.AddComponent<Preload>();
			start.inputPanel = input;
			if (args.Length > 0)
			{
				start.configUrl = args[0];
				start.turnServerConfig = true;
			}
			preload.AddComponent<NGooglePlayServices>();
			preload.AddComponent<MenuButtons>().menuMusicClip = preload.AddComponent<AudioSource>();
		});
		Host.Run(3f);

		Console.WriteLine("Name input: " + GameObject.Find("Input Name").GetComponent<UIInput>().text);
		Console.WriteLine("Ad count: " + Preload.adsCount);
		Console.WriteLine("Ad network: " + Preload.adNetworkToUse);
		Console.WriteLine("Saved kill_game: " + PlayerPrefs.GetString("kill_game"));
		Console.WriteLine("Signed in: " + NGooglePlayServices.UserLogged());
		Console.WriteLine("Menu music playing: " + GameObject.Find("_PRELOAD").GetComponent<AudioSource>().isPlaying);
		File.Delete(prefs);
	}
}
