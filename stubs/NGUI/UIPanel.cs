// Plain stand-in for NGUI's UIPanel: marks the root object of a group of widgets.
using UnityEngine;

public class UIPanel : MonoBehaviour {
}
