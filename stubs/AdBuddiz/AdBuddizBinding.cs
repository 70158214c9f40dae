// Stand-in for the AdBuddiz ad service's binding (an ad service: not rebuilt). It shows no ad; the
// shows asked of it are counted for the host to read.
public static class AdBuddizBinding
{
	public static int shownAds;

	public static void ShowAd() { shownAds++; }
}
