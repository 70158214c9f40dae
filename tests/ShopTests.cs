/*
 * Checks the shop, store purchases, restore, promo codes, ads and analytics against the scenes
 * that Scenes builds. Each test loads scene 0 or a level through the host, then steps frames or
 * runs time. Assertions then read PlayerPrefs, objects' activeSelf flags and counters on the
 * store, ad and analytics classes. Tests that start in a level replace Host.Loader, so that
 * sending OnMenu to the HUD builds the menu and shop instead of a level.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using Parse;
using Soomla;
using Soomla.Store;
using StandIn;
using UnityEngine;
using Xunit;

public class ShopTests : LevelTest
{
	/// <summary>
	/// Set by LoadShop's builder, or by a replacement loader that builds the shop.
	/// </summary>
	InGameShop shop;

	void LoadShop()
	{
		// Menu must come before Shop so the shop sits under the menu's camera. Two steps follow
		// before any test reads the shop.
		Host.LoadScene(0, () => { Scenes.Menu(); shop = Scenes.Shop(); });
		Host.Step(2);
	}

	/// <summary>
	/// Reads activeSelf, the object's own flag, regardless of whether its parents are active.
	/// </summary>
	static bool Shown(Transform t, string path) { return t.Find(path).gameObject.activeSelf; }

	[Fact]
	public void J29_ShopScreen()
	{
		// A scene with only a PlayerPrefsManager comes first, so golden_ship can be saved before
		// the shop loads and reads it.
		Host.LoadScene(0, () => new GameObject("Seed").AddComponent<PlayerPrefsManager>());
		PlayerPrefs.SetString("golden_ship", "true");
		LoadShop();
		Transform ship = shop.shopButtons[3].transform, key = shop.shopButtons[4].transform;
		Assert.True(Shown(ship, "Unlocked"));
		Assert.False(Shown(ship, "Pricebox"));
		Assert.False(ship.GetComponent<UIButtonMessage>().enabled || ship.GetComponent<UIButtonSound>().enabled);
		Assert.False(Shown(key, "Unlocked"));
		Assert.True(key.GetComponent<UIButtonMessage>().enabled);

		// Level 4's score of 90000 survives the unlock, while level 21 gets 10. This shows that
		// unlocking does not lower existing scores.
		PlayerPrefs.SetFloat("total_points_in_lvl_4", 90000f);
		shop.LetsUnlockAllLevels();
		Assert.Equal(10f, PlayerPrefs.GetFloat("total_points_in_lvl_21"));
		Assert.Equal(90000f, PlayerPrefs.GetFloat("total_points_in_lvl_4"));
		Assert.True(Shown(shop.shopButtons[1].transform, "Unlocked"));
		shop.LetsUnlockADS();
		// After ads, levels, ship and shield, all_in is still "false". Only the golden key
		// completes the set and sets ALL_IN.
		shop.LetsUnlockGoldenShield();
		Assert.Equal("false", PlayerPrefs.GetString("all_in"));
		shop.LetsUnlockGoldenKey();
		Assert.Equal("true", PlayerPrefs.GetString("all_in"));
		Assert.True(InGameShop.ALL_IN);

		// F2P shows its window and hides redeem objects 0 and 3. OpenNPC shows 1 but leaves 2
		// hidden, and CloseNPC hides 1 and shows 0 and 2 again.
		shop.SendMessage("ButtonF2P");
		Assert.True(shop.f2pWindow[0].activeSelf);
		Assert.False(shop.RedeemObjects[0].gameObject.activeSelf || shop.RedeemObjects[3].gameObject.activeSelf);
		shop.SendMessage("OpenNPC");
		Assert.True(shop.RedeemObjects[1].gameObject.activeSelf);
		Assert.False(shop.RedeemObjects[2].gameObject.activeSelf);
		shop.SendMessage("CloseNPC");
		Assert.False(shop.RedeemObjects[1].gameObject.activeSelf);
		Assert.True(shop.RedeemObjects[0].gameObject.activeSelf && shop.RedeemObjects[2].gameObject.activeSelf);
	}

	[Fact]
	public void J29_ShopScreen_GoldenKeyWhilePausedTurnsTheLevelsKeysIntoCoins()
	{
		GameObject redKey = null;
		LoadLevel(4, () => redKey = Pickup("RedKey", 30));
		// From here on, any scene load, including the one OnMenu asks for, builds the menu and
		// shop over the running level.
		Host.Loader = (index, name) => { Scenes.Menu(); shop = Scenes.Shop(); };
		GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI").SendMessage("OnMenu");
		Host.Step(2);
		// The key picked up in the level is changed in place: tag Coin, yellow particles and a
		// glow scaled to 3.3.
		shop.LetsUnlockGoldenKey();
		Assert.Equal("Coin", redKey.tag);
		Assert.Equal(Color.yellow, redKey.GetComponentInChildren<ParticleSystem>().startColor);
		Assert.Equal(new Vector3(3.3f, 3.3f, 3.3f), redKey.transform.Find("Glow").localScale);
	}

	[Fact]
	public void J30_Purchases()
	{
		Preload.GAME_STARTED = true;
		LoadShop();
		// Loading the shop initializes the store once and leaves the player paused.
		Assert.Equal(1, SoomlaStore.initializations);
		Assert.Equal(Player.STATE.PAUSE, Player.state);
		GameObject store = GameObject.Find("UI Root (3D)/Camera/Shop/Store");
		// Each button sends exactly one purchase request, with IDs in the same order as the
		// buttons.
		foreach (string buy in new[] { "ButtonADS", "ButtonUnlock", "ButtonGoldenShip", "ButtonGoldenKey", "ButtonGoldenShield", "ButtonAllIn" }) store.SendMessage(buy);
		Assert.Equal(new[] { "ID_no_ads", "ID_unlock_levels", "ID_golden_ship", "ID_golden_key", "ID_golden_shield", "ID_all_in" }, StoreInventory.purchaseRequests);
		Host.Run(1f);
		// A second later every pref still reads "false", so Distinct collapses them to one value.
		// Requests alone unlock nothing.
		Assert.Equal(new[] { "false" }, new[] { "ads_unlock", "levels_unlock", "golden_ship", "golden_key", "golden_shield", "all_in" }.Select(PlayerPrefs.GetString).Distinct());

		// Giving the item completes the purchase: within 0.6 s the pref flips. A single Bought
		// event with item and price follows.
		StoreInventory.GiveItem("ID_golden_ship", 1);
		Host.Run(0.6f);
		Assert.Equal("true", PlayerPrefs.GetString("golden_ship"));
		Host.Run(1f);
		var bought = ParseAnalytics.events.Where(e => e.name == "Bought").ToList();
		Assert.Single(bought);
		Assert.Equal("GOLD_SHIP", bought[0].dimensions["Item"]);
		Assert.Equal("0.99$", bought[0].dimensions["Price"]);

		// Once play resumes the checker stops; a later shop load while paused starts no second store.
		Player.state = Player.STATE.PLAY;
		Host.Run(0.6f);
		StoreInventory.GiveItem("ID_golden_key", 1);
		Host.Run(1f);
		Assert.Equal("false", PlayerPrefs.GetString("golden_key"));
		// Paused again, a later purchase starts a new checker.
		Player.state = Player.STATE.PAUSE;
		store.SendMessage("ButtonGoldenKey");
		Host.Run(0.6f);
		Assert.Equal("true", PlayerPrefs.GetString("golden_key"));
		// Going to a level and back to the shop through OnMenu keeps the store initialization
		// count at 1.
		LoadLevel(2);
		Host.Loader = (index, name) => { Scenes.Menu(); Scenes.Shop(); };
		GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI").SendMessage("OnMenu");
		Host.Step(2);
		Assert.NotNull(GameObject.Find("UI Root (3D)/Camera/Shop"));
		Assert.Equal(1, SoomlaStore.initializations);
	}

	[Fact]
	public void J30_Purchases_RestoreShowsTheNoticeForFiveSeconds()
	{
		LoadShop();
		GameObject store = GameObject.Find("UI Root (3D)/Camera/Shop/Store");
		store.SendMessage("RestorePurchases");
		// The notice appears at once. A second press at 2 s is not counted as a restore. After 5.1
		// s in all the notice is gone, and a third press counts again.
		Assert.True(shop.RedeemObjects[4].gameObject.activeSelf);
		Host.Run(2f);
		store.SendMessage("RestorePurchases");
		Assert.Equal(1, SoomlaStore.restores);
		Host.Run(3.1f);
		Assert.False(shop.RedeemObjects[4].gameObject.activeSelf);
		store.SendMessage("RestorePurchases");
		Assert.Equal(2, SoomlaStore.restores);
	}

	/// <summary>
	/// Waits at most 5000 ms and returns false on timeout, so the Assert fails instead of hanging.
	/// </summary>
	static bool SpinUntil(System.Func<bool> condition) { return System.Threading.SpinWait.SpinUntil(condition, 5000); }

	[Fact]
	public void J31_PromoCodes()
	{
		LoadShop();
		NPC_Manager promo = GameObject.Find("UI Root (3D)/Camera/Shop/Promo").GetComponent<NPC_Manager>();
		// Generates three golden_key codes. The flag is acted on within the 1.1 s run, and the
		// codes are then read back with a blocking query.
		promo.debugMode = false;
		promo.amountOfCodesToGenerate = 3;
		promo.unlock = "golden_key";
		promo.generateCodes = true;
		Host.Run(1.1f);
		List<ParseObject> codes = ParseObject.GetQuery("PromoCodes").FindAsync().Result.ToList();
		Assert.Equal(3, codes.Count);
		Assert.Equal("[FFFF00]Succesfully created 3 promo codes with \"golden_key\" name.", promo.lbl_promo.text);
		promo.getPromocodes = true;
		Host.Run(1.1f);

		// The check's continuation writes the state to report, then the name to unlock: wait for its last write.
		// The label follows on the main thread, where a label may change.
		System.Reflection.FieldInfo unlockName = typeof(NPC_Manager).GetField("unlockName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		System.Reflection.FieldInfo state = typeof(NPC_Manager).GetField("stateToReport", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		// Clears the label, types the code, sends RedeemCode, then spins until the background
		// check has set a nonzero state. When an unlock name is given, it also waits for that
		// name. Running 1.1 s then lets the main thread write the label.
		string Redeem(string code, string unlocks = null)
		{
			promo.lbl_promo.text = "";
			promo.input_promo.text = code;
			promo.SendMessage("RedeemCode");
			Assert.True(SpinUntil(() => (int)state.GetValue(promo) != 0 && (unlocks == null || (string)unlockName.GetValue(promo) == unlocks)));
			Host.Run(1.1f);
			return promo.lbl_promo.text;
		}

		Assert.Equal("[FFFF00]Code succesfully redeemed!", Redeem(codes[0].ObjectId, "golden_key"));
		Assert.Equal("true", PlayerPrefs.GetString("golden_key"));
		Assert.True(codes[0].Get<bool>("Redeemed"));
		// The device ID recorded on the code is the one the redeeming device reports.
		Assert.Equal("testID", codes[0].Get<string>("DeviceID"));
		Assert.Equal("[FFFF00]You succesfully restored your promo code!", Redeem(codes[0].ObjectId, "golden_key"));
		// With another device recorded, the same code reads as already redeemed rather than
		// restored.
		codes[0]["DeviceID"] = "otherDevice";
		Assert.Equal("[FFFF00]Sorry, the code you have entered was already redeemed!", Redeem(codes[0].ObjectId));
		Assert.Equal("[FFFF00]Sorry, the code you have entered is invalid!", Redeem("nope"));
		// The empty-code and offline answers are read straight after the message, with no wait.
		promo.input_promo.text = "";
		promo.SendMessage("RedeemCode");
		Assert.Equal("[FFFF00]Error. Please provide the code to check!", promo.lbl_promo.text);
		Host.Reachability = NetworkReachability.NotReachable;
		promo.input_promo.text = codes[1].ObjectId;
		promo.SendMessage("RedeemCode");
		Assert.Equal("[FFFF00]Error. No internet connection!", promo.lbl_promo.text);
		// Offline, the code is never marked redeemed.
		Assert.False(codes[1].Get<bool>("Redeemed"));
	}

	[Fact]
	public void J32_Ads()
	{
		Preload.GAME_STARTED = true;
		// With the default network, level 2 enables the NGoogle component, disables AdBuddiz and
		// loads one interstitial.
		Preload.adsCount = 2;
		LoadLevel(2);
		GameObject logic = GameObject.Find("LevelLogic");
		Assert.True(logic.GetComponent<NGoogleADS>().enabled);
		Assert.False(logic.GetComponent<AdBuddizADS>().enabled);
		Assert.Equal(1, InterstitialAd.loads);
		// A counter of 2 leads to a show within 0.25 s and a counter reset to 0.
		ADSwitcher.adsShowTimeCounter = 2;
		Host.Run(0.25f);
		Assert.Equal(1, InterstitialAd.shows);
		Assert.Equal(0, ADSwitcher.adsShowTimeCounter);
		NGoogleADS.destroyADS = true;
		Host.Run(0.25f);
		Assert.Equal(1, InterstitialAd.destroys);
		// "Next" asks the level that is left to destroy its ad: the next level keeps and shows its own.
		GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI").SendMessage("NextLevel");
		Host.Step(3);
		Assert.Equal(3, Application.loadedLevel);
		ADSwitcher.adsShowTimeCounter = 2;
		Host.Run(0.25f);
		Assert.Equal(2, InterstitialAd.shows);

		// Switching the network enables AdBuddiz and disables the other component on the next
		// level.
		Preload.adNetworkToUse = Preload.AD_NETWORK_TO_USE.ADBUDDIZ;
		LoadLevel(2);
		logic = GameObject.Find("LevelLogic");
		Assert.False(logic.GetComponent<NGoogleADS>().enabled);
		Assert.True(logic.GetComponent<AdBuddizADS>().enabled);
		ADSwitcher.adsShowTimeCounter = 2;
		Host.Run(0.25f);
		Assert.Equal(1, AdBuddizBinding.shownAds);

		// Once ads are unlocked, ShowADS shows nothing and leaves the counter at 5.
		InGameShop.UNLOCK_ADS = true;
		ADSwitcher.adsShowTimeCounter = 5;
		ADSwitcher.ShowADS();
		Host.Run(0.5f);
		Assert.Equal(1, AdBuddizBinding.shownAds);
		Assert.Equal(5, ADSwitcher.adsShowTimeCounter);
	}

	[Fact]
	public void J33_Analytics()
	{
		Preload.GAME_STARTED = true;
		// Events sent while offline are dropped, not queued: after reconnecting, only the three
		// later events appear.
		Host.Reachability = NetworkReachability.NotReachable;
		NParseEvent.OnLevel("End");
		NParseEvent.OnMovie("Intro_Start");
		NParseEvent.OnShop("ALL_IN", "6.99$");
		Assert.Empty(ParseAnalytics.events);

		Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		NParseEvent.OnLevel("End");
		NParseEvent.OnMovie("Intro_Start");
		NParseEvent.OnShop("ALL_IN", "6.99$");
		Assert.Equal(new[] { "Level_End", "Intro_Start", "Bought" }, ParseAnalytics.events.Select(e => e.name));
		// The dimension keys are checked exactly as the code writes them, including "Difficulty:
		// ".
		Assert.Equal("EASY", ParseAnalytics.events[0].dimensions["Difficulty: "]);
		Assert.Equal("1.0", ParseAnalytics.events[1].dimensions["Version"]);
		Assert.Equal("6.99$", ParseAnalytics.events[2].dimensions["Price"]);
	}
}
