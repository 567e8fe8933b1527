// Stand-in for Unity (UnityEngine): the frame loop and the engine's services (time, input, levels,
// PlayerPrefs) that the Gems scripts call, and the Host class through which the player drives it. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXDashboardPlayer, IPhonePlayer, Android, LinuxPlayer }

	public enum KeyCode { Space, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9 }

	// What the host (the player) sets and calls: the levels it builds, the frames it runs, the input it gives.
	public static class Host
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string prefsFile = "PlayerPrefs.txt";
		public static float step = 0.02f;
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static HashSet<string> keys = new HashSet<string>();
		public static bool mouseButton;
		public static Vector3 mousePosition;

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<GameObject> toDestroy = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool building;
		internal static string pendingLevel;
		internal static int frame;
		private static readonly Stopwatch clock = new Stopwatch();
		private static HashSet<string> lastKeys = new HashSet<string>();
		private static bool lastMouseButton;
		private static GameObject hovered, pressed;

		public static IEnumerable<GameObject> Live() => scene.Where(go => go.activeInHierarchy).ToList();

		// A prefab: kept out of the level, only copied by Instantiate.
		public static void MakePrefab(GameObject go)
		{
			scene.Remove(go);
			foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
		}

		public static void Load(string level)
		{
			foreach (GameObject go in scene.Where(go => !Root(go).kept).ToList()) Kill(go);
			Application.loadedLevelName = level;
			building = true;
			try { levels[level](); }
			finally { building = false; }
			foreach (GameObject go in scene.ToList()) go.AwakeAll();
		}

		public static void Frame()
		{
			if (!clock.IsRunning) clock.Start();
			frame++;
			Time.time = frame * step;
			Input.down = keys.Except(lastKeys).ToHashSet();
			Input.held = new HashSet<string>(keys);
			lastKeys = Input.held;
			Input.mouseDown = mouseButton && !lastMouseButton;
			bool mouseUp = !mouseButton && lastMouseButton;
			lastMouseButton = mouseButton;
			Input.mousePosition = mousePosition;

			foreach (MonoBehaviour mb in Behaviours().Where(mb => !mb.started))
			{
				mb.Awaken();
				mb.started = true;
				Send(mb, "Start");
			}
			Mouse(mouseUp);
			foreach (MonoBehaviour mb in Behaviours().Where(mb => mb.started && Running(mb))) Send(mb, "Update");
			// Bodies only move by their velocity here, with no gravity, drag or collisions, which
			// Unity's physics applies.
			foreach (Rigidbody body in Live().SelectMany(go => go.components.OfType<Rigidbody>()).ToList())
				body.transform.position = body.transform.position + body.velocity * step;
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || !co.owner.gameObject.activeInHierarchy) co.done = true;
				else if (co.steppedFrame != frame && Ready(co)) Step(co);
			}
			coroutines.RemoveAll(co => co.done);
			GUI.BeginFrame();
			// OnGUI is sent once a frame here, whereas Unity calls it several times a frame, once
			// for each GUI event such as layout and repaint.
			foreach (MonoBehaviour mb in Behaviours().Where(mb => mb.started && Running(mb))) Send(mb, "OnGUI");
			GUI.EndFrame();

			foreach (GameObject go in toDestroy.ToList()) Kill(go);
			toDestroy.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
			int ahead = (int)(Time.time * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) System.Threading.Thread.Sleep(ahead);
		}

		public static void Quit()
		{
			foreach (MonoBehaviour mb in Behaviours()) Send(mb, "OnApplicationQuit");
		}

		private static IEnumerable<MonoBehaviour> Behaviours() =>
			Live().SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(Running).ToList();

		// Checked at each call, as a script earlier in the frame may have turned it off.
		private static bool Running(MonoBehaviour mb) => mb.enabled && mb.gameObject.activeInHierarchy;

		private static GameObject Root(GameObject go) => go.transform.parent == null ? go : Root(go.transform.parent.gameObject);

		private static void Kill(GameObject go)
		{
			go.destroyed = true;
			scene.Remove(go);
			foreach (Transform child in go.transform.children) Kill(child.gameObject);
		}

		// Unity's picking: the mouse messages go to the object under the mouse, or to the one pressed.
		private static void Mouse(bool mouseUp)
		{
			Camera cam = Camera.main;
			GameObject over = null;
			if (cam != null)
			{
				Vector3 p = cam.ScreenToWorldPoint(Input.mousePosition);
				// Unlike Unity, which casts a ray against colliders, this picks the nearest object
				// with an enabled renderer and an OnMouseDown method that lies within 1.5 units of
				// the mouse in both x and z.
				over = Live().Where(go => go.renderer != null && go.renderer.enabled && Handles(go, "OnMouseDown"))
					.Select(go => (go, d: Math.Max(Math.Abs(go.transform.position.x - p.x), Math.Abs(go.transform.position.z - p.z))))
					.Where(t => t.d <= 1.5f).OrderBy(t => t.d).Select(t => t.go).FirstOrDefault();
			}
			if (over != hovered)
			{
				if (hovered) SendAll(hovered, "OnMouseExit");
				if (over) SendAll(over, "OnMouseEnter");
				hovered = over;
			}
			if (Input.mouseDown && over)
			{
				pressed = over;
				SendAll(over, "OnMouseDown");
			}
			else if (pressed && mouseButton) SendAll(pressed, "OnMouseDrag");
			if (mouseUp && pressed)
			{
				SendAll(pressed, "OnMouseUp");
				pressed = null;
			}
		}

		private static bool Handles(GameObject go, string message) => go.components.OfType<MonoBehaviour>().Any(mb => Method(mb, message) != null);

		private static void SendAll(GameObject go, string message)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Send(mb, message);
		}

		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Looked up once for each script type and message, not at every frame.
		private static MethodInfo Method(MonoBehaviour mb, string message)
		{
			var key = (mb.GetType(), message);
			if (!methods.TryGetValue(key, out MethodInfo m))
				methods[key] = m = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return m;
		}

		// A message to a script; an exception is logged and the frame goes on, as in Unity.
		internal static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = Method(mb, message);
			if (m == null) return;
			try
			{
				if (m.Invoke(mb, null) is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(mb.GetType().Name + "." + message + ": " + e.InnerException);
			}
		}

		private static bool Ready(Coroutine co) => co.waitingFor switch
		{
			WaitForSeconds _ => Time.time >= co.resumeAt,
			WWW www => www.isDone,
			Coroutine inner => inner.done,
			_ => true,
		};

		internal static void Step(Coroutine co)
		{
			co.steppedFrame = frame;
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.Log(co.owner.GetType().Name + " coroutine: " + e);
				co.done = true;
				return;
			}
			object current = co.routine.Current;
			if (current is WaitForSeconds wait) co.resumeAt = Time.time + wait.seconds;
			if (current is IEnumerator nested) current = co.owner.StartCoroutine(nested);
			co.waitingFor = current;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed at Host.step, where Unity gives the measured length of the last frame.
		/// </summary>
		public static float deltaTime => Host.step;
		/// <summary>
		/// Nothing here reads it: time advances one step a frame whatever it holds, unlike Unity,
		/// where it scales time.
		/// </summary>
		public static float timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280×800 screen, where Unity gives the window's real size.
		/// </summary>
		public static int width => 1280;
		public static int height => 800;
	}

	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		internal static bool mouseDown;
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKey(KeyCode key) => held.Contains(key.ToString().ToLowerInvariant());
		public static bool GetKeyDown(string name) => down.Contains(name);
		/// <summary>
		/// Only the left button (0) is tracked; Unity reports the other buttons too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
	}

	public static class Random
	{
		private static System.Random rng = new System.Random();
		public static void InitState(int seed) => rng = new System.Random(seed);
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

		public static Quaternion rotation
		{
			get
			{
				double u1 = rng.NextDouble(), u2 = rng.NextDouble() * 2 * Math.PI, u3 = rng.NextDouble() * 2 * Math.PI;
				double a = Math.Sqrt(1 - u1), b = Math.Sqrt(u1);
				return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine("log: " + message);
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static RuntimePlatform platform => Host.platform;
		public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Gems_Data");
		public static string persistentDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".config", "unity3d", "Gems");
		public static void LoadLevel(string name) => Host.pendingLevel = name;
		/// <summary>
		/// Only prints the URL, where Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("open: " + url);
		/// <summary>
		/// Does nothing, where Unity runs the script in the web player's page.
		/// </summary>
		public static void ExternalEval(string script) { }
	}

	// Kept in the host's file, one "key=value" a line, written at each change.
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;

		private static Dictionary<string, string> Values => values ??= File.Exists(Host.prefsFile)
			? File.ReadAllLines(Host.prefsFile).Where(l => l.Contains('=')).ToDictionary(l => l[..l.IndexOf('=')], l => l[(l.IndexOf('=') + 1)..])
			: new Dictionary<string, string>();

		private static void Set(string key, string value)
		{
			Values[key] = value;
			File.WriteAllLines(Host.prefsFile, Values.Select(kv => kv.Key + "=" + kv.Value));
		}

		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out string v) ? v : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value.ToString());
		public static void SetFloat(string key, float value) => Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, value);
	}
}
