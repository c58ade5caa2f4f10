// Stand-in for the AdMob plugin: a banner that shows nothing, and full-screen ads that only load when a test says so.
using System;

public static class AdMob
{
	public static bool interstitialLoaded;
	public static bool rewardedLoaded;

	public static void showBanner() {}

	public static void hideBanner() {}

	// A shown ad closes at once and calls onClose; false when none is loaded.
	public static bool showInterstitial(Action onClose)
	{
		return show(interstitialLoaded, onClose);
	}

	public static bool showRewarded(Action onClose)
	{
		return show(rewardedLoaded, onClose);
	}

	static bool show(bool loaded, Action onClose)
	{
		if (loaded) {
			onClose();
		}
		return loaded;
	}
}
