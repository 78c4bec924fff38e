using UnityEngine;

// The battle's loading screen: loads SuperScene for the bonus stage, else the normal stage that Utils.saveScene kept.
public class LoadingSceneController : MonoBehaviour {

	public bool isSuperScene;
	public bool isRestart;

	void Start() {
		if (isSuperScene) {
			Application.LoadLevel("SuperScene");
		} else {
			Application.LoadLevel(GlobalDataManager.currentNormalSceneName);
		}
	}
}
