/*
 * Builds a view from Resources/Prefabs/UI/<type name>, puts it under a mount and destroys it on
 * dismiss.
 */
using UnityEngine;
using System.Collections;

// Shows a UIComponent view under a mount and takes it away again.
public class UIManager {
	private static UIManager instance;

	public static UIManager getInstance() {
		if (instance == null) {
			instance = new UIManager();
		}
		return instance;
	}

	/// <summary>
	/// Only the root gets the mount's layer. Scale and position are reset to the mount's frame, and
	/// Init runs before onDisplay sees the view. The prefab needs a UIComponent.
	/// </summary>
	public GameObject display(GameObject mount, UIType type, Hashtable param, System.Action<GameObject> onDisplay) {
		GameObject view = (GameObject)Object.Instantiate(Resources.Load("Prefabs/UI/" + type.ToString()));
		view.layer = mount.layer;
		view.transform.parent = mount.transform;
		view.transform.localScale = new Vector3(1, 1, 1);
		view.transform.localPosition = new Vector3(0, 0, 0);
		view.GetComponent<UIComponent>().Init(param);
		if (onDisplay != null) {
			onDisplay(view);
		}
		return view;
	}

	public void dismiss(GameObject view) {
		Object.Destroy(view);
	}
}
