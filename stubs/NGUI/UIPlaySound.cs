// Plain stand-in for NGUI's UIPlaySound: the volume of a button's click sound.
using UnityEngine;

public class UIPlaySound : MonoBehaviour {
	public float volume = 1f;
}
