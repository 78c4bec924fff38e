/*
 * Runs the timed answer screen of the egg memory game: the player fills a row of slots under
 * SelectContainer with eggs, and the sequence is checked against AllEggList. Each slot is a child
 * named by its index ("0", "1", …) with a Background and a Label. The slot to fill next gets
 * sprite "ui_khsdl_tbk3" and the rest get "ui_khsdl_tbk2". The countdown starts at a time chosen
 * by GlobalDataManager.gCurCensorshipId. Running out of time, or ClickConfirm, hides the rest of
 * the screen, compares the answer and calls win or fail, which load the FinishMinPlay effect, put
 * the hero and monster back in place and destroy the parent object.
 */
using UnityEngine;
using System.Collections.Generic;

public class MemoryEggSelEggControl : MonoBehaviour {

	public  GameObject SelectContainer;
	/// <summary>
	/// Chosen eggs in order; each is a clone named by its colour digit and parented into the slot
	/// at its index.
	/// </summary>
	private List<GameObject> SelectObjList = new List<GameObject>();
	public List<int> AllEggList= new List<int>();
	private int needCount;
	private UILabel countDownLabel = new UILabel();
	private float countDownTimeSpan = 60;
	private bool isGaming = true;

	/**
	 * 玩家&怪物起始化位置
	 */
	private Vector3 heroPosition = new Vector3(-12.5f,-14f,-10f);
	private Vector3 monsterPosition = new Vector3(13.8f,-14f,-10f);

	/// <summary>
	/// Seconds allowed per level index: ids 0–2 get 9 s, ids 3–9 get 11 s, rising to 20 s for ids
	/// 29–31.
	/// </summary>
	private int[] timeSpanArray = new int[32]{
		9,9,9,
		11,11,11,11,11,11,11,
		13,13,13,13,13,13,13,13,13,13,
		16,16,16,16,16,
		18,18,18,18,
		20,20,20,
	};

	void Awake ()
	{
		countDownTimeSpan = timeSpanArray[GlobalDataManager.gCurCensorshipId];
	}

	void Start () {
		countDownLabel = this.transform.FindChild("AllLabel/TimeSpan/Value").GetComponent<UILabel>();
		countDownLabel.text = (int)countDownTimeSpan + "";
		// needCount is how many eggs the answer holds, read from the MemoryEggControl on the
		// parent before the slots are marked.
		needCount = this.transform.parent.GetComponent<MemoryEggControl>().NeedFinishCount;

		Transform st = null;
		// Slots 1 to needCount−1 get the empty look, and slot 0 is marked as the next to fill.
		for (int i = 1; i < needCount; i++) {
			st = SelectContainer.transform.FindChild("" + i);
			if(st != null){
				st.FindChild("Background").GetComponent<UISprite>().spriteName = "ui_khsdl_tbk2";
			}
		}
		st = SelectContainer.transform.FindChild("0");
		if(st != null){
			st.FindChild("Background").GetComponent<UISprite>().spriteName = "ui_khsdl_tbk3";
		}
	}
	
	void Update () {
		if (isGaming) {
				if (countDownTimeSpan > 0) {
						countDownTimeSpan -= Time.deltaTime;
						// The label shows whole seconds left, truncated, e.g. 8.7 shows as "8".
						countDownLabel.text = (int)countDownTimeSpan + "";
				} else {
						isGaming =false;
						HideOther ();
						iTween.ScaleFrom (this.transform.parent.FindChild ("AllLabel/Calcute").gameObject, new Vector3 (1.5f, 1.5f, 1.5f), 1f);
						UICamera.mainCamera.transform.FindChild ("UIPanel/ProhibitInterface").gameObject.SetActive (false);
						// On timeout, unlike ClickConfirm, neither the win nor the fail child is
						// shown, and the result runs straight away.
						if (compareListEgg ()) {
								this.transform.parent.FindChild ("AllLabel/Calcute/Firework").gameObject.SetActive (true);
								win ();
						} else {
								fail ();
						}
				}
		}


	}


	private void ClickConfirm(GameObject button){
		if (button == null) {
			return;
		}
		// 核对Memory数据
		isGaming = false;
		HideOther ();
		iTween.ScaleFrom (this.transform.parent.FindChild ("AllLabel/Calcute").gameObject, new Vector3 (1.5f, 1.5f, 1.5f), 1f);
		UICamera.mainCamera.transform.FindChild ("UIPanel/ProhibitInterface").gameObject.SetActive (false);
		// A confirmed answer first shows the matching win or fail child, and the result runs 1 s
		// later.
		if (compareListEgg ()) {
			this.transform.parent.FindChild ("AllLabel/Calcute/Firework").gameObject.SetActive (true);
			this.transform.parent.FindChild ("AllLabel/Calcute/win").gameObject.SetActive (true);
			Invoke ("win", 1f);
		} else {
			this.transform.parent.FindChild ("AllLabel/Calcute/fail").gameObject.SetActive (true);
			Invoke ("fail", 1f);
		}
	}

