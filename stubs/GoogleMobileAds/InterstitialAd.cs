// Stand-in for Google Mobile Ads (GoogleMobileAds.Api; an ad service: not rebuilt). An interstitial
// loads at once and shows nothing; loads, shows and destroys are counted for the host to read.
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

		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { loads++; loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Show() { if (loaded) shows++; loaded = false; }
		public void Destroy() { destroys++; loaded = false; }
	}
}
