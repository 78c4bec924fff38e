using UnityEngine;

// Ends a mini-game: after the effect, "win" gives the hero a skill strike with its buff shown (PKHeroControl clears both when the strike ends), "fail" gives the monster a big hit; play resumes.
public class FinishMinPlayControl : MonoBehaviour {

	public string methfString;

	void Start() {
		Invoke(methfString, 1.0f);
	}

	void win() {
		UIController uiControl = UICamera.mainCamera.transform.FindChild("UIPanel").GetComponent<UIController>();
		GameObject hero = GameObject.FindGameObjectWithTag("Hero");
		hero.GetComponent<PKHeroControl>().skillAttackCount = uiControl.TotalEnemyBlood / 5;
		UICamera.mainCamera.transform.FindChild("UIPanel/BattleInterface/TopLeftAnchor/AttackBufIcon").gameObject.SetActive(true);
		GameObject buff = (GameObject)Instantiate(Utils.loadObject("Prefabs/Effects", "heroAddAttack"));
		buff.transform.parent = hero.transform.FindChild("Bip01");
		buff.transform.localPosition = Vector3.zero;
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
