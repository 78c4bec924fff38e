// Plain stand-in for the Unity player's own part: the frame loop, input, the log and scene loading.
// The Host example and the tests drive the game through it; the game never calls it.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Host {
		public const float FrameTime = 1f / 60f;
		public static readonly List<string> Log = new List<string>();
		public static bool Echo;
		public static bool QuitRequested { get; internal set; }
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		internal static string pendingLevel;
		internal static AsyncOperation pendingOp;

		internal static void Write(string kind, object message) {
			string line = kind + ": " + message;
			Log.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		// The builder called when the game loads the level of that name.
		public static void Scene(string name, Action build) { scenes[name] = build; }

		public static void Frame() {
			Time.frameCount++;
			Time.unscaledDeltaTime = FrameTime;
			Time.realtimeSinceStartup += FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Engine.Frame();
			Input.EndFrame();
			// A level asked for while another loads (in an Awake) follows it at once, before any Start.
			while (pendingLevel != null) {
				string level = pendingLevel; AsyncOperation op = pendingOp;
				pendingLevel = null; pendingOp = null;
				Engine.LoadScene();
				Application.loadedLevelName = level;
				Time.levelLoadTime = Time.time;
				Action build;
				if (scenes.TryGetValue(level, out build)) build();
				if (op != null) op.isDone = true;
			}
		}
		public static void Run(float seconds) { for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n; i++) Frame(); }

		// Loads the named scene at once, as the player does for the first scene.
		public static void Start(string level) { Application.LoadLevel(level); Frame(); }

		// Puts every object of the scene away and sets the clock back, for a fresh start in tests.
		public static void Reset() {
			foreach (GameObject go in Engine.roots.ToArray()) Engine.DestroyNow(go);
			Engine.destroyQueue.Clear(); Engine.invokes.Clear();
			Log.Clear(); QuitRequested = false; pendingLevel = null;
			Time.timeScale = 1; Time.time = 0; Engine.fixedTime = 0; Time.realtimeSinceStartup = 0; Time.frameCount = 0;
			Application.loadedLevelName = "";
			Input.Clear();
			PlayerPrefs.Reload();
		}

		public static string PersistentDataPath { get { return Application.persistentDataPath; } set { Application.persistentDataPath = value; PlayerPrefs.Reload(); } }

		// Input as the phone gives it.
		public static void SetMouse(Vector3 position) { Input.mousePos = position; }
		public static void SetMouseButton(int button, bool down) { Input.buttons[button] = down; }
		public static void SetKey(KeyCode key, bool down) { if (down) Input.keys.Add(key); else Input.keys.Remove(key); }
		public static void SetTouches(params Touch[] touches) { Input.touchList = new List<Touch>(touches); }
		// Makes the GUI.Button with that text report a press at the next OnGUI.
		public static void PressGUI(string text) { GUI.pressed = text; }

		// Builds scene objects from a view description (see Resources), as a scene would hold them.
		// Several views are all made before any Awake runs, as a scene's objects are.
		public static GameObject Build(params string[] views) {
			GameObject[] roots = Array.ConvertAll(views, v => ViewLoader.Parse(v, "host"));
			foreach (GameObject root in roots) Engine.MakeLive(root, false);
			foreach (GameObject root in roots) if (root.activeInHierarchy) Engine.Activate(root);
			return roots[0];
		}
		// Clicks the object at that path as NGUI's UICamera would.
		public static void Click(string path) {
			GameObject go = GameObject.Find(path);
			if (go == null) { Write("Host", "nothing to click at " + path); return; }
			global::UICamera.Notify(go, "OnClick", null);
		}
		public static List<GameObject> Objects() { return Engine.AllObjects(); }
	}
}
