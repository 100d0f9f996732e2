// Stand-in for the Unity engine's player loop, and the host's side of it (used by the start
// program and the tests only): scenes registered by name and built by code, frames of a fixed
// step, input for one frame, pause/resume and quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameStep = 1f / 30f;
		public static TextWriter Output;
		public static readonly List<string> Logs = new List<string>();
		public static bool quit;
		internal static bool building;
		internal static double time;
		internal static float deltaTime;
		internal static int frameCount;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static AsyncOperation loading;
		internal static bool quitRequested;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
		static readonly HashSet<int> buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>(), nextDown = new HashSet<int>(), nextUp = new HashSet<int>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>Drops every object and the time, input and logs: a fresh engine (tests).</summary>
		public static void Reset()
		{
			Unload();
			Logs.Clear();
			keys.Clear(); nextKeys.Clear(); buttonsDown.Clear(); buttonsUp.Clear(); nextDown.Clear(); nextUp.Clear();
			time = 0; deltaTime = 0; Time.timeScale = 1;
			loading = null; quit = quitRequested = false;
		}

		public static void RegisterScene(string sceneName, Action build) { scenes[sceneName] = build; }

		public static string sceneName { get; private set; }

		/// <summary>Unloads the scene (OnDisable everywhere), builds the named one, then Awake and OnEnable.</summary>
		public static void LoadScene(string name)
		{
			Unload();
			sceneName = name;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			List<MonoBehaviour> loaded = Behaviours();
			foreach (MonoBehaviour mb in loaded) if (mb.gameObject.activeInHierarchy) mb.Wake(false);
			foreach (MonoBehaviour mb in loaded) if (mb.awake && mb.enabled && mb.gameObject.activeInHierarchy) mb.Enable();
		}

		static void Unload()
		{
			DisableAll();
			objects.Clear();
			coroutines.Clear();
			touching.Clear();
		}

		static void DisableAll()
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				mb.StopAllCoroutines();
				if (mb.gameObject.activeInHierarchy) mb.Disable();
			}
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		/// <summary>Takes a hierarchy out of the scene: a prefab asset, only copied by Instantiate.</summary>
		public static GameObject Prefab(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			go.Collect(tree);
			foreach (GameObject g in tree)
			{
				g.isAsset = true;
				objects.Remove(g);
			}
			return go;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in objects) if (go.name == name) return go;
			return null;
		}

		public static List<T> FindAll<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in objects) foreach (Component c in go.components) if (c is T) found.Add((T)c);
			return found;
		}

		static List<MonoBehaviour> Behaviours() { return FindAll<MonoBehaviour>(); }

		public static void PressKey(KeyCode key) { nextKeys.Add(key); }
		public static void MouseDown(int button) { nextDown.Add(button); }
		public static void MouseUp(int button) { nextUp.Add(button); }
		internal static bool KeyDown(KeyCode key) { return keys.Contains(key); }
		internal static bool ButtonDown(int button) { return buttonsDown.Contains(button); }
		internal static bool ButtonUp(int button) { return buttonsUp.Contains(button); }

		/// <summary>The app goes to the background (true) or comes back (false).</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				MethodInfo m = FindMethod(mb.GetType(), "OnApplicationPause");
				if (m != null && mb.awake && mb.gameObject.activeInHierarchy) Invoke(mb, m, new object[] { paused });
			}
		}

		public static void Run(float seconds)
		{
			double end = time + seconds - 1e-6;
			while (time < end && !quit) Frame();
		}

		public static void Frame()
		{
			if (quit) return;
			frameCount++;
			deltaTime = FrameStep * Time.timeScale;
			// deltaTime is always FrameStep times timeScale, where Unity measures it from real
			// frame time.
			time += deltaTime;
			Swap(keys, nextKeys); Swap(buttonsDown, nextDown); Swap(buttonsUp, nextUp);
			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour mb in all)
			{
				if (!mb.started && Live(mb))
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
			Triggers();
			// Only Start and Update are sent, while Unity's loop also sends FixedUpdate and
			// LateUpdate.
			foreach (MonoBehaviour mb in all) if (mb.started && Live(mb)) Call(mb, "Update");
			foreach (Coroutine co in coroutines.ToArray()) if (!co.finished && Ready(co)) Step(co);
			coroutines.RemoveAll(c => c.finished);
			foreach (Animator a in FindAll<Animator>()) if (a.gameObject.activeInHierarchy) a.Tick(deltaTime);
			foreach (AI.NavMeshAgent a in FindAll<AI.NavMeshAgent>()) if (a.enabled && a.gameObject.activeInHierarchy) a.Tick(deltaTime);
			if (loading != null && loading.Tick())
			{
				string next = loading.sceneName;
				loading = null;
				LoadScene(next);
			}
			if (quitRequested) DoQuit();
		}

		static void Swap<T>(HashSet<T> now, HashSet<T> next)
		{
			now.Clear();
			now.UnionWith(next);
			next.Clear();
		}

		static bool Live(MonoBehaviour mb) { return mb.awake && mb.enabled && mb.gameObject.activeInHierarchy; }

		/// <summary>Application.Quit: every object is disabled and the host's loop ends.</summary>
		static void DoQuit()
		{
			DisableAll();
			quit = true;
		}

		/// <summary>OnTriggerEnter on both sides when two colliders begin to overlap and one is a trigger.</summary>
		static void Triggers()
		{
			// Overlap is tested by sphere distance once a frame, and only OnTriggerEnter is sent.
			// Unity also sends OnTriggerStay and OnTriggerExit, and it needs a Rigidbody on one of
			// the pair.
			List<Collider> live = FindAll<Collider>().FindAll(c => c.enabled && c.gameObject.activeInHierarchy);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					SendTrigger(a, b);
					SendTrigger(b, a);
				}
			}
			touching = now;
		}

		static void SendTrigger(Collider self, Collider other)
		{
			if (!self.gameObject.activeInHierarchy) return;
			foreach (Component c in self.gameObject.components.ToArray())
			{
				MethodInfo m = c is MonoBehaviour ? FindMethod(c.GetType(), "OnTriggerEnter") : null;
				if (m != null) Invoke(c, m, new object[] { other });
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && (found == null || m.GetParameters().Length < found.GetParameters().Length)) found = m;
				}
			}
			methods[key] = found;
			return found;
		}

		internal static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m != null && m.GetParameters().Length == 0) Invoke(mb, m, new object[0]);
		}

		/// <summary>An exception is logged and ends only this call, as in Unity.</summary>
		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
			return null;
		}

		static bool Ready(Coroutine co)
		{
			object w = co.waitFor;
			if (co.frame == frameCount) return false;
			if (w is float) return time >= (float)w - 1e-4;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}

		internal static void Step(Coroutine co)
		{
			co.frame = frameCount;
			try
			{
				if (!co.routine.MoveNext()) co.finished = true;
				else
				{
					object w = co.routine.Current;
					co.waitFor = w is WaitForSeconds ? (object)(float)(time + ((WaitForSeconds)w).seconds) : w;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
				co.finished = true;
			}
			if (co.finished) co.owner.coroutines.Remove(co);
		}

		internal static void Log(string line)
		{
			Logs.Add(line);
			if (Output != null) Output.WriteLine(line);
		}
	}
}
