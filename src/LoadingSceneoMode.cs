using UnityEngine;

// The mode hub's loading screen: enters SceneName into the scene history and loads it.
public class LoadingSceneoMode : MonoBehaviour {

	public string SceneName;

	void Start() {
		GlobalDataManager.EnterSceneList.Add(SceneName);
		Application.LoadLevel(SceneName);
	}
}
