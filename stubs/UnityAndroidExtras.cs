// Stand-in for the UnityAndroidExtras plug-in (Android's toast, a device feature): a toast is logged.
using UnityEngine;

public class UnityAndroidExtras
{
	public static readonly UnityAndroidExtras instance = new UnityAndroidExtras();

	public void makeToast(string text, int duration) { Debug.Log("Toast: " + text); }
}
