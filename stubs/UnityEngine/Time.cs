// Plain stand-in for Unity's Time, Debug, Screen and waits: values the host's frame loop sets.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		internal static float scale = 1;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get { return realtimeSinceStartup; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		internal static float levelLoadTime;
		public static float realtimeSinceStartup { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; internal set; }
		public static float timeScale { get { return scale; } set { scale = value; } }
	}

	public static class Screen {
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout;
		public static float dpi { get { return 320; } }
	}
	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Debug {
		public static void Log(object message) { Host.Write("Log", message); }
		public static void LogWarning(object message) { Host.Write("Warning", message); }
		public static void LogError(object message) { Host.Write("Error", message); }
		public static void LogException(Exception e) { Host.Write("Exception", e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForFixedUpdate : YieldInstruction { }
	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1 : 0; } }
		public bool allowSceneActivation = true;
	}
}
