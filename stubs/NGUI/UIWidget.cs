// Plain stand-in for NGUI's UIWidget: color, depth, pivot and size of a UI element; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public enum Pivot {
		Left,
		Center,
		Right
	}

	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;
	public int width;
	public int height;

	public void SetDimensions(int w, int h) {
		width = w;
		height = h;
	}

	public void MakePixelPerfect() {
	}
}
