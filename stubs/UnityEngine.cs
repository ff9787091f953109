// Stand-in for the Unity engine: only what the game calls, with Unity's messages, coroutines and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Here only null tests false; in Unity a destroyed object also tests false.
		/// </summary>
		public static implicit operator bool(Object obj) {
			return !ReferenceEquals(obj, null);
		}

		/// <summary>
		/// Copies only the components and not the child objects, unlike Unity, which clones the
		/// whole hierarchy.
		/// </summary>
		public static GameObject Instantiate(GameObject original) {
			var copy = new GameObject(original.name + "(Clone)") { active = false };
			foreach (Component c in original.components.Skip(1)) {
				var clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour b) b.awoken = b.started = false;
				copy.components.Add(clone);
			}
			copy.transform.position = original.transform.position;
			copy.SetActive(original.activeSelf);
			return copy;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		/// <summary>
		/// Here routines keep running after their object is deactivated, unlike Unity, which stops
		/// them.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) {
			Engine.Run(routine);
		}

		public void StopCoroutine(IEnumerator routine) {
			Engine.routines.RemoveAll(r => r.routine == routine);
		}

		public static void print(object message) {
			Console.WriteLine(message);
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			all.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			if (activeInHierarchy) Engine.Wake(new[] { c }.OfType<MonoBehaviour>());
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Deactivating sends no OnDisable here, unlike Unity.
		/// </summary>
		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) Engine.Wake(Engine.Tree(this));
		}
	}

	public class Transform : Component {
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}

		public Vector3 position {
			// Adds only the parent's position; Unity also applies the parent's rotation and scale.
			get { return parent ? parent.position + localPosition : localPosition; }
			set { localPosition = parent ? value - parent.position : value; }
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static float Distance(Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override string ToString() {
			return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
	}

	public static class Time {
		public static float timeScale = 1;
		public static float realtimeSinceStartup { get; internal set; }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class PlayerPrefs {
		internal static Dictionary<string, int> prefs = new Dictionary<string, int>();
		/// <summary>
		/// Prefs here live only in memory, unlike Unity, which keeps them between runs.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) { return prefs.GetValueOrDefault(key, defaultValue); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
	}

	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	public class AudioClip : Object { }
	public class Camera : Component { public int cullingMask; }

	public class AudioSource : Component {
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("Sound: " + clip.name); }
	}

	// The stand-in's own: plays frames and sends Unity's messages.
	public static class Engine {
		internal static List<(IEnumerator routine, double until)> routines = new List<(IEnumerator, double)>();
		private static double scaledTime;

		internal static IEnumerable<MonoBehaviour> Tree(GameObject obj) {
			return obj.components.OfType<MonoBehaviour>().Concat(obj.transform.children.Where(t => t.gameObject.activeSelf).SelectMany(t => Tree(t.gameObject)));
		}

		internal static void Wake(IEnumerable<MonoBehaviour> behaviours) {
			var list = behaviours.ToList();
			foreach (var b in list) {
				if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
				Send(b, "OnEnable");
			}
			// Start runs at once on activation here, whereas Unity defers it until just before the
			// behaviour's first Update.
			foreach (var b in list) if (!b.started) { b.started = true; Send(b, "Start"); }
		}

		private static void Send(MonoBehaviour b, string message) {
			b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
		}

		internal static void Run(IEnumerator routine) {
			if (routine.MoveNext()) routines.Add((routine, scaledTime + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		public static void Frame(float seconds) {
			Time.realtimeSinceStartup += seconds;
			scaledTime += seconds * Time.timeScale;
			foreach (var b in Object.FindObjectsOfType<MonoBehaviour>()) if (b.started) Send(b, "Update");
			foreach (var r in routines.Where(r => r.until <= scaledTime).ToList()) if (routines.Remove(r)) Run(r.routine);
		}

		public static void Reset() {
			GameObject.all.Clear();
			routines.Clear();
			PlayerPrefs.prefs.Clear();
			Time.timeScale = 1;
			Time.realtimeSinceStartup = 0;
			SceneManagement.SceneManager.lastLevel = -1;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component { public string text; }
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager {
		public static int lastLevel { get; internal set; }
		public static LoadSceneMode lastMode { get; private set; }

		/// <summary>
		/// Only prints and records the level; no scene is loaded.
		/// </summary>
		public static void LoadScene(int level, LoadSceneMode mode) {
			Console.WriteLine("Loading level " + level + " (" + mode + ")");
			lastLevel = level;
			lastMode = mode;
		}
	}
}
