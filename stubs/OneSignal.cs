// Stand-in for the OneSignal push plug-in (a push service): Init keeps the handler, and the host
// delivers a notification to it with Deliver.
using System.Collections.Generic;

public class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
	static NotificationReceived handler;

	public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationHandler)
	{
		handler = notificationHandler;
	}

	public static void Deliver(string message)
	{
		if (handler != null) handler(message, new Dictionary<string, object>(), true);
	}
}
