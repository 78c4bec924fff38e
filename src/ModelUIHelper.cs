/*
 * Keeps a UI widget pinned on screen above a 3D model. mount adds this component to the model and
 * stores the model, the widget and an optional child name. Start then picks the anchor object and
 * derives a height from the model's combined mesh size. Each frame, Update projects the anchor
 * point raised by that height to the screen and moves the widget there. unmount destroys the
 * widget and the component but leaves the model.
 */
using UnityEngine;

public class ModelUIHelper : MonoBehaviour {
	public class Component {
		public GameObject ModelUI;
		public ModelUIHelper ModelUIHelper;		
	}
	
	private GameObject obj;
    private string referTo;
	private GameObject widget;
	private float height;
    private GameObject referToObj;
	public float initialCameraDistance;
	public Vector2 localOffset = Vector2.zero;

    public float pivotFactor = 0.5f;

    public Vector2 offset = Vector2.zero;

    void Start() {
        // referTo is only set by the three-argument mount; otherwise, or when no child has that
        // name, the whole model is the anchor.
        if (referTo != null)
        {
            referToObj = getChild(obj.transform, referTo);
            if (referToObj == null)
            {
                Debug.LogWarning("WARN: not found child with name:" + referTo);
                referToObj = obj;
            }
        }
        else
        {
            referToObj = obj;
        }
        Vector3 size = getModelSize();
        // Anchor height above the reference point; the size is already in world units, so
        // pivotFactor 0.5 with a model 2 units tall gives 1 unit up.
        height = size.y * pivotFactor;
	}

    /// <summary>
    /// Bakes every MeshFilter on the model and its children with its world matrix, so the bounds
    /// are world-space and axis-aligned. With no meshes the empty mesh gives a zero size, and the
    /// height becomes 0. The temporary mesh is destroyed before returning.
    /// </summary>
    Vector3 getModelSize() {

        MeshFilter[] filters = obj.GetComponentsInChildren<MeshFilter>();

        CombineInstance[] combine = new CombineInstance[filters.Length];
        for (int i = 0; i < filters.Length; i++)
        {
            combine[i].mesh = filters[i].sharedMesh;
            combine[i].transform = filters[i].transform.localToWorldMatrix;
        }
        Mesh mesh = new Mesh();
        if (combine.Length > 0)
        {
            mesh.CombineMeshes(combine);
        }

        Vector3 size = mesh.bounds.size;
        Destroy(mesh);
        return size;
    }

    /// <summary>
    /// Depth-first search that checks the root itself first and returns the first object with a
    /// matching name, or null.
    /// </summary>
    GameObject getChild(Transform root, string name) {
        if (root.gameObject.name == name)
        {
            return root.gameObject;
        }
        foreach (Transform child in root.transform)
        {
            GameObject temp = getChild(child, name);
            if (temp != null)
            {
                return temp;
            }
        }
        return null;
    }

	// Update is called once per frame
	void Update () {
		Vector3 referPosition = referToObj.transform.position;
        referPosition.y += height;

		Vector3 screenPos = Camera.main.WorldToScreenPoint(referPosition);
		// Screen pixels start at the bottom-left, so half the screen is subtracted to center them.
		// On a 1280x720 screen, a point at (800, 500) becomes (160, 140) before the offsets; z is
		// kept.
		widget.transform.localPosition = new Vector3(screenPos.x - Screen.width/2 + localOffset.x + offset.x, screenPos.y - Screen.height/2 + localOffset.y + offset.y, widget.transform.localPosition.z);
	}
	
	/// <summary>
	/// Returns null without adding anything when either argument is missing. obj and widget are set
	/// here, before Start reads them.
	/// </summary>
	public static ModelUIHelper mount(GameObject obj, GameObject widget, float initialCameraDistance = float.MaxValue) {
		if(obj == null || widget == null) {
			Debug.LogWarning("WARN: mount empty object or empty widget!");
			return null;
		}
		
		ModelUIHelper helper = obj.AddComponent(typeof(ModelUIHelper)) as ModelUIHelper;
		helper.obj = obj;
		helper.widget = widget;
		helper.initialCameraDistance = initialCameraDistance;
		return helper;
	}

    public static ModelUIHelper mount(GameObject obj, string referTo, GameObject widget, float initialCameraDistance = float.MaxValue)
    {
        if (obj == null || widget == null)
        {
            Debug.LogWarning("WARN: mount empty object or empty widget!");
            return null;
        }
        ModelUIHelper helper = obj.AddComponent(typeof(ModelUIHelper)) as ModelUIHelper;
        helper.obj = obj;
        helper.widget = widget;
        helper.referTo = referTo;
        helper.initialCameraDistance = initialCameraDistance;
        return helper;
    }

    /// <summary>
    /// The widget is destroyed only when present, then the component.
    /// </summary>
    public static void unmount(ModelUIHelper muh)
    {
		if(muh == null) {
			Debug.LogWarning("WARN: unmount empty object!");
			return;
		}
		
		if(muh.widget != null) {
        	Destroy(muh.widget);
		}
        Destroy(muh);
    }

	public GameObject getWidget() {
		return widget;
	}
	
	public void setWidget(GameObject go) {
		widget = go;
	}
}
