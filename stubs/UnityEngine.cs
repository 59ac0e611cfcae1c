// Stand-in for the game engine's scripting types: objects and scripts, transforms and vectors,
// time, input, application and screen settings. Only what the game's scripts and the console host
// call; the frame loop behind them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>An object tests false once destroyed.</summary>
		public static implicit operator bool(Object o) { return o is not null && !o.destroyed; }

		public static Object Instantiate(Object original)
		{
			var from = (GameObject)original;
			var copy = new GameObject(from.name + "(Clone)") { tag = from.tag, active = from.active, awake = false };
			copy.transform.position = from.transform.position;
			copy.transform.rotation = from.transform.rotation;
			var map = new Dictionary<object, object> { { from, copy }, { from.transform, copy.transform } };
			foreach (var c in from.components)
			{
				var n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			// copies of the scripts' field values; fields that point into the original point at the copy
			foreach (var c in from.components)
				for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var v = f.GetValue(c);
						f.SetValue(map[c], v != null && map.TryGetValue(v, out var m) ? m : v);
					}
			if (copy.active) copy.wake();
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// Destroy acts at once here and ignores anything but a GameObject. Unity waits until the
		/// end of the frame and can also remove a single component.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!(obj is GameObject o) || o.destroyed) return;
			if (o.active && o.awake) foreach (var c in o.components.ToArray()) Engine.send(c, "OnDisable");
			foreach (var c in o.components) Engine.stopAll(c);
			o.destroyed = true;
			Engine.objects.Remove(o);
		}

		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }

		/// <summary>The active objects of the scene, or the scripts of that type on them.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var live = Engine.objects.Where(o => o.active);
			return (typeof(T) == typeof(GameObject) ? live.Cast<T>() : live.SelectMany(o => o.components).OfType<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform = new Transform();
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, awake, kept;

		public GameObject(string name)
		{
			this.name = name;
			awake = !Engine.building;
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed; } }

		public void SetActive(bool value)
		{
			if (value == active) return;
			active = value;
			if (Engine.building) return;
			if (value) { wake(); return; }
			if (!awake) return;
			foreach (var c in components.ToArray())
			{
				Engine.send(c, "OnDisable");
				Engine.stop(c, null, false);
			}
		}

		/// <summary>Awake the first time, then OnEnable, for each script.</summary>
		internal void wake()
		{
			bool first = !awake;
			awake = true;
			foreach (var c in components.ToArray())
			{
				if (first) Engine.send(c, "Awake");
				Engine.send(c, "OnEnable");
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (awake && active && !Engine.building)
			{
				Engine.send(c, "Awake");
				Engine.send(c, "OnEnable");
			}
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>Calls the message on each script of the object, whatever its access.</summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (var c in components.ToArray()) Engine.send(c, methodName, value);
		}

		public static GameObject FindWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			return Engine.objects.FirstOrDefault(o => o.active && o.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) { Engine.start(this, null, routine); }

		/// <summary>Starts the script's IEnumerator method of that name.</summary>
		public void StartCoroutine(string methodName) { Engine.start(this, methodName, (IEnumerator)Engine.send(this, methodName)); }

		public void StopCoroutine(string methodName) { Engine.stop(this, methodName, false); }

		public void StopAllCoroutines() { Engine.stop(this, null, false); }

		public void Invoke(string methodName, float time) { Engine.invoke(this, methodName, time); }

		public void CancelInvoke(string methodName) { Engine.stop(this, methodName, true); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>No parents: localPosition is position. Rotation is kept but never turns the axes.</summary>
	public class Transform
	{
		public Vector3 position;
		public Quaternion rotation;

		public Vector3 localPosition { get { return position; } set { position = value; } }
		public Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion
	{
		public static readonly Quaternion identity = new Quaternion();
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>min to max - 1.</summary>
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>();

		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }

		/// <summary>The host presses or lets go of a button.</summary>
		public static void SetButton(string buttonName, bool down)
		{
			if (down) held.Add(buttonName); else held.Remove(buttonName);
		}
	}

	/// <summary>No colliders are simulated: a ray hits nothing.</summary>
	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return new RaycastHit2D(); }
	}

	public struct RaycastHit2D
	{
		public static implicit operator bool(RaycastHit2D hit) { return false; }
	}

	public struct LayerMask
	{
		/// <summary>No layers are named here.</summary>
		public static int NameToLayer(string layerName) { return -1; }
	}

	public class Collider2D : Component { }

	public static class Application
	{
		public static int targetFrameRate;
		public static event Action quitting;

		public static void Quit() { quitting?.Invoke(); }

		/// <summary>No browser is started: the address is printed.</summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int sleepTimeout;
		/// <summary>
		/// This is writable so tests can set the width. In Unity it is read-only and reports the
		/// display.
		/// </summary>
		public static Resolution currentResolution = new Resolution { width = 1280, height = 720 };
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.prefab(path); }

		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class Animator : Component
	{
		/// <summary>The last state played.</summary>
		public string state;

		public void Play(string stateName) { state = stateName; }

		/// <summary>Turned on again, it starts over from its default state.</summary>
		void OnEnable() { state = null; }
	}

	public class AudioSource : Component
	{
		public bool isPlaying;

		public void Play() { isPlaying = true; }

		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static bool pause;
	}

	public class Camera : Component { }

	public static class WWW
	{
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}
}
