// The short example that does Unity's part for the program's start: it builds the first scene,
// registers the scene builders, runs frames, clicks what --click names and prints what the game shows.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program {
	public static string ScenesFolder { get { return Path.Combine(AppContext.BaseDirectory, "Scenes"); } }

	// Registers a builder for every scene file beside the binaries, and builds the first scene.
	public static void Boot() {
		foreach (string file in Directory.GetFiles(ScenesFolder, "*.txt")) {
			string text = File.ReadAllText(file);
			Host.Scene(Path.GetFileNameWithoutExtension(file), () => BuildScene(text));
		}
		BuildScene(File.ReadAllText(Path.Combine(ScenesFolder, "First.txt")));
		Host.Frame();
		Host.Start("StartScene");
	}

	// A scene file holds several roots; each is a view of its own.
	public static void BuildScene(string text) {
		List<string> views = new List<string>();
		foreach (string line in text.Replace("\r", "").Split('\n')) {
			if (line.Trim().Length == 0) continue;
			if (line[0] != ' ') views.Add("");
			views[views.Count - 1] += line + "\n";
		}
		Host.Build(views.ToArray());
	}

	public static int Main(string[] args) {
		List<string> clicks = new List<string>();
		float seconds = 2;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--click" && i + 1 < args.Length) clicks.Add(args[++i]);
			else if (args[i] == "--seconds" && i + 1 < args.Length) seconds = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture);
			else { Console.Error.WriteLine("usage: Host [--click PATH]... [--seconds N]"); return 2; }
		}
		Boot();
		Run(seconds);
		foreach (string path in clicks) {
			if (Host.QuitRequested) break;
			Host.Log.Add("Host: click " + path);
			Host.Click(path);
			Run(seconds);
		}
		foreach (string line in Host.Log) Console.WriteLine(line);
		Console.WriteLine("Loaded level: " + Application.loadedLevelName);
		Console.WriteLine("Active UI:");
		foreach (UICamera cam in UnityEngine.Object.FindObjectsOfType<UICamera>()) Print(cam.transform, 1);
		return 0;
	}

	static void Run(float seconds) {
		for (float t = 0; t < seconds && !Host.QuitRequested; t += Host.FrameTime) Host.Frame();
	}

	static void Print(Transform t, int depth) {
		if (!t.gameObject.activeInHierarchy) return;
		UILabel label = t.GetComponent<UILabel>();
		Console.WriteLine(new string(' ', depth * 2) + t.name + (label != null && label.text != "" ? ": " + label.text : ""));
		foreach (Transform child in t) Print(child, depth + 1);
	}
}
