/*
 * Initializes OneSignal push notifications at start and prints the message of each notification
 * received.
 */
using UnityEngine;
using System.Collections.Generic;

public class PushNotif : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		OneSignal.Init ("YOUR_ONESIGNAL_APP_ID","YOUR_GOOGLE_PROJECT_NUMBER",HandleNotification);
	}
	
	static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
		print (message);
		
		
	}
}
