/*
 * Sends Parse analytics events for levels, movies and shop purchases. Each is sent only when a
 * network route exists and Preload.GAME_STARTED is set; otherwise the event is dropped.
 */
using UnityEngine;
using Parse;
using System.Collections.Generic;

public class NParseEvent : MonoBehaviour {

	public static void OnLevel (string _state) {

		if (NGooglePlayServices.InternetLive () && Preload.GAME_STARTED) {
		// Dimension keys, including the trailing ": " on Level and Difficulty, are sent exactly as
		// written.
		Dictionary <string, string> dimensions = new Dictionary<string, string> () { { "Level: ", Application.loadedLevel.ToString () }, 
			{ "Difficulty: ", LevelLogic.difficulty.ToString () },
			{ "Bloom", VisualEffects.EFFECTS_BLOOM.ToString ()},
				{ "No_ADS", InGameShop.UNLOCK_ADS.ToString ()},
				{"Version", Application.version}};
		// The event name is "Level_" plus the state, so OnLevel("Start") tracks "Level_Start"; the
		// returned task is not awaited.
		ParseAnalytics.TrackEventAsync ("Level_" + _state, dimensions);
	}
	}


	public static void OnMovie (string _state) {
		if (NGooglePlayServices.InternetLive () && Preload.GAME_STARTED) {
			Dictionary <string, string> dimensions = new Dictionary<string, string> () { {"Version", Application.version}};
			ParseAnalytics.TrackEventAsync (_state, dimensions);
		}
	}


	// ___Shop___
	public static void OnShop (string _item, string _price) {
		if (NGooglePlayServices.InternetLive () && Preload.GAME_STARTED) {
			Dictionary <string, string> dimensions = new Dictionary<string, string> () { { "Item", _item }, 
				{ "Price", _price } };
			ParseAnalytics.TrackEventAsync ("Bought", dimensions);
		}
	}

}
