// Plain stand-in for Unity's WWW and GUI: WWW reads a local file and is done at once; GUI.Button
// reports the press the host made with Host.PressGUI.
using System;
using System.IO;
using System.Text;

namespace UnityEngine {
	public class WWW : IDisposable {
		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1; } }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
		public WWW(string url) {
			this.url = url;
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			try { bytes = File.ReadAllBytes(path); } catch (Exception e) { error = e.Message; }
		}
		public void Dispose() { }
	}

	public static class GUI {
		internal static string pressed;
		public static bool Button(Rect r, string text) {
			if (pressed != text) return false;
			pressed = null;
			return true;
		}
		public static void Label(Rect r, string text) { }
		public static void Box(Rect r, string text) { }
	}
}