	/// <summary>
	/// Hides everything under the parent except the result display. Inside AllLabel, every child
	/// but Calcute is turned off. The sibling named like this object stays active but loses all its
	/// children, and every other sibling is deactivated.
	/// </summary>
	private void HideOther(){
		for(int i=0;i<this.transform.parent.childCount;i++){
				if (this.transform.parent.GetChild (i).name.Equals ("AllLabel")) {
						for (int j = 0; j < this.transform.parent.GetChild (i).childCount; j++) {
								if (!this.transform.parent.GetChild (i).GetChild (j).name.Equals ("Calcute")) {
										this.transform.parent.GetChild (i).GetChild (j).gameObject.SetActive (false);
								}
						}
				} else if (this.transform.parent.GetChild (i).name.Equals (this.transform.name)) {
						for (int n = 0; n < this.transform.parent.GetChild (i).childCount; n++) {
								this.transform.parent.GetChild (i).GetChild (n).gameObject.SetActive (false);
						}
				} else {
						this.transform.parent.GetChild (i).gameObject.SetActive (false);
				}
		}
	}
	
	/// <summary>
	/// Builds both sequences as digit strings and compares them. For example, AllEggList [3,1,5]
	/// gives "315", which matches eggs named "3", "1", "5"; an empty selection returns false.
	/// </summary>
	private bool compareListEgg(){
		if (SelectObjList.Count <= 0) {
			return false;
		}
		string VsStr = string.Empty;
		foreach(int ints in AllEggList){
			VsStr += (ints + "");
		}
		string ResultStr = string.Empty;
		foreach(GameObject ctlObj in SelectObjList){
			ResultStr += ctlObj.name ;
		}
		if(VsStr.Equals(ResultStr)){
			return true;	
		}
		return false;
	}
	
	private static Dictionary<string,int> di;

	/// <summary>
	/// win and fail differ only in the log line and the methfString given to FinishMinPlayControl.
	/// Both reset the hero and monster to fixed positions and facings and destroy the whole tree
	/// under the parent.
	/// </summary>
	void win(){
		Debug.Log("打败敌人");
		GameObject YM_FinishPlay = Utils.loadObject("Prefabs/Effects" , "FinishMinPlay") as GameObject;
		GameObject YM_FinishPlayGo = Object.Instantiate(YM_FinishPlay) as GameObject;
		YM_FinishPlayGo.GetComponent<FinishMinPlayControl>().methfString = "win";
		PKMonsterControl Monster = GameObject.FindGameObjectWithTag("Monster").GetComponent<PKMonsterControl>();
		PKHeroControl Hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<PKHeroControl>();
		Hero.transform.position = heroPosition;
		Monster.transform.position = monsterPosition;
		// 设置方向	
		Monster.transform.eulerAngles = new Vector3(0,230,0);
		Hero.transform.eulerAngles = new Vector3(0,130,0);
		Hero.animation.Play("stand");
		Monster.animation.Play("stand");
		Destroy(this.transform.parent.gameObject);
	}

	void fail(){
		Debug.Log("被敌人打败");
		GameObject YM_FinishPlay = Utils.loadObject("Prefabs/Effects" , "FinishMinPlay") as GameObject;
		GameObject YM_FinishPlayGo = Object.Instantiate(YM_FinishPlay) as GameObject;
		YM_FinishPlayGo.GetComponent<FinishMinPlayControl>().methfString = "fail";
		PKMonsterControl Monster = GameObject.FindGameObjectWithTag("Monster").GetComponent<PKMonsterControl>();
		PKHeroControl Hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<PKHeroControl>();
		Hero.transform.position = heroPosition;
		Monster.transform.position = monsterPosition;
		// 设置方向	
		Monster.transform.eulerAngles = new Vector3(0,230,0);
		Hero.transform.eulerAngles = new Vector3(0,130,0);
		Hero.animation.Play("stand");
		Monster.animation.Play("stand");
		Destroy(this.transform.parent.gameObject);
	}

