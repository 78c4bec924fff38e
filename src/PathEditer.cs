using UnityEngine;

/// <summary>
/// Holds a parent node and its child nodes, set in the inspector.
/// </summary>
public class PathEditer : MonoBehaviour {
    public GameObject parentNode;
    public GameObject[] ChildNode;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
