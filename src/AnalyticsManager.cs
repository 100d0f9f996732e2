using UnityEngine;

/// <summary>
/// The game scene's analytics: shot counters kept by PlayerShooting, and the weapon and wave
/// reports, each sent as a GoogleAnalyticsV3 event.
/// </summary>
public class AnalyticsManager : MonoBehaviour
{
	public static int AKShootedBullet;
	public static int G3ShootedBullet;
	public static int AKHitedBullet;
	public static int G3HitedBullet;
	public static int RPGShootedBullet;

	public GoogleAnalyticsV3 googleAnalytics;
	private string[] gunNames = new[] { "AK", "RPG", "G3" };

	public void TimeOnWeapon (int gun, float seconds)
	{
		Send("Weapon", "Time On Weapon", gunNames[gun], (long)seconds);
	}

	/// <summary>
	/// The label gives the shots fired and hit per weapon; the value is the hit percentage.
	/// </summary>
	public void WaveVsPlayer (int wave)
	{
		int shots = AKShootedBullet + G3ShootedBullet;
		int hits = AKHitedBullet + G3HitedBullet;
		Send("Wave", "Wave " + wave, "AK " + AKHitedBullet + "/" + AKShootedBullet + " G3 " + G3HitedBullet + "/" + G3ShootedBullet + " RPG " + RPGShootedBullet,
			shots == 0 ? 0 : hits * 100 / shots);
	}

	/// <summary>
	/// RPG rounds weigh ten G3 rounds, as in the menu's shop events.
	/// </summary>
	public void WaveVsAmmo (int G3, int RPG)
	{
		Send("Wave", "Ammo", "G3 " + G3 + " RPG " + RPG, G3 + RPG * 10);
	}

	private void Send (string category, string action, string label, long value)
	{
		googleAnalytics.LogEvent(new EventHitBuilder()
			.SetEventCategory(category)
			.SetEventAction(action)
			.SetEventLabel(label)
			.SetEventValue(value));
	}
}
