// Stand-in for the Unity engine's built-in components: Animator (states whose normalizedTime grows
// over a fixed clip length, exit transitions given by the scene), AudioSource, ParticleSystem,
// meshes and materials (blank placeholders), Camera, sphere colliders and Physics queries, and the
// NavMesh agent, which moves straight toward its destination.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class Mesh : Object { }

	public class Material : Object { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		public Material material;
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public int playCount;
		public void Play() { Play(true); }
		/// <summary>
		/// Play only counts calls. Unity's ParticleSystem starts emitting, and does so in child
		/// systems too when withChildren is true.
		/// </summary>
		public void Play(bool withChildren) { playCount++; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake;
		public float volume = 1f, pitch = 1f, maxDistance = 500f, spatialBlend;
		public AudioRolloffMode rolloffMode;
		public int playCount;
		bool playing;
		float startedAt;

		public void Play()
		{
			playing = true;
			startedAt = Time.time;
			playCount++;
		}

		public void Stop() { playing = false; }

		public bool isPlaying
		{
			get { return playing && (loop || (clip != null && Time.time - startedAt < clip.length)); }
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime;
		public bool IsName(string name) { return state == name; }
	}

	public class Animator : Behaviour
	{
		public float clipLength = 1f;
		/// <summary>The controller's exit transitions: state -> the state that follows it.</summary>
		public Dictionary<string, string> transitions = new Dictionary<string, string>();
		public string state = "";
		public float normalizedTime;
		public Dictionary<string, object> parameters = new Dictionary<string, object>();

		internal override Component Clone()
		{
			Animator copy = (Animator)base.Clone();
			copy.parameters = new Dictionary<string, object>(parameters);
			return copy;
		}

		public void Play(string stateName) { Play(stateName, 0, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		/// <summary>
		/// The layer argument is ignored, so one state serves every layer. Unity's Animator keeps a
		/// state per layer.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			this.normalizedTime = normalizedTime;
		}

		/// <summary>
		/// Parameters are only stored and no transition reads them, so a trigger stays set. In
		/// Unity, conditions on parameters drive transitions and a consumed trigger resets.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { state = state, normalizedTime = normalizedTime };
		}

		/// <summary>A state past its end for a frame moves on along its exit transition.</summary>
		internal void Tick(float dt)
		{
			string next;
			if (normalizedTime > 1f && transitions.TryGetValue(state, out next)) Play(next);
			else normalizedTime += dt / clipLength;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public int pixelWidth = 1280, pixelHeight = 720;

		/// <summary>A ray from the camera through a pixel, for its position, rotation and vertical fov.</summary>
		public Ray ScreenPointToRay(Vector3 pos)
		{
			float t = (float)Math.Tan(fieldOfView * Math.PI / 360);
			float x = (pos.x / pixelWidth * 2 - 1) * t * pixelWidth / pixelHeight;
			float y = (pos.y / pixelHeight * 2 - 1) * t;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		internal virtual float radius { get { return 0f; } }
	}

	public class SphereCollider : Collider
	{
		public float size = 0.5f;
		/// <summary>
		/// The sphere is centred on the transform, with radius size and no scale. Unity's
		/// SphereCollider adds its center offset and the transform's scale.
		/// </summary>
		internal override float radius { get { return size; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }

		/// <summary>The nearest sphere collider that the ray enters within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float best = maxDistance;
			foreach (Collider c in Engine.FindAll<Collider>())
			{
				if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
				Vector3 toCentre = c.transform.position - ray.origin;
				float along = Vector3.Dot(toCentre, ray.direction);
				float d2 = Vector3.Dot(toCentre, toCentre) - along * along;
				float r2 = c.radius * c.radius;
				if (d2 > r2) continue;
				float enter = along - (float)Math.Sqrt(r2 - d2);
				if (enter < 0 || enter > best) continue;
				best = enter;
				hit.collider = c;
				hit.point = ray.origin + ray.direction * enter;
				hit.normal = (hit.point - c.transform.position).normalized;
			}
			return hit.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Engine.FindAll<Collider>().FindAll(c => c.enabled && c.gameObject.activeInHierarchy &&
				Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
		}
	}
}

namespace UnityEngine.AI
{
	/// <summary>Moves straight toward its destination at speed each frame; velocity is exactly zero at rest.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance;
		public bool pathPending;
		public Vector3 destination;
		public Vector3 velocity;
		bool hasPath, stopped;

		/// <summary>
		/// Always returns true and never reads stoppingDistance, so the agent goes all the way to
		/// its destination. Unity's agent can return false and halts within stoppingDistance.
		/// </summary>
		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : 0f; } }
		public void Stop() { stopped = true; velocity = Vector3.zero; }
		public void Resume() { stopped = false; }

		internal void Tick(float dt)
		{
			velocity = Vector3.zero;
			if (stopped || !hasPath || remainingDistance <= 0f || speed <= 0f) return;
			Vector3 step = (destination - transform.position).normalized * speed * dt;
			if (step.magnitude >= remainingDistance) transform.position = destination;
			else
			{
				transform.position += step;
				velocity = step / dt;
			}
		}
	}

	public class NavMeshObstacle : Behaviour { }
}

namespace UnityEngine
{
	public class RectTransform : Component
	{
		public Vector2 anchoredPosition;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public RectTransform rectTransform
		{
			get { return GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>(); }
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public float fillAmount = 1f;
	}
}
