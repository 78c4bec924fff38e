// Plain stand-in for Unity's Application and PlayerPrefs: level loading through the host's scene
// builders, Quit recorded for the host, and player prefs kept in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class Application {
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// Always 0 here, unlike Unity, which gives the build index of the loaded level.
		/// </summary>
		public static int loadedLevel { get { return 0; } }
		public static string persistentDataPath { get; internal set; }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		/// <summary>
		/// Fixed to Android here, whatever the machine, unlike Unity, which reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate;
		public static bool runInBackground;

		static Application() {
			loadedLevelName = "";
			persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		}

		public static void LoadLevel(string name) { Host.pendingLevel = name; Host.pendingOp = null; }
		public static AsyncOperation LoadLevelAsync(string name) {
			LoadLevel(name);
			return Host.pendingOp = new AsyncOperation();
		}
		public static void Quit() { Host.QuitRequested = true; Host.Write("Application", "Quit"); }
		public static void OpenURL(string url) { Host.Write("Application", "OpenURL " + url); }
	}

	public enum RuntimePlatform { WindowsEditor, OSXEditor, Android, IPhonePlayer, WindowsPlayer }

	public static class PlayerPrefs {
		static Dictionary<string, JsonElement> data;
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Reload() { data = null; }
		static Dictionary<string, JsonElement> Data {
			get {
				if (data == null)
					data = System.IO.File.Exists(File)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
						: new Dictionary<string, JsonElement>();
				return data;
			}
		}
		/// <summary>
		/// Each change writes the whole file at once, unlike Unity, which keeps changes in memory
		/// until Save or quit.
		/// </summary>
		static void Set(string key, object value) { Data[key] = JsonSerializer.SerializeToElement(value); Save(); }
		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Data));
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int def) {
			JsonElement e; return Data.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : def;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float def) {
			JsonElement e; return Data.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : def;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string def) {
			JsonElement e; return Data.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : def;
		}
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { Data.Remove(key); Save(); }
		public static void DeleteAll() { Data.Clear(); Save(); }
	}
}
