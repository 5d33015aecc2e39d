// Plain stand-in for the Unity engine: only the members that the game's scripts call, and Engine.Frame,
// which runs one frame of the scene as Unity's loop does. Nothing is drawn or played: sounds are logged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
	}

	public class GameObject : Object {
		public static List<GameObject> scene = new List<GameObject>();
		public string tag = "Untagged";
		public bool activeSelf = true;
		public List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			scene.Add(this);
			transform = AddComponent<Transform>();
		}
		public GameObject gameObject { get { return this; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public void SetActive (bool value) {
			activeSelf = value;
		}
		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		public T GetComponent<T> () where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}
		public Component GetComponent (string type) {
			return components.Find(c => c.GetType().Name == type);
		}
		/// <summary>
		/// An undefined tag gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag (string tag) {
			return scene.Find(o => o.activeSelf && o.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal List<KeyValuePair<IEnumerator, float>> routines = new List<KeyValuePair<IEnumerator, float>>();

		/// <summary>
		/// The first step runs at once, as in Unity, but a yield of null made during Update is due
		/// immediately and resumes in the same frame's coroutine pass, where Unity waits for the
		/// next frame.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			Engine.Step(this, routine);
		}
		public void StopCoroutine (IEnumerator routine) {
			routines.RemoveAll(r => r.Key == routine);
		}
	}

	/// <summary>
	/// The loop that Unity runs. The start calls Frame for each frame and sets layout, which lays
	/// out the objects of a scene that LoadLevel names.
	/// </summary>
	public static class Engine {
		public static Action<string> layout;
		static float time;

		public static void Frame (float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			List<MonoBehaviour> fresh = Behaviours().Where(b => !b.started).ToList();
			fresh.ForEach(b => b.started = true);
			// Awake waits for the next Frame and skips disabled or inactive components, whereas
			// Unity calls it from AddComponent.
			fresh.ForEach(b => Call(b, "Awake"));
			fresh.ForEach(b => Call(b, "Start"));
			Behaviours().ForEach(b => Call(b, "Update"));
			Behaviours().ForEach(b => Call(b, "LateUpdate"));
			foreach (MonoBehaviour b in Behaviours()) {
				foreach (KeyValuePair<IEnumerator, float> r in b.routines.Where(r => r.Value <= time).ToList()) {
					b.routines.Remove(r);
					Step(b, r.Key);
				}
			}
			if (Application.pending != null) {
				GameObject.scene.Clear();
				Application.loadedLevelName = Application.pending;
				Application.pending = null;
				Debug.Log("Loaded scene " + Application.loadedLevelName);
				layout(Application.loadedLevelName);
			}
		}

		internal static void Step (MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				owner.routines.Add(new KeyValuePair<IEnumerator, float>(routine, time + (wait == null ? 0 : wait.seconds)));
			}
		}

		static List<MonoBehaviour> Behaviours () {
			return GameObject.scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
		}

		static void Call (MonoBehaviour behaviour, string message) {
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (method != null) {
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}

	public class Transform : Component {
		public Transform parent;
		public Quaternion localRotation;
		Vector3 localPosition;

		/// <summary>
		/// Only the parent's position is added; Unity also applies the parent's rotation.
		/// </summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString () { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	/// <summary>
	/// A rotation kept as its Euler angles in degrees, turned about z, then x, then y, as Unity does.
	/// </summary>
	public struct Quaternion {
		float x, y, z;

		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion { x = x, y = y, z = z };
		}
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			double a = q.z * Math.PI / 180, b = q.x * Math.PI / 180, c = q.y * Math.PI / 180;
			v = new Vector3((float)(v.x * Math.Cos(a) - v.y * Math.Sin(a)), (float)(v.x * Math.Sin(a) + v.y * Math.Cos(a)), v.z);
			v = new Vector3(v.x, (float)(v.y * Math.Cos(b) - v.z * Math.Sin(b)), (float)(v.y * Math.Sin(b) + v.z * Math.Cos(b)));
			return new Vector3((float)(v.x * Math.Cos(c) + v.z * Math.Sin(c)), v.y, (float)(v.z * Math.Cos(c) - v.x * Math.Sin(c)));
		}
		public override string ToString () { return new Vector3(x, y, z).ToString(); }
	}

	public static class PlayerPrefs {
		public static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt (string key) { return prefs.GetValueOrDefault(key) is int value ? value : 0; }
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static string GetString (string key) { return prefs.GetValueOrDefault(key) as string ?? ""; }
		public static void SetString (string key, string value) { prefs[key] = value; }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application {
		public static RuntimePlatform platform;
		public static string loadedLevelName = "";
		public static string pending;

		public static void LoadLevel (string name) { pending = name; }
		public static void OpenURL (string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
	}

	public class HideInInspector : Attribute {
	}

	public enum KeyCode { Home, Escape, F2, UpArrow }

	public enum TouchPhase { Began, Ended }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static bool mouseUp;
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch (int index) { return touches[index]; }
		public static bool GetKey (KeyCode key) { return held.Contains(key); }
		/// <summary>
		/// The button number is ignored, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonUp (int button) { return mouseUp; }
	}

	/// <summary>
	/// The screen is the x, y plane of the scene, so a screen point is a ray at that x and y.
	/// </summary>
	public class Camera : Behaviour {
		/// <summary>
		/// With no object tagged MainCamera this throws NullReferenceException, where Unity gives
		/// null.
		/// </summary>
		public static Camera main { get { return GameObject.FindWithTag("MainCamera").GetComponent<Camera>(); } }

		public Ray ScreenPointToRay (Vector3 position) { return new Ray { origin = position }; }
	}

	public struct Ray {
		public Vector3 origin;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public class Collider : Component {
	}

	public static class Physics {
		/// <summary>
		/// Unity casts along the ray against collider shapes; here the hit is the first active
		/// object with a Collider within half a unit of the origin in x and y, with z ignored.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hit) {
			hit = new RaycastHit { collider = GameObject.scene.Where(o => o.activeSelf).Select(o => o.GetComponent<Collider>()).FirstOrDefault(c => c != null
				&& Math.Abs(c.transform.position.x - ray.origin.x) <= 0.5f && Math.Abs(c.transform.position.y - ray.origin.y) <= 0.5f) };
			return hit.collider != null;
		}
	}

	public class AudioClip : Object {
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1;
		public float volume = 1;
		public AudioRolloffMode rolloffMode;

		public void Play () { Debug.Log("Play " + clip.name); }
		public void PlayOneShot (AudioClip clip) { Debug.Log("PlayOneShot " + clip.name); }
		public void Stop () { Debug.Log("Stop " + clip.name); }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class Animation : Behaviour {
		public void Play (string animation) { Debug.Log("Animation " + animation); }
	}

	/// <summary>
	/// The art is not shipped: Load gives a blank object of the type, named by its path.
	/// </summary>
	public static class Resources {
		/// <summary>
		/// Never null here, while Unity gives null for a path with no asset.
		/// </summary>
		public static Object Load (string path, Type type) {
			Object asset = (Object)Activator.CreateInstance(type);
			asset.name = path;
			return asset;
		}
	}

	public class Sprite : Object {
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public class TextMesh : Component {
		public string text;
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
	}
}