	/// <summary>
	/// Removes the last egg and moves the highlight back to its slot. With needCount 4 and two
	/// eggs, slot 1 becomes tbk3 and slot 2, the old highlight, returns to tbk2. When the row is
	/// full, no slot past the last holds the highlight, so that reset is skipped.
	/// </summary>
	private void ClickDELPrevious(GameObject button){
		if (button == null || SelectObjList.Count <= 0) {
			return;
		}
		SelectObjList[SelectObjList.Count - 1].transform.parent.FindChild("Label").gameObject.SetActive(false);
		SelectObjList[SelectObjList.Count - 1].transform.parent.FindChild("Background").GetComponent<UISprite>().spriteName = "ui_khsdl_tbk3";
		Transform st = null;
		if(SelectObjList.Count != needCount){
			st = SelectContainer.transform.FindChild("" + SelectObjList.Count);
			if(st != null){
				st.FindChild("Background").GetComponent<UISprite>().spriteName = "ui_khsdl_tbk2";
			}
		}
		DestroyImmediate(SelectObjList[SelectObjList.Count - 1]);
		SelectObjList.RemoveAt(SelectObjList.Count - 1);
	}

	/// <summary>
	/// Resets every slot to empty, hides each used slot's Label, destroys all chosen eggs and marks
	/// slot 0 as next.
	/// </summary>
	private void ClickDELAll(GameObject button){
		if (button == null || SelectObjList.Count <= 0) {
			return;
		}
		Transform st = null;
		for (int i = 0; i < needCount; i++) {
			st = SelectContainer.transform.FindChild("" + i);
			if(st != null){
				st.FindChild("Background").GetComponent<UISprite>().spriteName = "ui_khsdl_tbk2";
			}
		}
		foreach (GameObject ctlGo in SelectObjList) {
			ctlGo.transform.parent.FindChild("Label").gameObject.SetActive(false);
			DestroyImmediate(ctlGo);
		}
		st = SelectContainer.transform.FindChild("0");
		if(st != null){
			st.FindChild("Background").GetComponent<UISprite>().spriteName = "ui_khsdl_tbk3";
		}
		SelectObjList.Clear ();
	}


	private void ClickEggBtn(GameObject button){
		if (button == null || SelectObjList.Count >= 32) {
			return;
		}
		GameObject sou = null;
		GameObject diffObj = null;
		if (SelectObjList.Count < needCount) {
				// Each colour button holds a template child named by its digit: Blue 1, Red 2,
				// Green 3, Violet 4, Gold 5. The clone takes that name, which compareListEgg
				// reads.
				switch (button.name.Trim ()) {
				case "Blue":
						sou = button.transform.FindChild ("1").gameObject;
						diffObj = (GameObject)Instantiate (sou);
						diffObj.name = "1";
						break;
				case "Gold":
						sou = button.transform.FindChild ("5").gameObject;
						diffObj = (GameObject)Instantiate (sou);
						diffObj.name = "5";
						break;
				case "Green":
						sou = button.transform.FindChild ("3").gameObject;
						diffObj = (GameObject)Instantiate (sou);
						diffObj.name = "3";
						break;
				case "Red":
						sou = button.transform.FindChild ("2").gameObject;
						diffObj = (GameObject)Instantiate (sou);
						diffObj.name = "2";
						break;
				case "Violet":
						sou = button.transform.FindChild ("4").gameObject;
						diffObj = (GameObject)Instantiate (sou);
						diffObj.name = "4";
						break;
				}
				// The new egg goes into the slot named by the current count, which is the first
				// empty one, and that slot's Label is shown.
				Transform selectTrans = SelectContainer.transform.FindChild ("" + SelectObjList.Count);
				diffObj.transform.parent = selectTrans;
				selectTrans.FindChild ("Label").gameObject.SetActive (true);
				diffObj.transform.localPosition = new Vector3 (0, 0, 0);
				diffObj.transform.localScale = new Vector3 (1, 1, 1);
				SelectObjList.Add (diffObj);

		}
		// Moves the highlight to the next empty slot and clears it from the slot just filled.
		// After the last slot is filled this is skipped, so that slot keeps tbk3, which is why
		// ClickDELPrevious resets the following slot only when the row is not full.
		if(SelectObjList.Count < needCount){
			Transform st = SelectContainer.transform.FindChild("" + SelectObjList.Count);
			if(st != null){
				st.FindChild("Background").GetComponent<UISprite>().spriteName = "ui_khsdl_tbk3";
			}
			st = SelectContainer.transform.FindChild("" + (SelectObjList.Count - 1));
			if(st != null){
				st.FindChild("Background").GetComponent<UISprite>().spriteName = "ui_khsdl_tbk2";
			}
		}
	}
}
