using UnityEngine;

// Ends a mini-game: after the effect, "win" gives the hero a skill strike, "fail" gives the monster a big hit; play resumes.
public class FinishMinPlayControl : MonoBehaviour {

	public string methfString;

	void Start() {
		Invoke(methfString, 1.0f);
	}

	void win() {
		UIController uiControl = UICamera.mainCamera.transform.FindChild("UIPanel").GetComponent<UIController>();
		GameObject.FindGameObjectWithTag("Hero").GetComponent<PKHeroControl>().skillAttackCount = uiControl.TotalEnemyBlood / 5;
		Finish();
	}

	void fail() {
		UIController uiControl = UICamera.mainCamera.transform.FindChild("UIPanel").GetComponent<UIController>();
		GameObject.FindGameObjectWithTag("Hero").GetComponent<PKHeroControl>().monsterBigZhaoHurt = uiControl.TotalHeroBlood / 5;
		Finish();
	}

	void Finish() {
		GlobalDataManager.g_isPause = false;
		Destroy(gameObject);
	}
}
