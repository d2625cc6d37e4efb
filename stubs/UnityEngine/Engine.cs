// Stand-in for the game engine (not the engine itself): the frame loop, messages, coroutines, scenes,
// input, time, preferences and the application. Engine is what the host drives; the engine has no such class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static bool Echo = true;

		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static bool building, creatingPrefab;
		internal static string pendingScene;
		private static GameObject mouseTarget;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Clears the scene, time, input and messages; the scene builders and the saved preferences stay.
		public static void Reset()
		{
			ClearScene();
			Time.Reset();
			Input.Reset();
			Log.Clear();
			Errors.Clear();
			pendingScene = null;
			Application.loadedLevelName = string.Empty;
			PlayerPrefs.Reload();
			Random.InitState(1);
		}

		private static void ClearScene()
		{
			foreach (GameObject g in objects.ToArray()) Kill(g);
			objects.Clear();
			destroyQueue.Clear();
			routines.Clear();
			Physics2D.Clear();
			mouseTarget = null;
		}

		// Builds a scene with its registered builder: the old scene goes, Awake runs once everything is built.
		public static void LoadScene(string name)
		{
			pendingScene = null;
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				ReportError("no scene named " + name);
				return;
			}
			ClearScene();
			Application.loadedLevelName = name;
			building = true;
			try {
				build();
			} finally {
				building = false;
			}
			foreach (GameObject g in SceneObjects()) if (g.transform.parent == null) g.AwakeTree();
		}

		// A prefab: an object outside the scene, never found and never updated.
		public static GameObject Prefab(string name, params Type[] components)
		{
			creatingPrefab = true;
			try {
				return new GameObject(name, components);
			} finally {
				creatingPrefab = false;
			}
		}

		// Objects whose path ends with the given names, inactive ones included (GameObject.Find skips those).
		public static GameObject[] FindAll(string path)
		{
			string[] parts = path.Split('/').Where(p => p.Length > 0).ToArray();
			return SceneObjects().Where(g => g.MatchesPath(parts, path.StartsWith("/"))).ToArray();
		}

		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }
		public static void Seconds(float seconds) { Frames((int)Math.Ceiling(seconds / FrameTime - 1e-4)); }

		public static void Frame()
		{
			Time.Advance();
			RunStarts();
			if (Time.timeScale > 0) {
				// FixedUpdate runs exactly once per frame here; Unity runs it zero or more times a
				// frame to keep its fixed step.
				Broadcast("FixedUpdate");
				Physics2D.Step();
				RunStarts();
			}
			Broadcast("Update");
			TickRoutines();
			// OnGUI runs once per frame here; Unity calls it once per GUI event, often several
			// times a frame.
			Broadcast("OnGUI");
			MouseMessages();
			ProcessDestroys();
			Input.EndFrame();
			if (pendingScene != null) LoadScene(pendingScene);
		}

		public static void MouseDown(Vector3 world) { Input.SetMouse(world, true, false); }
		public static void MouseMove(Vector3 world) { Input.SetMouse(world, Input.GetMouseButton(0), false); }
		public static void MouseUp(Vector3 world) { Input.SetMouse(world, false, true); }
		public static void KeyDown(KeyCode key) { Input.SetKey(key, true); }
		public static void KeyUp(KeyCode key) { Input.SetKey(key, false); }

		public static void Print(string line)
		{
			Log.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		public static void ReportError(string message)
		{
			Errors.Add(message);
			Print("error: " + message);
		}

		public static void ReportException(string where, Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string frame = (e.StackTrace ?? string.Empty).Split('\n').FirstOrDefault() ?? string.Empty;
			ReportError(where + ": " + e.GetType().Name + ": " + e.Message + " " + frame.Trim());
		}

		internal static void Register(GameObject g) { objects.Add(g); }
		internal static GameObject[] SceneObjects() { return objects.Where(g => g.inScene).ToArray(); }

		internal static void AwakeComponentIfActive(Component c)
		{
			if (!building && c.gameObject.inScene && c.gameObject.activeInHierarchy) AwakeComponent(c);
		}

		internal static void AwakeComponent(Component c)
		{
			if (c.awoken || !Object.Alive(c)) return;
			c.awoken = true;
			if (c is MonoBehaviour) Invoke((MonoBehaviour)c, "Awake");
		}

		// Repeats until nothing new starts: what a Start creates starts before the frame's physics.
		private static void RunStarts()
		{
			bool any = false;
			foreach (GameObject g in SceneObjects()) {
				foreach (Component c in g.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.started || !mb.awoken || !mb.enabled || !Object.Alive(mb) || !g.activeInHierarchy) continue;
					mb.started = true;
					any = true;
					IEnumerator routine = Invoke(mb, "Start") as IEnumerator;
					if (routine != null) StartCoroutine(mb, routine);
				}
			}
			if (any) RunStarts();
		}

		private static void Broadcast(string message)
		{
			foreach (GameObject g in SceneObjects()) {
				foreach (Component c in g.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.started && mb.enabled && Object.Alive(mb) && g.activeInHierarchy) Invoke(mb, message);
				}
			}
		}

		// Sends a message to the behaviours of an object, as the physics and the mouse do.
		internal static void Send(GameObject g, string message, object arg)
		{
			if (!Object.Alive(g) || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				// Disabled behaviours get nothing here, while Unity sends collision and trigger
				// messages to disabled behaviours too.
				if (mb != null && mb.enabled && Object.Alive(mb)) Invoke(mb, message, arg);
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (byName.TryGetValue(name, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name);
			}
			byName[name] = found;
			return found;
		}

		internal static object Invoke(MonoBehaviour mb, string message, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] callArgs = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++) callArgs[i] = i < args.Length ? args[i] : (ps[i].HasDefaultValue ? ps[i].DefaultValue : null);
			try {
				return m.Invoke(mb, callArgs);
			} catch (Exception e) {
				ReportException(mb.GetType().Name + "." + message, e);
				return null;
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		private static void ProcessDestroys()
		{
			foreach (KeyValuePair<Object, float> entry in destroyQueue.ToArray()) {
				if (entry.Value <= Time.time + 1e-5f) {
					destroyQueue.Remove(entry);
					DestroyNow(entry.Key);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			GameObject g = obj as GameObject;
			if (g != null) {
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				Kill(g);
				objects.Remove(g);
			} else {
				Component c = (Component)obj;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		private static void Kill(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToArray()) {
				Kill(child.gameObject);
				objects.Remove(child.gameObject);
			}
			foreach (Component c in g.components) c.destroyed = true;
			g.destroyed = true;
		}

		// Coroutines: each holds a stack of enumerators and what the top one waits for.
		private class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public float until;
			public int steppedFrame;
			public bool done;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner };
			r.stack.Push(routine);
			Coroutine handle = new Coroutine(() => r.done);
			Step(r);
			if (!r.done) routines.Add(r);
			return handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner) { routines.RemoveAll(r => r.owner == (object)owner); }

		private static void Step(Routine r)
		{
			r.steppedFrame = Time.frameCount;
			r.wait = null;
			while (r.stack.Count > 0) {
				IEnumerator top = r.stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					ReportException(r.owner.GetType().Name + " coroutine", e);
					r.done = true;
					return;
				}
				if (!moved) {
					r.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) {
					r.stack.Push((IEnumerator)y);
					continue;
				}
				if (y is WaitForSeconds) r.until = Time.time + ((WaitForSeconds)y).seconds;
				r.wait = y;
				return;
			}
			r.done = true;
		}

		private static bool Ready(Routine r)
		{
			if (r.wait is WaitForSeconds) return Time.time + 1e-5f >= r.until;
			if (r.wait is Coroutine) return ((Coroutine)r.wait).isDone();
			if (r.wait is WWW) {
				((WWW)r.wait).Wait();
				return true;
			}
			return r.steppedFrame < Time.frameCount;
		}

		private static void TickRoutines()
		{
			foreach (Routine r in routines.ToArray()) {
				if (!Object.Alive(r.owner) || !r.owner.gameObject.activeInHierarchy) r.done = true;
				else if (!r.done && Ready(r)) Step(r);
			}
			routines.RemoveAll(r => r.done);
		}

		private static void MouseMessages()
		{
			if (Input.GetMouseButtonDown(0)) {
				if (EventSystems.EventSystem.current) EventSystems.EventSystem.current.SetSelectedGameObject(null);
				Vector3 world = Camera.main ? Camera.main.ScreenToWorldPoint(Input.mousePosition) : Input.mousePosition;
				Component hit = Physics2D.MouseHit(world);
				mouseTarget = hit ? hit.gameObject : null;
				if (mouseTarget) Send(mouseTarget, "OnMouseDown", null);
			} else if (Input.GetMouseButton(0) && mouseTarget) {
				Send(mouseTarget, "OnMouseDrag", null);
			}
			if (Input.GetMouseButtonUp(0) && mouseTarget) {
				Send(mouseTarget, "OnMouseUp", null);
				mouseTarget = null;
			}
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal readonly Func<bool> isDone;
		internal Coroutine(Func<bool> isDone) { this.isDone = isDone; }
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0;
			frameCount = 0;
			timeScale = 1f;
		}

		internal static void Advance()
		{
			frameCount++;
			// Both clocks advance by the fixed FrameTime, so realtimeSinceStartup counts simulated
			// frames rather than wall time as in Unity. deltaTime is always 0.02 times timeScale.
			realtimeSinceStartup += Engine.FrameTime;
			deltaTime = Engine.FrameTime * timeScale;
			time += deltaTime;
		}
	}

	/// <summary>
	/// Only these keys exist here; Unity's KeyCode has a member for every key, mouse button and
	/// joystick button.
	/// </summary>
	public enum KeyCode { None, Space, Escape, RightArrow, LeftArrow, UpArrow, DownArrow, Keypad1, Keypad2, KeypadPlus, KeypadMinus, Return }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		private static bool mouseHeld, mouseDown, mouseUp;
		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// No touches are ever reported, unlike Unity on touch devices, and GetTouch throws for
		/// every index.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index", "no touches on this machine"); }

		internal static void Reset()
		{
			held.Clear();
			down.Clear();
			up.Clear();
			mouseHeld = mouseDown = mouseUp = false;
			mousePosition = Vector3.zero;
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			mouseDown = mouseUp = false;
		}

		internal static void SetMouse(Vector3 world, bool press, bool release)
		{
			Vector3 screen = Camera.main ? Camera.main.WorldToScreenPoint(world) : world;
			screen.z = 0;
			mousePosition = screen;
			if (press && !mouseHeld) mouseDown = true;
			if (release && mouseHeld) mouseUp = true;
			mouseHeld = press;
		}

		internal static void SetKey(KeyCode key, bool press)
		{
			if (press && !held.Contains(key)) down.Add(key);
			if (!press && held.Contains(key)) up.Add(key);
			if (press) held.Add(key);
			else held.Remove(key);
		}

		public static KeyCode KeyFromName(string name)
		{
			switch (name.ToLowerInvariant()) {
			case "escape": return KeyCode.Escape;
			case "space": return KeyCode.Space;
			case "right": return KeyCode.RightArrow;
			case "left": return KeyCode.LeftArrow;
			case "up": return KeyCode.UpArrow;
			case "down": return KeyCode.DownArrow;
			case "[1]": return KeyCode.Keypad1;
			case "[2]": return KeyCode.Keypad2;
			case "[+]": return KeyCode.KeypadPlus;
			case "[-]": return KeyCode.KeypadMinus;
			case "return": return KeyCode.Return;
			}
			return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKey(string name) { return held.Contains(KeyFromName(name)); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(string name) { return down.Contains(KeyFromName(name)); }
		/// <summary>
		/// Only "Jump", bound to Space, can be true here and any other name gives false. Unity
		/// reads buttons from its input settings and throws for names not set up there.
		/// </summary>
		public static bool GetButtonDown(string button) { return button == "Jump" && down.Contains(KeyCode.Space); }
		/// <summary>
		/// Buttons other than 0 always read false here, whereas Unity also tracks the right and
		/// middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		/// <summary>
		/// Only the pressed-this-frame states clear here; held keys and a held mouse button still
		/// read true. Unity instead returns all buttons and axes to zero for one frame.
		/// </summary>
		public static void ResetInputAxes()
		{
			down.Clear();
			mouseDown = false;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1280 by 720 here; Unity reports the real window or display size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
	}

	public static class Application
	{
		private static string dataPath;
		public static int targetFrameRate;
		public static string loadedLevelName { get; internal set; }

		// The folder the game keeps its files in; the host and the tests may point it elsewhere.
		public static string persistentDataPath
		{
			// Unity's property is read-only and chosen per platform. Here a setter exists, and the
			// default is GAME_DATA_PATH or a gamedata folder under the working directory, created
			// on each read.
			get {
				if (dataPath == null) dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "gamedata");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set {
				dataPath = value;
				PlayerPrefs.Reload();
			}
		}

		public static void LoadLevel(string name) { Engine.pendingScene = name; }

		// Writes a blank image of the screen's size: the stand-in renders nothing.
		public static void CaptureScreenshot(string file) { File.WriteAllBytes(file, Texture2D.BlankPng(Screen.width, Screen.height)); }
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;
		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		internal static void Reload() { values = null; }

		private static Dictionary<string, string> Values
		{
			get {
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath)) {
					foreach (string line in File.ReadAllLines(FilePath)) {
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				}
				return values;
			}
		}

		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		private static string Unescape(string s)
		{
			System.Text.StringBuilder b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char n = s[++i];
				b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
			}
			return b.ToString();
		}

		public static void Save() { File.WriteAllLines(FilePath, Values.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value))); }
		/// <summary>
		/// Every change is written to the file at once here; Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		private static void Set(string key, string value) { Values[key] = value; Save(); }
		private static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

		public static bool HasKey(string key) { return Get(key) != null; }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return int.TryParse(Get(key), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float v;
			return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
	}
}
