// Stand-in for the Unity engine, with its UI and Advertisements modules: only the members that the
// game's scripts and the example call. The engine's own part (the scene list, loading, the frame
// loop) is driven by the host, the example, through Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public static implicit operator bool (Object o) {
			return o != null;
		}

		/// <summary>
		/// Makes an empty object named like a Unity clone; unlike Unity, it copies no components
		/// and no children of the original.
		/// </summary>
		public static Object Instantiate (Object original) {
			return new GameObject (original.name + "(Clone)");
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			return Application.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.Prepend<Object> (o)).OfType<T> ().ToArray ();
		}

		public static T FindObjectOfType<T> () where T : Object {
			return FindObjectsOfType<T> ().FirstOrDefault ();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Application.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only sets the flag. Unlike Unity, it sends no OnEnable, OnDisable or first Awake to the
		/// object's scripts.
		/// </summary>
		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		// Calls the method of that name, private ones too, on each component that has it, as Unity's messages do.
		public void SendMessage (string methodName, object value = null) {
			// A name that no component has is skipped silently, where Unity's default SendMessage
			// logs an error for it.
			foreach (Component component in components.ToArray ()) {
				component.Message (methodName, value);
			}
		}

		public static GameObject Find (string name) {
			return FindObjectsOfType<GameObject> ().FirstOrDefault (o => o.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		internal void Message (string methodName, object value) {
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke (this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : new[] { value }, null);
			}
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void Invoke (string methodName, float time) {
			Application.timers.Add ((Time.time + time, () => Message (methodName, null)));
		}

		public void StartCoroutine (IEnumerator routine) {
			// Each yield must be a WaitForSeconds, since Current is cast to it; Unity also accepts
			// null and other yields.
			if (routine.MoveNext ()) {
				Application.timers.Add ((Time.time + ((WaitForSeconds)routine.Current).seconds, () => StartCoroutine (routine)));
			}
		}

		public static void print (object message) {
			Debug.Log (message);
		}
	}

	public class Transform : Component {
		public Vector3 eulerAngles;
		public Transform parent { get; private set; }
		readonly List<Transform> children = new List<Transform> ();

		public void SetParent (Transform parent) {
			this.parent = parent;
			parent.children.Add (this);
		}

		public Transform GetChild (int index) {
			return children [index];
		}

		/// <summary>
		/// The angles add up without wrapping, while Unity keeps eulerAngles between 0 and 360.
		/// </summary>
		public void Rotate (Vector3 eulers) {
			eulerAngles = new Vector3 (eulerAngles.x + eulers.x, eulerAngles.y + eulers.y, eulerAngles.z + eulers.z);
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 up = new Vector3 (0, 1, 0);

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator * (Vector3 v, float d) {
			return new Vector3 (v.x * d, v.y * d, v.z * d);
		}
	}

	public class Camera : Behaviour {
		public static Camera main {
			get { return FindObjectsOfType<Camera> ().FirstOrDefault (c => c.tag == "MainCamera"); }
		}
	}

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop; in Unity it turns false when the clip ends.
		/// </summary>
		public void Play () {
			isPlaying = true;
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	public class Collider : Component {
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		internal static float time;

		internal static void Advance (float seconds) {
			deltaTime = seconds * timeScale;
			time += deltaTime;
		}
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, int> values = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) {
			return values.TryGetValue (key, out int value) ? value : defaultValue;
		}

		/// <summary>
		/// Held in memory only, where Unity writes PlayerPrefs to disk.
		/// </summary>
		public static void SetInt (string key, int value) {
			values [key] = value;
		}

		public static void DeleteAll () {
			values.Clear ();
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}

		public static void LogError (object message) {
			Console.WriteLine ("Error: " + message);
		}
	}

	public static class Resources {
		// The art is not here: a blank placeholder of that name, kept out of the scene.
		public static Object Load (string path) {
			GameObject placeholder = new GameObject (path);
			Application.objects.Remove (placeholder);
			return placeholder;
		}
	}

	public static class Application {
		// Set by the host: the scene names in build order, and the code that builds a scene's objects.
		public static string[] levels;
		public static Action<string> buildLevel;
		public static int loadedLevel { get; private set; }
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<(float due, Action run)> timers = new List<(float, Action)> ();
		const float frame = 1 / 64f;

		public static void LoadLevel (int index) {
			LoadLevel (levels [index]);
		}

		/// <summary>
		/// The scene changes at once, where Unity finishes a load at the next frame.
		/// </summary>
		public static void LoadLevel (string name) {
			loadedLevel = Array.IndexOf (levels, name);
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour> ()) {
				behaviour.Message ("OnDestroy", null);
			}
			objects.Clear ();
			timers.Clear ();
			buildLevel (name);
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour> ()) {
				behaviour.Message ("Awake", null);
			}
			Frame (0);
		}

		// The engine's loop, for the host: runs frames for that many seconds of real time.
		public static void Run (float seconds) {
			for (float left = seconds; left > 0; left -= frame) {
				Frame (Math.Min (frame, left));
			}
		}

		static void Frame (float seconds) {
			Time.Advance (seconds);
			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour> ().Where (b => b.enabled).ToArray ();
			foreach (MonoBehaviour behaviour in behaviours.Where (b => !b.started)) {
				behaviour.started = true;
				behaviour.Message ("Start", null);
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				behaviour.Message ("Update", null);
			}
			foreach (var timer in timers.Where (t => t.due <= Time.time).ToArray ()) {
				timers.Remove (timer);
				timer.run ();
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
	}
}

namespace UnityEngine.SceneManagement {
}

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	// No ad network here: an ad is always ready, and showing one prints a line.
	public static class Advertisement {
		// What a rewarded show reports; only a test sets another result.
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady (string placementId = null) {
			return true;
		}

		public static void Show () {
			Console.WriteLine ("Unity Ads: an ad is shown");
		}

		public static void Show (string placementId, ShowOptions showOptions) {
			Console.WriteLine ("Unity Ads: " + placementId + " is shown");
			showOptions.resultCallback (result);
		}
	}
}
