using UnityEngine;

/// <summary>
/// Sets the render queue of the attached renderer's sharedMaterial.
/// runOnlyOnce disables the component as soon as it runs while the game is playing.
/// </summary>
[ExecuteInEditMode]
public class SZUIRenderQueue : MonoBehaviour {

	public bool runOnlyOnce; 
	public int renderQueue = 3000;

	
	void Start() {
		ChangeRenderQueue();
	}
	
	void Update() {
		ChangeRenderQueue();
	}

	
	/// <summary>
	/// With runOnlyOnce in play mode the component disables itself before setting the queue, so
	/// that path changes no material. In the editor it runs every frame.
	/// </summary>
	private void ChangeRenderQueue() {
		if (runOnlyOnce && Application.isPlaying) {
			
			this.enabled = false;
		}
		else {
			if (renderer != null && renderer.sharedMaterial != null)
			{
				// Changes the shared material, so every renderer using it gets this queue.
				renderer.sharedMaterial.renderQueue = renderQueue;
			}
		}
	}
}
