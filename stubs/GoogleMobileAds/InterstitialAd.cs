// Stand-in for Google Mobile Ads (GoogleMobileAds.Api; an ad service: not rebuilt). An interstitial
// loads in the background, ready from the next frame, and shows nothing; loads, shows and destroys
// are counted for the host to read.
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		public static int loads, shows, destroys;
		bool loaded;
		int loadFrame;

		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { loads++; loaded = true; loadFrame = Time.frameCount; }
		public bool IsLoaded() { return loaded && Time.frameCount > loadFrame; }
		public void Show() { if (IsLoaded()) shows++; loaded = false; }
		public void Destroy() { destroys++; loaded = false; }
	}
}
