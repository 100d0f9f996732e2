// Stand-in for the Unity engine's services: Time, Input, PlayerPrefs (in a file when the host names
// one), Debug, Application (scene loading, quit), AsyncOperation, WaitForSeconds, WWW (handed to
// System.Net.Http), the Android bridge (Android is a host: calls are logged), attributes and enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static float timeScale = 1f;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.KeyDown(key); }
		public static bool GetMouseButtonDown(int button) { return Engine.ButtonDown(button); }
		public static bool GetMouseButtonUp(int button) { return Engine.ButtonUp(button); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		/// <summary>Keeps the values in this file from now on, loading what it holds (the host's choice).</summary>
		public static void UseFile(string path)
		{
			file = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				values[p[0]] = p[1] == "i" ? (object)int.Parse(p[2], CultureInfo.InvariantCulture) : float.Parse(p[2], CultureInfo.InvariantCulture);
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void DeleteAll() { values.Clear(); Save(); }

		static void Set(string key, object value)
		{
			values[key] = value;
			Save();
		}

		static void Save()
		{
			if (file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
			{
				lines.Add(kv.Key + "\t" + (kv.Value is int ? "i" : "f") + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(file, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Log("ERROR: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public class AsyncOperation
	{
		internal string sceneName;
		public float progress;
		public bool isDone;
		public bool allowSceneActivation = true;

		/// <summary>Progress climbs to 0.9; the switch comes once activation is allowed.</summary>
		internal bool Tick()
		{
			progress = Mathf.Min(progress + 0.3f, 0.9f);
			if (progress < 0.9f || !allowSceneActivation) return false;
			progress = 1f;
			isDone = true;
			return true;
		}
	}

	public static class Application
	{
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.loading = new AsyncOperation { sceneName = name };
			return Engine.loading;
		}

		public static void Quit() { Engine.quitRequested = true; }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A GET request handed to System.Net.Http; a coroutine that yields it waits until it is done.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		/// <summary>When set, requests go to this scheme and host instead of the one the code names (the host's setting).</summary>
		public static string HostOverride;
		readonly Task<string> request;

		public WWW(string url)
		{
			if (HostOverride != null) url = HostOverride.TrimEnd('/') + new Uri(url).PathAndQuery;
			request = client.GetStringAsync(url);
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string error
		{
			get
			{
				if (!isDone) return null;
				return request.IsFaulted ? request.Exception.GetBaseException().Message : (request.IsCanceled ? "timed out" : null);
			}
		}
		public string text { get { return isDone && error == null ? request.Result : ""; } }
		public string data { get { return text; } }
	}

	/// <summary>Android and its plug-ins are hosts: a static call is logged with its arguments.</summary>
	public class AndroidJavaObject
	{
		protected readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }

		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
		{
			return (T)new AndroidJavaObject(className + "." + fieldName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("Android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum AudioRolloffMode { Logarithmic, Linear }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	public class HideInInspector : Attribute { }
}
