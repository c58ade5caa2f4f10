/*
 * Initialises the OneSignal SDK at Start with the inspector-set app ID and project number, logging
 * whenever a notification is opened.
 */
using UnityEngine;

public class OneSignalUtility : MonoBehaviour {

	public string appID;
	public string googleProjectNumber;

	void Start () {
		OneSignal.StartInit(appID, googleProjectNumber)
			.HandleNotificationOpened(HandleNotificationOpened)
			.EndInit();
	}

    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
        LogManager.Log("[OneSignal] push notification received.");
    }
}
