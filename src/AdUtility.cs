using UnityEngine;

public class AdUtility : MonoBehaviour {

	public delegate void VoidFunction();

	/// <summary>
	/// Seconds that must pass (real time) after a full-screen ad before an interstitial shows again.
	/// </summary>
	public static int MIN_INTERSTITIAL_AD_TIME = 60;

	/// <summary>
	/// Called when the full-screen ad (or the offline ad) that was shown is closed.
	/// </summary>
	public VoidFunction fullScreenAdOnClose;

	private float lastFullScreenAdTime = -1f;

	#region full screen
	/// <summary>
	/// force ignores MIN_INTERSTITIAL_AD_TIME. Returns true when something full-screen was shown.
	/// </summary>
	public bool ShowInterstitial(bool force) {
		if (!force && lastFullScreenAdTime >= 0f && Time.realtimeSinceStartup - lastFullScreenAdTime < MIN_INTERSTITIAL_AD_TIME) {
			LogManager.Log("[AdUtility] interstitial skipped: too soon");
			return false;
		}
		lastFullScreenAdTime = Time.realtimeSinceStartup;
		if (AdMob.showInterstitial(onClose)) {
			LogManager.Log("[AdUtility] interstitial shown");
		} else {
			LogManager.Log("[AdUtility] no interstitial loaded: offline ad shown");
			GameSession.menuController.showOfflineAdMenu();
		}
		return true;
	}

	public bool ShowRewarded() {
		if (AdMob.showRewarded(onClose)) {
			LogManager.Log("[AdUtility] rewarded shown");
			lastFullScreenAdTime = Time.realtimeSinceStartup;
			return true;
		}
		LogManager.Log("[AdUtility] no rewarded loaded");
		return false;
	}

	public void oflineAdOnClose() {
		LogManager.Log("[AdUtility] offline ad closed");
		onClose();
	}

	void onClose() {
		if (fullScreenAdOnClose != null) {
			fullScreenAdOnClose();
		}
	}
	#endregion

	public void hideBanner() {
		AdMob.hideBanner();
	}
}
