using UnityEngine;

// Writes errors and warnings to the Unity log, tagged with their module.
public static class Logger {
	public static void error(Module module, string msg) {
		Debug.LogError("[" + module + "] " + msg);
	}

	public static void warn(Module module, string msg) {
		Debug.LogWarning("[" + module + "] " + msg);
	}
}
