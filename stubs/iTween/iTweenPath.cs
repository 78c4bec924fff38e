// Plain stand-in for iTween's iTweenPath: a named list of points, looked up by name while enabled.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour {
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	void OnEnable() {
		paths[pathName] = this;
	}

	void OnDisable() {
		if (paths.ContainsKey(pathName) && paths[pathName] == this) {
			paths.Remove(pathName);
		}
	}

	public static Vector3[] GetPath(string requestedName) {
		iTweenPath path;
		if (paths.TryGetValue(requestedName, out path)) {
			return path.nodes.ToArray();
		}
		return null;
	}
}
