/*
 * Runs as a coroutine that loads one interstitial, unless ads are already unlocked at start, and
 * then polls every 0.2 s. Other code sets the static showADS or destroyADS flags to ask for a show
 * or a destroy. The ad also shows by itself once ADSwitcher's counter reaches its threshold.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

public class NGoogleADS : MonoBehaviour {

	public static bool showADS;
	public static bool destroyADS;
	public const string FULLSCREEN_ADS_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID"; 
	private bool looper;
	
	IEnumerator Start () {
		if (! InGameShop.UNLOCK_ADS) {
			looper = true;
			destroyADS = false;
			InterstitialAd interstitial = new InterstitialAd (FULLSCREEN_ADS_ID);
			
			AdRequest request = new AdRequest.Builder().Build();
			
			interstitial.LoadAd (request);
			
			while (looper) {
				if (showADS) {
					if (interstitial.IsLoaded ()) {
					interstitial.Show ();
					}
					showADS = false;
				}
				if (destroyADS) {
					interstitial.Destroy();
					destroyADS = false;
				}

				// After this automatic show, looper is cleared and Start runs again, which builds
				// and loads a fresh interstitial.
				if (! InGameShop.UNLOCK_ADS && ADSwitcher.adsShowTimeCounter >= ADSwitcher.crashesToShowADS && interstitial.IsLoaded ()) {
					interstitial.Show();
					looper = false;
					StartCoroutine (Start());
				}
				
				yield return new WaitForSeconds (.2f);
				
				
			}
		}
	}
}
