using UnityEngine;

/// <summary>
/// Attaching this script to an object will forward presses and drags on it to a camera dragger.
/// </summary>

[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("NGUI/Interaction/Drag Camera")]
public class DragCamera : MonoBehaviour
{
    /// <summary>
    /// Dragger that will be moved instead of this component's transform.
    /// </summary>

    public Dragger draggableCamera;
    /// <summary>
    /// If no dragger is assigned, use the nearest Dragger among the parents.
    /// </summary>
    void Awake()
    {
        if (draggableCamera == null) draggableCamera = NGUITools.FindInParents<Dragger>(gameObject);
    }

    void OnPress(bool isPressed)
    {
        // Forward only while this script is enabled and its object is active, so hidden or
        // disabled colliders do not move the camera.
        if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
        {
            draggableCamera.Press(isPressed);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
        {
            draggableCamera.Drag(delta);
        }
    }
}
