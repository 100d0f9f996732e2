// Test helpers: a fresh engine with the start program's scenes, and short ways to reach them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
	/// <summary>A fresh engine and empty PlayerPrefs; set sets saved values before the scene loads.</summary>
	public static void Load(string scene, Action set = null, bool continueMission = false)
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(7);
		WWW.HostOverride = "http://127.0.0.1:1";
		if (set != null) set();
		Scenes.Register();
		SmartWaveManager.countinueMission = continueMission;
		Engine.LoadScene(scene);
		Engine.Frame();
	}

	public static T Get<T>() where T : Component { return Engine.FindAll<T>()[0]; }

	public static GameObject Find(string name) { return Engine.Find(name); }

	public static string Text(string name) { return Find(name).GetComponent<Text>().text; }

	public static bool Shown(string name) { return Find(name).activeSelf; }

	public static bool Logged(string text) { return Engine.Logs.Exists(l => l.Contains(text)); }

	/// <summary>Runs frames until the condition holds, failing after the given seconds.</summary>
	public static void Until(Func<bool> condition, float seconds = 60)
	{
		float end = Time.time + seconds;
		while (!condition())
		{
			Assert.True(Time.time < end, "timed out");
			Engine.Frame();
		}
	}

	/// <summary>Lets real time pass for a request on the loopback; always false.</summary>
	public static bool Wait()
	{
		System.Threading.Thread.Sleep(2);
		return false;
	}

	public static void Kill(GameObject enemy, float damage = 5000)
	{
		enemy.SendMessage("recieveDamage", new Vector3(damage, 0, 0));
	}

	/// <summary>
	/// During a running wave: kills each infantry, vehicle and tank from its second frame out (once
	/// it has started), until the next wave's dialog shows.
	/// </summary>
	public static void ClearWave()
	{
		string next = "Wave " + SmartWaveManager.wavenumber + " ";
		HashSet<GameObject> seen = new HashSet<GameObject>();
		Until(() =>
		{
			foreach (MonoBehaviour enemy in Engine.FindAll<MonoBehaviour>().Where(e => e is ZombiScript || e is VehicleControl))
			{
				if (!enemy.gameObject.activeInHierarchy) continue;
				if (!seen.Add(enemy.gameObject)) Kill(enemy.gameObject);
			}
			return Shown("NextWavePanel") && Text("NextWave").StartsWith(next);
		}, 120);
	}

	/// <summary>Runs the game scene until the wave after the dialog is out (WavePass has counted it).</summary>
	public static void WaveOut()
	{
		int wave = SmartWaveManager.wavenumber;
		Until(() => SmartWaveManager.wavenumber == wave + 1);
	}

	public static void Aim(GameObject target)
	{
		Find("MainCamera").transform.LookAt(target.transform.position);
	}
}
