// Stand-in for the OneSignal push notification plugin.
public class OSNotificationOpenedResult
{
}

public static class OneSignal
{
	public delegate void NotificationOpened(OSNotificationOpenedResult result);

	static NotificationOpened openedHandler;

	public class Builder
	{
		NotificationOpened handler;

		public Builder HandleNotificationOpened(NotificationOpened handler)
		{
			this.handler = handler;
			return this;
		}

		public void EndInit()
		{
			openedHandler = handler;
		}
	}

	public static Builder StartInit(string appId, string googleProjectNumber)
	{
		return new Builder();
	}

	// Not in the plugin: the example's notify command opens one notification here.
	public static void deliverOpenedNotification()
	{
		if (openedHandler != null) {
			openedHandler(new OSNotificationOpenedResult());
		}
	}
}
