// The host's part for the tests: a fresh engine, a save folder of its own, and the game's static
// state as a new launch of the program has it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public abstract class GameTest : IDisposable {
	static readonly Dictionary<FieldInfo, object> launch = Snapshot();

	protected GameTest() {
		Host.PersistentDataPath = Directory.CreateTempSubdirectory("game-test").FullName;
		Relaunch();
	}

	public void Dispose() { Directory.Delete(Host.PersistentDataPath, true); }

	static Dictionary<FieldInfo, object> Snapshot() {
		Dictionary<FieldInfo, object> values = new Dictionary<FieldInfo, object>();
		foreach (Type t in typeof(GlobalDataManager).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly && !t.ContainsGenericParameters) values[f] = Copy(f.GetValue(null));
		return values;
	}
	static object Copy(object v) {
		if (v is Array) return ((Array)v).Clone();
		if (v is IList) { IList l = (IList)Activator.CreateInstance(v.GetType()); foreach (object o in (IList)v) l.Add(o); return l; }
		return v;
	}

	// The program ends and starts again: the save stays, the rest goes back to launch values.
	protected static void Relaunch() {
		Host.Reset();
		UnityEngine.Random.seed = 7;
		foreach (KeyValuePair<FieldInfo, object> kv in launch) kv.Key.SetValue(null, Copy(kv.Value));
	}

	// The program's start as the Host example does it.
	protected static void Boot() { Program.Boot(); Host.Run(0.5f); }

	// From the first start past the story to the start screen.
	protected static void ToStartScreen() {
		Boot();
		Host.Click("SkipButton");
		Host.Run(0.5f);
	}
	// From the start screen to the hub, with or without the tutorial.
	protected static void ToHub(bool tutorial) {
		ToStartScreen();
		GlobalDataManager.gameSetting.isTutorial = tutorial;
		Host.Click("UIPanel/StartButton");
		Host.Run(2);
		Xunit.Assert.Equal("ModeSelection", Application.loadedLevelName);
	}
	// A tap at a screen point: press, release, and the frame that reads the release.
	protected static void Tap(Vector3 screen) {
		Host.SetMouse(screen);
		Host.SetMouseButton(0, true);
		Host.Frame();
		Host.SetMouseButton(0, false);
		Host.Frame();
	}

	protected static GameObject Find(string path) { return GameObject.Find(path); }
	protected static User SavedUser { get { return GlobalFunctionManager.GetCurrentUserInfo(PlayerPrefs.GetString("CurrentUser")); } }
	protected static GameSettting SavedSetting { get { return GlobalFunctionManager.StringToGamesetting(PlayerPrefs.GetString(GameSettting.Name)); } }
}
