// Stand-in for the Unity engine (UnityEngine and its UI, scene, event and physics parts): only the
// members the game's scripts call, behaving as Unity does for them, plus Engine, the calls the host
// program uses to lay scenes, run frames and deliver touches. Not Unity itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static GameObject Instantiate(GameObject original)
		{
			return Instantiate(original, original.transform.position, original.transform.rotation);
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var clone = Engine.Copy(original, null);
			clone.name += "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
		{
			var clone = Instantiate(original, position, rotation);
			clone.transform.SetParent(parent);
			return clone;
		}

		// The object goes at the end of the frame once the time has passed.
		public static void Destroy(Object obj, float t = 0)
		{
			// A component passed here dooms its whole GameObject, unlike Unity, where destroying a
			// component removes only that component.
			Engine.doomed.Add((obj as GameObject ?? ((Component)obj).gameObject, Engine.clock + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			(target as GameObject ?? ((Component)target).gameObject).kept = true;
		}

		// Components on active objects, in the order they were laid.
		public static T[] FindObjectsOfType<T>()
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool kept;
		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
			{
				return default;
			}
			return components.OfType<T>().Concat(transform.children.Select(c => c.gameObject.GetComponentInChildren<T>())).FirstOrDefault(c => c != null);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
	}

	public class Component : Object
	{
		// Behaviours, colliders and renderers can be switched off.
		public bool enabled = true;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		internal override Component Copy()
		{
			var copy = (MonoBehaviour)base.Copy();
			copy.started = false;
			return copy;
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		// Setting the parent keeps the world position, as SetParent does.
		public Transform parent { get => parentTransform; set => SetParent(value); }
		public int childCount => children.Count;

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
		}

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		public Vector3 forward => rotation * new Vector3(0, 0, 1);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// Unity turns about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => Turn(y, 0, 1, 0) * Turn(x, 1, 0, 0) * Turn(z, 0, 0, 1);

		static Quaternion Turn(float degrees, float ax, float ay, float az)
		{
			float half = degrees * MathF.PI / 360, s = MathF.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(half));
		}

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(p.x, p.y, p.z);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			float angle = MathF.Acos(Math.Min(dot, 1)), s = MathF.Sin(angle);
			if (s < 1e-5f)
			{
				return b;
			}
			float wa = MathF.Sin((1 - t) * angle) / s, wb = MathF.Sin(t * angle) / s;
			return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
		}

		// Degrees from 0 to 360, in the order Euler takes them.
		public Vector3 eulerAngles => new Vector3(
			Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
			Degrees(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
			Degrees(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));

		static float Degrees(float radians)
		{
			float d = radians * 180 / MathF.PI;
			return d < 0 ? d + 360 : d;
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public bool Intersects(Bounds b) =>
			2 * MathF.Abs(center.x - b.center.x) <= size.x + b.size.x &&
			2 * MathF.Abs(center.y - b.center.y) <= size.y + b.size.y &&
			2 * MathF.Abs(center.z - b.center.z) <= size.z + b.size.z;
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 center;
		internal virtual Vector3 Size => default;

		// World bounds, axis aligned; a switched off collider has none.
		public Bounds bounds => enabled && gameObject.activeInHierarchy ? new Bounds(transform.position + transform.rotation * center, Size) : default;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 Size => size;
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2;
		internal override Vector3 Size => new Vector3(2 * radius, height, 2 * radius);
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject => collider.gameObject;
	}

	public class Animator : Component
	{
		public Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public int GetInteger(string name) => parameters.TryGetValue(name, out var v) ? (int)v : 0;

		// A clone starts from the controller's defaults.
		internal override Component Copy()
		{
			var copy = (Animator)base.Copy();
			copy.parameters = new Dictionary<string, object>();
			return copy;
		}
	}

	public class Animation : Component
	{
		public readonly List<string> queued = new List<string>();

		/// <summary>
		/// Only records the name, while Unity's PlayQueued plays the clip after the current one.
		/// </summary>
		public void PlayQueued(string animation) => queued.Add(animation);
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public float volume = 1;
		public AudioClip playing;

		/// <summary>
		/// Only records the clip and ignores volumeScale, while Unity's PlayOneShot plays the
		/// sound.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) => playing = clip;
		public void Stop() => playing = null;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play() => isPlaying = true;
	}

	public class Light : Component
	{
	}

	public class MeshRenderer : Component
	{
	}

	public class Canvas : Component
	{
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random();

		// The upper bound is left out.
		public static int Range(int min, int max) => generator.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		/// <summary>
		/// Only sets the flag the host loop stops on, while Unity's Quit ends the player.
		/// </summary>
		public static void Quit() => Engine.quit = true;
	}

	// Saved settings, kept in memory; a missing key reads 0.
	public class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> saved = new Dictionary<string, object>();

		public static int GetInt(string key) => saved.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static float GetFloat(string key) => saved.TryGetValue(key, out var v) && v is float f ? f : 0;
		public static void SetInt(string key, int value) => saved[key] = value;
		public static void SetFloat(string key, float value) => saved[key] = value;
		public static bool HasKey(string key) => saved.ContainsKey(key);
	}

	// What the host drives: scene builders, frames and touches.
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(GameObject obj, float due)> doomed = new List<(GameObject, float)>();
		internal static float clock;
		internal static string scene = "", pendingScene;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// Lays the objects of a scene by its name.
		public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		public static bool quit { get; internal set; }

		// A new run: no scene, saved settings or reported scores; objects kept across loads stay.
		public static void Reset(int seed)
		{
			Unload();
			PlayerPrefs.saved.Clear();
			Social.Reset();
			Random.generator = new System.Random(seed);
			doomed.Clear();
			touching.Clear();
			scene = "";
			pendingScene = null;
			quit = false;
		}

		// Start for new behaviours, physics, Update, then destroys and a pending scene swap.
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			clock += deltaTime;
			foreach (var b in Behaviours())
			{
				Begin(b);
			}
			Physics(deltaTime);
			// Only Start and Update are sent each frame, with no Awake, OnEnable or LateUpdate as
			// Unity has.
			foreach (var b in Behaviours())
			{
				Begin(b);
				if (b.started && b.enabled && b.gameObject.activeInHierarchy)
				{
					Send(b, "Update");
				}
			}
			foreach (var d in doomed.Where(d => d.due <= clock).ToList())
			{
				Remove(d.obj);
				doomed.Remove(d);
			}
			if (pendingScene != null)
			{
				Unload();
				scene = pendingScene;
				pendingScene = null;
				builders[scene]();
			}
		}

		public static void Pointer(GameObject target, bool down)
		{
			foreach (var c in target.components.ToList())
			{
				if (down && c is IPointerDownHandler d)
				{
					d.OnPointerDown(new PointerEventData());
				}
				else if (!down && c is IPointerUpHandler u)
				{
					u.OnPointerUp(new PointerEventData());
				}
			}
		}

		internal static GameObject Copy(GameObject original, Transform parent)
		{
			var copy = new GameObject(original.name) { tag = original.tag };
			copy.SetActive(original.activeSelf);
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (var c in original.components.Skip(1))
			{
				var clone = c.Copy();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (var child in original.transform.children)
			{
				Copy(child.gameObject, copy.transform);
			}
			return copy;
		}

		static List<MonoBehaviour> Behaviours() => Object.FindObjectsOfType<MonoBehaviour>().ToList();

		static void Begin(MonoBehaviour b)
		{
			if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
			{
				b.started = true;
				Send(b, "Start");
			}
		}

		// Calls a message as Unity does: by name, private or public; an exception is logged and the
		// frame goes on.
		static void Send(Component c, string message, object arg = null)
		{
			MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}

		static void Message(Collider to, string message, object arg)
		{
			foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
			{
				Send(b, message, arg);
			}
		}

		// Bodies move by their velocity; overlaps give collision and trigger messages.
		static void Physics(float deltaTime)
		{
			foreach (var body in Object.FindObjectsOfType<Rigidbody>())
			{
				// Bodies move by velocity alone, with no gravity and no collision response, while
				// Unity's Rigidbody falls under gravity by default and is pushed apart on contact.
				body.transform.position += body.velocity * deltaTime;
			}
			var colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null || !a.bounds.Intersects(b.bounds))
					{
						continue;
					}
					now.Add((a, b));
					if (a.isTrigger || b.isTrigger)
					{
						// Triggers get only Stay and Exit here; Unity also sends OnTriggerEnter on
						// the first frame of an overlap.
						Message(a, "OnTriggerStay", b);
						Message(b, "OnTriggerStay", a);
					}
					else if (!touching.Contains((a, b)))
					{
						var contacts = new[] { new ContactPoint { point = (a.bounds.center + b.bounds.center) * 0.5f } };
						Message(a, "OnCollisionEnter", new Collision { collider = b, contacts = contacts });
						Message(b, "OnCollisionEnter", new Collision { collider = a, contacts = contacts });
					}
				}
			}
			foreach (var (a, b) in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
			{
				if (!a.gameObject.destroyed && !b.gameObject.destroyed)
				{
					Message(a, "OnTriggerExit", b);
					Message(b, "OnTriggerExit", a);
				}
			}
			touching = now;
		}

		static void Unload()
		{
			foreach (var o in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
			{
				Remove(o);
			}
		}

		static void Remove(GameObject o)
		{
			foreach (var child in o.transform.children.ToList())
			{
				Remove(child.gameObject);
			}
			o.destroyed = true;
			objects.Remove(o);
			o.transform.parent?.children.Remove(o.transform);
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
	}

	public class Text : Component
	{
		public string text = "";
	}

	public class Slider : Component
	{
		private float current;
		public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();

		/// <summary>
		/// No range and no clamp here; Unity's Slider clamps value to minValue..maxValue, 0 to 1 by
		/// default, so the 100 the host sets would read 1 in Unity.
		/// </summary>
		public float value { get => current; set => onValueChanged.Change(ref current, value); }
	}

	public class Toggle : Component
	{
		private bool on;
		public Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();

		public bool isOn { get => on; set => onValueChanged.Change(ref on, value); }
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent<T>
	{
		private Action<T> listeners;

		public void AddListener(Action<T> call) => listeners += call;
		public void Invoke(T value) => listeners?.Invoke(value);

		// A new value raises the event, as a scene's wiring hears it.
		internal void Change(ref T field, T value)
		{
			if (!EqualityComparer<T>.Default.Equals(field, value))
			{
				field = value;
				Invoke(value);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	// The swap happens at the end of the frame.
	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Engine.scene };
		public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
	}
}
