// A plain stand-in for the Unity engine (4.x API): only the members that this project calls, and the
// engine's own part that the host drives (Engine: levels and frames). Nothing is drawn or heard: a
// sound or a URL is printed, and a rigidbody only moves by its velocity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
	}

	public class Material : Object { }

	public class AudioClip : Object { }

	public class GameObject : Object
	{
		public bool activeSelf = true;
		public readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>Calls the method on every script of an active object, as Unity does.</summary>
		public void SendMessage(string methodName, object value)
		{
			if (activeInHierarchy)
				foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
					Engine.Call(script, methodName, value);
		}

		/// <summary>Finds an object by its path from a root, such as "CheckPoints/2", active or not.</summary>
		public static GameObject Find(string path)
		{
			string[] names = path.Split('/');
			Transform found = Engine.Objects.Find(o => o.transform.parent == null && o.name == names[0])?.transform;
			for (int i = 1; found != null && i < names.Length; i++)
				found = found.FindChild(names[i]);
			return found?.gameObject;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition, localEulerAngles, localScale = Vector3.one;

		public Transform root { get { return parent == null ? this : parent.root; } }

		/// <summary>The heading in the ground plane, from the rotation about y.</summary>
		public Vector3 forward
		{
			get
			{
				double yaw = localEulerAngles.y * Math.PI / 180;
				return new Vector3((float)Math.Sin(yaw), 0, (float)Math.Cos(yaw));
			}
		}

		public Transform FindChild(string name)
		{
			return Engine.Objects.Find(o => o.transform.parent == this && o.name == name)?.transform;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
	}

	public class Collider : Component { }

	public class ParticleSystem : Component
	{
		public int particleCount;

		public void Emit(int count)
		{
			particleCount += count;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			if (enabled && gameObject.activeInHierarchy)
				Debug.Log("Sound: " + clip.name);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, 0);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.Invokes.Add(new Engine.Pending { script = this, method = methodName, due = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			Engine.Invokes.RemoveAll(p => p.script == this && p.method == methodName);
		}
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

		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>From min up to, but not including, max.</summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class Mathf
	{
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
	}

	/// <summary>Kept in memory for as long as the process runs.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue) { return prefs.TryGetValue(key, out object v) ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return prefs.TryGetValue(key, out object v) ? (float)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Application
	{
		public static int loadedLevel;

		public static void LoadLevel(string name) { Engine.Load(Array.IndexOf(Engine.Levels, name)); }
		public static void LoadLevel(int index) { Engine.Load(index); }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum KeyCode { A }

	public static class Input
	{
		/// <summary>The keys that went down in this frame; the host adds them.</summary>
		public static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return Down.Contains(key); }
	}

	/// <summary>
	/// The engine's own part that the host drives: the levels in build order, the host's builder for
	/// each, and the frames, run at a fixed step.
	/// </summary>
	public static class Engine
	{
		public const float Step = 1f / 64;
		public static string[] Levels;
		public static Action<int> Build;
		public static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Pending> Invokes = new List<Pending>();
		static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();

		internal class Pending
		{
			public MonoBehaviour script;
			public string method;
			public float due, rate;
		}

		/// <summary>Destroys the loaded objects with their invokes, builds the level and starts it.</summary>
		public static void Load(int level)
		{
			Objects.Clear();
			Invokes.Clear();
			awoken.Clear();
			started.Clear();
			Application.loadedLevel = level;
			Build(level);
			Pass(1);
		}

		/// <summary>Runs frames for that many seconds: scripts, then due invokes, then rigidbodies.</summary>
		public static void Run(float seconds)
		{
			for (int frame = (int)Math.Round(seconds / Step); frame > 0; frame--)
			{
				Time.deltaTime = Step * Time.timeScale;
				Time.time += Time.deltaTime;
				Pass(2);
				for (Pending p; (p = Invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).FirstOrDefault()) != null; )
				{
					if (p.rate > 0)
						p.due += p.rate;
					else
						Invokes.Remove(p);
					Call(p.script, p.method, null);
				}
				foreach (Rigidbody body in Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null && !b.isKinematic))
					body.transform.localPosition += body.velocity * Time.deltaTime;
				Input.Down.Clear();
			}
		}

		// Phase 0 wakes every script of an active object once; 1 starts the enabled ones once; 2 updates them.
		static void Pass(int lastPhase)
		{
			for (int phase = 0; phase <= lastPhase; phase++)
				foreach (MonoBehaviour script in Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
				{
					if (awoken.Add(script))
						Call(script, "Awake", null);
					if (phase == 0 || !script.enabled || !script.gameObject.activeInHierarchy)
						continue;
					if (started.Add(script))
						Call(script, "Start", null);
					if (phase == 2)
						Call(script, "Update", null);
				}
		}

		internal static void Call(MonoBehaviour script, string methodName, object value)
		{
			MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}
}
