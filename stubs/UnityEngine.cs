// A plain stand-in for the part of the Unity engine's API that the scripts call; not Unity.
// Engine, its one addition, runs the frames: the example and the tests call Engine.Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> scene = new List<GameObject>();
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static float frameTime = 1 / 30f;
		internal static List<MonoBehaviour> fresh = new List<MonoBehaviour>();
		internal static List<(MonoBehaviour m, string name, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static string pendingLevel;

		public static void Frame()
		{
			// Every frame lasts frameTime scaled by timeScale, so runs repeat exactly, where Unity
			// measures real elapsed time.
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			var ready = fresh.Where(m => m && m.gameObject.active).ToList();
			fresh.RemoveAll(ready.Contains);
			// Awake runs here at the next Frame, just before Start, where Unity calls it as soon
			// as the object is created or loaded.
			foreach (var m in ready) if (m) Call(m, "Awake");
			foreach (var m in ready) if (m) Call(m, "Start");
			foreach (var m in Scripts()) if (m && m.gameObject.active && !fresh.Contains(m)) Call(m, "Update");
			foreach (var v in invokes.Where(v => v.at <= Time.time).ToList())
			{
				invokes.Remove(v);
				if (v.m) Call(v.m, v.name);
			}
			Input.EndFrame();
			if (pendingLevel != null) Load(pendingLevel);
		}

		// Ends the scene (what DontDestroyOnLoad kept stays) and builds the named one.
		public static void Load(string name)
		{
			pendingLevel = null;
			Unload();
			Application.loadedLevelName = name;
			if (levels.TryGetValue(name, out var build)) build();
			else Debug.Log("level \"" + name + "\" is not in this code");
		}

		static void Unload()
		{
			foreach (var g in scene.Where(g => g.transform.parent == null && !kept.Contains(g)).ToList()) Object.Destroy(g);
		}

		// For tests: an empty scene, nothing saved, the clock and input at rest.
		public static void Reset()
		{
			kept.Clear();
			Unload();
			fresh.Clear();
			invokes.Clear();
			PlayerPrefs.DeleteAll();
			Time.time = 0;
			Time.timeScale = 1;
			Input.mouse = false;
			Input.touches = new Touch[0];
			Input.keys.Clear();
			Input.EndFrame();
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.openedURL = null;
			Application.quit = false;
			Screen.width = 320;
			Screen.height = 480;
		}

		// What the engine tells every script when the application gains or loses focus.
		public static void Focus(bool focus)
		{
			foreach (var m in Scripts()) Call(m, "OnApplicationFocus", focus);
		}

		static List<MonoBehaviour> Scripts()
		{
			return scene.SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();
		}

		// Calls the named method: with the value where it takes one, else without it.
		internal static bool Call(MonoBehaviour m, string name, object arg = null)
		{
			var all = m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(x => x.Name == name).ToList();
			var one = all.FirstOrDefault(x => x.GetParameters().Length == 1);
			var none = all.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (arg != null && one != null) one.Invoke(m, new[] { arg });
			else if (none != null) none.Invoke(m, null);
			else return false;
			return true;
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o)
		{
			return o != null && !o.destroyed;
		}

		public static void Destroy(Object o)
		{
			// Destruction is immediate here, children first, with OnDestroy only for scripts that
			// had started, where Unity destroys at the end of the current frame. Destroying a lone
			// component calls no OnDestroy here, unlike Unity.
			if (o is GameObject g)
			{
				foreach (var child in g.transform.children.ToList()) Destroy(child.gameObject);
				g.transform.parent = null;
				Engine.scene.Remove(g);
				foreach (var m in g.comps.OfType<MonoBehaviour>()) if (!Engine.fresh.Contains(m)) Engine.Call(m, "OnDestroy");
				foreach (var c in g.comps) c.destroyed = true;
			}
			else if (o is Component c) c.gameObject.comps.Remove(c);
			o.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object o)
		{
			Engine.kept.Add(o as GameObject ?? ((Component)o).gameObject);
		}

		// Copies a GameObject with its children and components; the copy's references to its own
		// parts point into the copy.
		public static Object Instantiate(Object original)
		{
			var root = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			foreach (var g in Tree(root))
			{
				map[g] = (Object)g.MemberwiseClone();
				foreach (var c in g.comps) map[c] = (Object)c.MemberwiseClone();
			}
			// References are remapped in fields and lists only. Arrays stay shared with the
			// original, so an array in the copy still names the original's objects, where Unity
			// gives the copy its own serialized arrays with references remapped.
			foreach (var copy in map.Values)
				for (var t = copy.GetType(); t != null; t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var v = f.GetValue(copy);
						if (v is Object o && map.ContainsKey(o)) f.SetValue(copy, map[o]);
						else if (v is IList list && !(v is Array))
						{
							var mapped = (IList)Activator.CreateInstance(v.GetType());
							foreach (var x in list) mapped.Add(x is Object xo && map.ContainsKey(xo) ? map[xo] : x);
							f.SetValue(copy, mapped);
						}
					}
			foreach (var g in Tree(root).Select(g => (GameObject)map[g]))
			{
				Engine.scene.Add(g);
				Engine.fresh.AddRange(g.comps.OfType<MonoBehaviour>());
			}
			var rootCopy = (GameObject)map[root];
			rootCopy.transform.parent = null;
			rootCopy.name += "(Clone)";
			return map[original];
		}

		static IEnumerable<GameObject> Tree(GameObject g)
		{
			return new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));
		}
	}

	public class GameObject : Object
	{
		public List<Component> comps = new List<Component>();
		public Transform transform;
		public bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			comps.Add(c);
			if (c is MonoBehaviour m) Engine.fresh.Add(m);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			return comps.OfType<T>().FirstOrDefault();
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (var child in transform.children) child.gameObject.SetActiveRecursively(state);
		}

		public static GameObject Find(string name)
		{
			return Engine.scene.FirstOrDefault(g => g.active && g.name == name);
		}

		public void SendMessage(string method, object value = null)
		{
			var received = false;
			foreach (var m in comps.OfType<MonoBehaviour>().ToList()) received |= Engine.Call(m, method, value);
			if (!received) Debug.Log("SendMessage " + method + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string method, float seconds)
		{
			Engine.invokes.Add((this, method, Time.time + seconds));
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 up = new Vector3(0, 1, 0);
		public List<Transform> children = new List<Transform>();
		Transform mParent;

		public Vector3 position
		{
			// Only parent offsets add up here, while Unity's Transform also applies parent
			// rotation and scale.
			get { return mParent ? mParent.position + localPosition : localPosition; }
			set { localPosition = mParent ? value - mParent.position : value; }
		}

		public Transform parent
		{
			get { return mParent; }
			set
			{
				var world = position;
				if (mParent) mParent.children.Remove(this);
				mParent = value;
				if (value) value.children.Add(this);
				position = world;
			}
		}
	}

	public class Texture : Object { }
	public class Font : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class GUIElement : Behaviour
	{
		// A GUITexture's rectangle: its position as fractions of the screen, plus its pixelInset.
		public Rect GetScreenRect()
		{
			var p = transform.position;
			var inset = this is GUITexture t ? t.pixelInset : new Rect();
			return new Rect(p.x * Screen.width + inset.x, p.y * Screen.height + inset.y, inset.width, inset.height);
		}

		public bool HitTest(Vector3 point)
		{
			return GetScreenRect().Contains(point);
		}
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public class GUIText : GUIElement
	{
		public string text;
		public Font font;
		public Material material = new Material();
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		/// <summary>
		/// Play only raises a flag that stays up until Stop, while a Unity AudioSource also stops
		/// when its clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleEmitter : Component
	{
		public int emitted;
		public void Emit(int count) { emitted += count; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector2 v && v == this; }
		public override int GetHashCode() { return (x, y).GetHashCode(); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 zero = new Vector3();
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape }
	public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, IPhonePlayer, Android }

	// The example and the tests set the state before a frame; Down and Up follow from the frame before.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouse;
		public static Touch[] touches = new Touch[0];
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool lastMouse;
		static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		/// <summary>
		/// The button number is ignored here, and GetButtonUp ignores its name and reports a
		/// release of the one mouse button, while Unity keeps buttons and named inputs apart.
		/// </summary>
		public static bool GetMouseButton(int button) { return mouse; }
		public static bool GetMouseButtonDown(int button) { return mouse && !lastMouse; }
		public static bool GetMouseButtonUp(int button) { return !mouse && lastMouse; }
		public static bool GetButtonUp(string button) { return GetMouseButtonUp(0); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }

		internal static void EndFrame()
		{
			lastMouse = mouse;
			lastKeys = new HashSet<KeyCode>(keys);
		}
	}

	public static class Screen
	{
		public static int width = 320;
		public static int height = 480;
		public static int sleepTimeout;
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName;
		public static string openedURL;
		public static bool quit;

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void OpenURL(string url) { openedURL = url; }
		public static void Quit() { quit = true; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs are kept in memory only and Save does nothing, while Unity writes them to disk.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void Save() { }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static int Range(int min, int max) { return rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float deltaTime, time, fixedDeltaTime = 0.02f, timeScale = 1;
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// The platform leaderboard is a sign-in service, not rebuilt: it keeps the last score per board.
	public static class Social
	{
		public static Dictionary<string, long> scores = new Dictionary<string, long>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = score;
			callback(true);
		}
	}

	// The Java side is not here: each call is kept. The SMS billing behind it answers unpaid, so
	// nothing ever calls back with a purchase.
	public class AndroidJavaObject : IDisposable
	{
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public static List<string> calls = new List<string>();
		string className;

		public AndroidJavaClass(string className) { this.className = className; }
		public void CallStatic(string method, params object[] args) { calls.Add(className + "." + method); }

		/// <summary>
		/// GetStatic gives a new default-made T instead of the Java field's value, and CallStatic
		/// records only class and method, dropping the arguments.
		/// </summary>
		public T GetStatic<T>(string field)
		{
			calls.Add(className + "." + field);
			return (T)Activator.CreateInstance(typeof(T));
		}
	}
}
