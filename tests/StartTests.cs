using StandIn;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void J03_SaveDefaults()
	{
		Host.LoadScene(0, () => new GameObject("_PRELOAD").AddComponent<PlayerPrefsManager>());
		Assert.Equal("[FFFF00]EASY", PlayerPrefs.GetString("difficulty_level"));
		Assert.Equal("true", PlayerPrefs.GetString("show_intro"));
		Assert.Equal(0.15f, PlayerPrefs.GetFloat("music_volume"));
		for (int i = 1; i <= 35; i++) Assert.Equal("false", PlayerPrefs.GetString("achievement_" + i));

		// A later launch with saved progress and keys missing: only the missing per-key defaults come back.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("player_prefs", "true");
		PlayerPrefs.SetString("achievement_1", "true");
		PlayerPrefs.Save();
		Relaunch();
		Host.LoadScene(0, () => new GameObject("_PRELOAD").AddComponent<PlayerPrefsManager>());
		Assert.Equal("true", PlayerPrefs.GetString("achievement_1"));
		Assert.Equal("false", PlayerPrefs.GetString("golden_key"));
		Assert.Equal("true", PlayerPrefs.GetString("bloom"));
		Assert.False(PlayerPrefs.HasKey("difficulty_level"));
	}
}
