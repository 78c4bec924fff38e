// Plain stand-in for NGUI's UIFont: a font known by its size.
using UnityEngine;

public class UIFont : MonoBehaviour {
	public int size;
}
