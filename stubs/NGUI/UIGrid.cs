// Plain stand-in for NGUI's UIGrid: marks the object whose children are the cells of a list.
using UnityEngine;

public class UIGrid : MonoBehaviour {
}
