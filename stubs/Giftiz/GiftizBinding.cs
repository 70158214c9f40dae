// Stand-in for the Giftiz reward service's binding (a reward service: not rebuilt). It keeps its
// button state and counts what the game reports to it.
public static class GiftizBinding
{
	public enum GiftizButtonState { OFF, STABLE, OFFER, ALERT }

	public static GiftizButtonState giftizButtonState = GiftizButtonState.OFF;
	public static int buttonClicks, missionsCompleted;
	public static float purchases;

	public static void buttonClicked() { buttonClicks++; }
	public static void missionComplete() { missionsCompleted++; }
	public static void inAppPurchase(float amount) { purchases += amount; }
}
