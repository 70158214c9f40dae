// Stand-in for Google Play Games (GooglePlayGames; a sign-in service: not rebuilt). Activate makes it
// Social.Active; Authenticate signs in a local user; reported scores and achievement progress are
// kept in memory and the leaderboards asked for are recorded, for the host to read.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	/// <summary>The signed-in player of this machine; the host may set who that is.</summary>
	public class LocalPlayer : ILocalUser
	{
		public static string playerId = "g0123456789", playerName = "Local Player";
		public bool authenticated { get; internal set; }
		public string id { get { return authenticated ? playerId : ""; } }
		public string userName { get { return authenticated ? playerName : ""; } }
		public int signIns;

		public void Authenticate(Action<bool> callback)
		{
			signIns++;
			authenticated = true;
			callback(true);
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();
		readonly BasicApi.LocalPlayer player = new BasicApi.LocalPlayer();
		public readonly List<(string board, long score)> scores = new List<(string, long)>();
		public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		public readonly List<string> leaderboardsShown = new List<string>();

		internal static void Restart() { Instance = new PlayGamesPlatform(); }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return player; } }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			lock (scores) scores.Add((board, score));
			callback(player.authenticated);
		}

		public void ReportProgress(string achievementID, double value, Action<bool> callback)
		{
			progress[achievementID] = value;
			callback(player.authenticated);
		}

		public void ShowLeaderboardUI() { leaderboardsShown.Add(""); }
		public void ShowLeaderboardUI(string leaderboardId) { leaderboardsShown.Add(leaderboardId); }
	}
}
