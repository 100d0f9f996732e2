// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour (lifecycle messages, coroutines, SendMessage) and Transform. The frame loop and the
// host's side are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = source.CloneTree(null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				// Only fields of MonoBehaviour subclasses that hold an Object or an Object array
				// are pointed at the copies. Unity remaps every serialized reference, including
				// those in lists and in other components.
				if (pair.Value is MonoBehaviour) RemapFields(pair.Value, map);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (copy.activeInHierarchy) copy.Activated(true);
			return original is GameObject ? copy : map[original];
		}

		/// <summary>References into the copied hierarchy point at the copies, as Unity's Instantiate does.</summary>
		static void RemapFields(object target, Dictionary<Object, Object> map)
		{
			for (Type t = target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(target);
					Object o = v as Object;
					if (o != null && map.ContainsKey(o)) f.SetValue(target, map[o]);
					Array a = v as Array;
					if (a != null && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					{
						Array c = (Array)a.Clone();
						for (int i = 0; i < c.Length; i++)
						{
							Object e = c.GetValue(i) as Object;
							if (e != null && map.ContainsKey(e)) c.SetValue(map[e], i);
						}
						f.SetValue(target, c);
					}
				}
			}
		}

		/// <summary>
		/// Returns the bare name. Unity's Object.ToString appends the type in brackets.
		/// </summary>
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when a tag not defined in the
		/// project is set.
		/// </summary>
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool activeSelfValue = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.Register(this);
		}

		/// <summary>A copy's shell: Instantiate adds its components and registers it.</summary>
		GameObject() { }

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue) return;
			bool before = activeInHierarchy;
			activeSelfValue = value;
			if (before != activeInHierarchy) Activated(activeInHierarchy);
		}

		/// <summary>Runs Awake/OnEnable or OnDisable over this hierarchy once it is live in a scene.</summary>
		internal void Activated(bool active)
		{
			if (isAsset || Engine.building) return;
			List<GameObject> tree = new List<GameObject>();
			Collect(tree);
			foreach (GameObject go in tree)
			{
				if (active && !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					if (active) mb.Wake(true);
					else
					{
						mb.StopAllCoroutines();
						mb.Disable();
					}
				}
			}
		}

		internal void Collect(List<GameObject> into)
		{
			into.Add(this);
			foreach (Transform child in transform.children) child.gameObject.Collect(into);
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T) return c as T;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !isAsset && !Engine.building && activeInHierarchy) mb.Wake(true);
			return c;
		}

		internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject();
			copy.name = parent == null ? name + "(Clone)" : name;
			copy.tag = tag;
			copy.activeSelfValue = activeSelfValue;
			map[this] = copy;
			foreach (Component c in components)
			{
				Component cc = c.Clone();
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			copy.transform.children.Clear();
			copy.transform.parentTransform = parent;
			if (parent != null) parent.children.Add(copy.transform);
			Engine.Register(copy);
			foreach (Transform child in transform.children) child.gameObject.CloneTree(copy.transform, map);
			return copy;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		/// <summary>
		/// Calls the method on every MonoBehaviour of this active object that has it, whatever its access.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour)) continue;
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = new object[ps.Length];
				if (ps.Length == 1)
				{
					if (value == null || !ps[0].ParameterType.IsInstanceOfType(value))
					{
						Debug.LogError("SendMessage " + methodName + ": " + name + "." + c.GetType().Name + " takes " + ps[0].ParameterType.Name + ", not " + (value == null ? "null" : value.GetType().Name));
						continue;
					}
					args[0] = value;
				}
				else if (ps.Length > 1) continue;
				Engine.Invoke(c, m, args);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		/// <summary>
		/// MemberwiseClone copies every field shallowly, private and non-serialized ones too, so a
		/// list is shared with the original. Unity's Instantiate copies only serialized fields and
		/// gives the copy its own lists.
		/// </summary>
		internal virtual Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value == enabledValue) return;
				enabledValue = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb == null || !mb.awake || !gameObject.activeInHierarchy) return;
				if (value) mb.Enable();
				else mb.Disable();
			}
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal string methodName;
		internal MonoBehaviour owner;
		internal object waitFor;
		internal bool finished;
		internal int frame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, onEnableCalled, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal override Component Clone()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Clone();
			copy.awake = copy.onEnableCalled = copy.started = false;
			copy.coroutines = new List<Coroutine>();
			return copy;
		}

		internal void Wake(bool enable)
		{
			if (!awake)
			{
				awake = true;
				Engine.Call(this, "Awake");
			}
			if (enable && enabled && gameObject.activeInHierarchy) Enable();
		}

		internal void Enable()
		{
			if (onEnableCalled) return;
			onEnableCalled = true;
			Engine.Call(this, "OnEnable");
		}

		internal void Disable()
		{
			if (!onEnableCalled) return;
			onEnableCalled = false;
			Engine.Call(this, "OnDisable");
		}

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : new object[0];
			return Begin((IEnumerator)m.Invoke(this, args), methodName);
		}

		Coroutine Begin(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { routine = routine, methodName = methodName, owner = this };
			coroutines.Add(co);
			Engine.coroutines.Add(co);
			Engine.Step(co);
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray()) if (co.methodName == methodName) Stop(co);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in coroutines.ToArray()) if (co.routine == routine) Stop(co);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray()) Stop(co);
		}

		void Stop(Coroutine co)
		{
			co.finished = true;
			coroutines.Remove(co);
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		internal override Component Clone()
		{
			Transform copy = (Transform)base.Clone();
			copy.children = new List<Transform>();
			return copy;
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Only the parent's position and rotation are composed, with no scale, unlike Unity's
		/// Transform.
		/// </summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}
}
