/*
 * Describes the store catalogue for Soomla: six LifetimeVG goods, each bought once through the app
 * market under its SKU, and no currencies, currency packs or categories. The goods are static
 * fields created once, and GetGoods hands the same instances back on each call.
 */
using Soomla;
using Soomla.Store;
using UnityEngine;


/// <summary>
/// This class defines our game's economy, which consists of lifetime virtual goods.
/// </summary>
///
namespace Soomla {
public class NStoreAssets : IStoreAssets {
		
	/** Static Final Members **/
	public const string SKU_REMOVE_ADS				= "remove_ads";
	/// <summary>
	/// These SKUs are the market product ids. golden_ship, golden_key, golden_shield and
	/// unlock_levels equal the unlock names that NPC_Manager accepts, while remove_ads and all_in
	/// have no matching promo-code name.
	/// </summary>
	public const string SKU_GOLDEN_SHIP				= "golden_ship";
	public const string SKU_GOLDEN_KEY				= "golden_key";
	public const string SKU_GOLDEN_SHIELD			= "golden_shield";
	public const string SKU_UNLOCK_LEVELS			= "unlock_levels";
	public const string SKU_ALL_IN					= "all_in";
	
	// Put here for speed
	public static VirtualGood NO_ADS_LTVG 				= new LifetimeVG (
		"Remove ADS", 														// name
		"Completely removes advertisements from the game!",					// description
		"ID_no_ads",														// item id
		new PurchaseWithMarket(SKU_REMOVE_ADS, 0.99));						// 0.99$ on the market

	/// <summary>
	/// Item ids carry an ID_ prefix and differ from the SKUs; both must stay unique across the
	/// goods.
	/// </summary>
	public static VirtualGood GOLDEN_SHIP_LTVG 			= new LifetimeVG (
		"Unlock Golden Ship", 												// name
		"Allows you to transport two data discs at the same time!",			// description
		"ID_golden_ship",													// item id
		new PurchaseWithMarket(SKU_GOLDEN_SHIP, 0.99));						// 0.99$ on the market

	public static VirtualGood GOLDEN_KEY_LTVG = new LifetimeVG (
		"Unlock Golden Key", 												// name
		"Allows you to bypass key door requirements!",							// description
		"ID_golden_key",													// item id
		new PurchaseWithMarket(SKU_GOLDEN_KEY, 1.99));						// 1.99$ on the market

	public static VirtualGood GOLDEN_SHIELD_LTVG = new LifetimeVG (
		"Unlock Golden Shield", 											// name
		"Allows you to bypass any type of lasers!",							// description
		"ID_golden_shield",													// item id
		new PurchaseWithMarket(SKU_GOLDEN_SHIELD, 2.99));					// 2.99$ on the market

	public static VirtualGood UNLOCK_LEVELS_LTVG = new LifetimeVG (
		"Unlock ALL levels", 												// name
		"Unlocks all locked levels.",										// description
		"ID_unlock_levels",													// item id
		new PurchaseWithMarket(SKU_UNLOCK_LEVELS, 2.99));					// 2.99$ on the market

	/// <summary>
	/// The bundle costs 6.99, against 9.95 for the five single goods bought separately.
	/// </summary>
	public static VirtualGood ALL_IN_LTVG = new LifetimeVG (
		"All IN", 															// name
		"Includes ALL of the in game unlocks with discount!",				// description
		"ID_all_in",														// item id
		new PurchaseWithMarket(SKU_ALL_IN, 6.99));							// 6.99$ on the market
	
	/// <summary>
	/// Here you get our current assets version. This is just a simple mechanism to
	/// alert you through logs if you downgrade.
	/// </summary>
	/// <returns>1</returns>
	public int GetVersion(){
		// Hard-coded, so it stays 1 whatever goods this class lists.
		return 1;
	}
	
	
	/// <summary>
	/// This function returns the array of our virtual currencies.
	/// Our game uses no currencies, so this function returns an empty array.
	/// </summary>
	/// <returns>Our array of virtual currencies.</returns>
	public VirtualCurrency[] GetCurrencies(){
		// Returns an empty array rather than null, so loops over it simply run zero times.
		return new VirtualCurrency[]{};
	}
	
	/// <summary>
	/// This function returns the array of our virtual goods.
	/// Our game uses 6 virtual goods, all of them saved using the
	/// LifetimeVG memory backup helper.
	/// </summary>
	/// <returns>Our array of virtual goods.</returns>
	public VirtualGood[] GetGoods(){
		// Builds a new array on each call around the shared static goods; adding a good means
		// adding a field and listing it here.
		return new VirtualGood[] { NO_ADS_LTVG, GOLDEN_SHIP_LTVG, GOLDEN_KEY_LTVG, GOLDEN_SHIELD_LTVG, UNLOCK_LEVELS_LTVG, ALL_IN_LTVG };
	}
	
	/// <summary>
	/// This function returns the array of our virtual currency packs.
	/// Our game uses no currency packs, so this function returns an empty array.
	/// </summary>
	/// <returns>Our array of virtual currency packs.</returns>
	public VirtualCurrencyPack[] GetCurrencyPacks(){
		return new VirtualCurrencyPack[]{};
	}
	
	/// <summary>
	/// This function returns all categories of virtual goods.
	/// Our game uses no categories, so this function returns an empty array.
	/// </summary>
	/// <returns>Virtual good caterories.</returns>
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}
}
}
