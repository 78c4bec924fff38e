// Plain stand-in for NGUI's UILabel: holds the text, font and font size of a label.
using UnityEngine;

public class UILabel : UIWidget {
	public string text = "";
	public UIFont font;
	public int fontSize;

	public Vector2 relativeSize {
		get {
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string line in lines) {
				if (line.Length > longest) longest = line.Length;
			}
			return new Vector2(longest, lines.Length);
		}
	}
}
