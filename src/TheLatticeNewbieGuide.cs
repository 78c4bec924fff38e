/*
 * Plays a looping tutorial for the lattice game until the player presses its button. Update runs a
 * small state machine. Steps 1 to 4 each stage one scene and hand over to step 0. Step 0 waits
 * baseTimeSpan (2 s), hides the rings, marks and finger, and moves on to nextStep, so the cycle
 * runs 1, 2, 3, 4, 1. Steps 1 and 3 point the finger and a ring at the egg and then the bomb.
 * Steps 2 and 4 move the hero there and show the right or wrong mark. ClickBtn ends the guide and
 * hands control to TheLatticeControl.
 */
using UnityEngine;
using System.Collections;

public class TheLatticeNewbieGuide : MonoBehaviour {


	public GameObject firstStep;
	public GameObject SecondStep;
	public GameObject zy1;
	public GameObject zy2;
	public GameObject right;
	public GameObject wrong;

	public GameObject heroObj;
	public GameObject fingerObj;
	public GameObject uiGrid;


	private int step;
	private int nextStep;

	private float z;

	/// <summary>
	/// Step 1 runs first and sets timespan to baseTimeSpan, so this initial value is never waited
	/// out.
	/// </summary>
	private float timespan = 1f;
	private float baseTimeSpan = 2f;

	private Vector3 oldPosition = new Vector3(0 , 0 , 0);
	private Vector3 oldZy1, oldZy2;

	// Use this for initialization
	void Start () {
		heroObj.GetComponent <Animation>().Play("walk");
		heroObj.GetComponent <Animation>().wrapMode = WrapMode.Loop;

		step = 1;
		// oldPosition, oldfi and the rings' start points are kept so that each loop can put the hero,
		// finger and rings back before the pointer animations start again.
		oldPosition = heroObj.transform.position;

		TipsLabel = transform.parent.FindChild("AllLabel/Tips").GetComponent <UILabel>();

		// Keeps the finger holder's world z so that steps 1 and 3 can move it over a cell without
		// changing its depth.
		z = (fingerObj.transform.parent).position.z;
		oldfi = fingerObj.transform.localPosition;
		oldZy1 = zy1.transform.position;
		oldZy2 = zy2.transform.position;
	}

	private float labelFlashTime = 0.5f;
	private UILabel TipsLabel = new UILabel();
	private Color color = new Color(1.0f , 1.0f , 0f);
	
	private Vector3 oldfi = new Vector3(0 , 0 , 0);
	// Update is called once per frame
	void Update () {
		// Every 0.5 s the label's color is swapped with the stored one, so the tip alternates
		// between yellow and its own color.
		labelFlashTime -= Time.deltaTime;
		if(labelFlashTime < 0){
			labelFlashTime = 0.5f;

			Color t_c = TipsLabel.GetComponent <UIWidget>().color;

			TipsLabel.GetComponent <UIWidget>().color = color;

			color = t_c;
		}

		switch(step){
			case 0://等待
				if(timespan > 0){
					timespan -= Time.deltaTime;
				}else{
					// Before the next step starts, the scene is reset. Rings, right and wrong
					// marks and the finger are hidden, and the egg and bomb icons that steps 2 and
					// 4 hid are shown again.
					step = nextStep;
					zy1.SetActive(false);
					zy2.SetActive(false);

					firstStep.transform.FindChild("Egg/EggIcon").gameObject.SetActive(true);
					SecondStep.transform.FindChild("bomb/bombIcon").gameObject.SetActive(true);
					right.SetActive(false);
					wrong.SetActive(false);
					fingerObj.transform.parent.gameObject.SetActive(false);
					// The pingpong tweens started in steps 1 and 3 are never stopped; each loop
					// asks for them again from the same start points.
					EffectHelper.stop(fingerObj);
				}
				break;
			case 1://用心形光圈和手指提示玩家第一份美食的位置
				step = 0;
				timespan = baseTimeSpan;
				nextStep = 2;

				heroObj.transform.position = oldPosition;
				zy1.SetActive(true);
				zy1.transform.position = oldZy1;
				fingerObj.transform.parent.gameObject.SetActive(true);
				// The finger holder sits 0.35 right of and 0.1 below the egg cell. Setting the
				// finger's local position back to oldfi makes each new pingpong start from the
				// same point.
				fingerObj.transform.parent.position = new Vector3((firstStep.transform.position.x) + 0.35f , (firstStep.transform.position.y) - 0.1f , z);
				fingerObj.transform.localPosition = oldfi;

				// Pingpong tweens: the finger slides 0.2 left and back every 0.5 s, and the ring
				// moves 0.1 up and to the right.
				iTween.MoveTo(fingerObj , 
				              GetHashTableByType(0.5f , new Vector3((fingerObj.transform.position.x) - 0.2f , (fingerObj.transform.position.y) , (fingerObj.transform.position.z))));
				
				iTween.MoveTo(zy1 , 
				              GetHashTableByType(0.5f , new Vector3((zy1.transform.position.x ) + 0.1f , (zy1.transform.position.y ) + 0.1f , (zy1.transform.position.z))));
				break;
			case 2://蓝灰移动 自动点击美食 显示正确符号
				step = 0;
				timespan = baseTimeSpan;
				nextStep = 3;

				// Moves the hero onto the egg cell, 0.1 below its center, keeping the hero's own
				// depth.
				heroObj.transform.position = new Vector3((firstStep.transform.position.x) , (firstStep.transform.position.y) - 0.1f , heroObj.transform.position.z);

				EffectHelper.play(firstStep.transform.FindChild("Egg/CaiDan").gameObject);

				firstStep.transform.FindChild("Egg/EggIcon").gameObject.SetActive(false);

				right.SetActive(true);
				break;
			case 3://用心形光圈和手指提示玩家第二份美食的位置
				step = 0;
				timespan = baseTimeSpan;
				nextStep = 4; 
				
				heroObj.transform.position = oldPosition;
				zy2.SetActive(true);
				zy2.transform.position = oldZy2;
				fingerObj.transform.parent.gameObject.SetActive(true);
				fingerObj.transform.parent.position = new Vector3((SecondStep.transform.position.x) + 0.35f , (SecondStep.transform.position.y) - 0.1f , z);
				fingerObj.transform.localPosition = oldfi;
				iTween.MoveTo(fingerObj , 
				              GetHashTableByType(0.5f , new Vector3((fingerObj.transform.position.x) - 0.2f , (fingerObj.transform.position.y) , (fingerObj.transform.position.z))));
				
				iTween.MoveTo(zy2 , 
				              GetHashTableByType(0.5f , new Vector3((zy2.transform.position.x ) + 0.1f , (zy2.transform.position.y ) - 0.1f , (zy2.transform.position.z))));
				break;
			case 4://蓝灰移动 自动点击炸弹 显示错误符号
				step = 0;
				timespan = baseTimeSpan;
				nextStep = 1;

				heroObj.transform.position = new Vector3((SecondStep.transform.position.x) , (SecondStep.transform.position.y) - 0.1f , heroObj.transform.position.z);
				
				// The bomb effect is found through the parent as a sibling of this object, unlike
				// the egg's CaiDan effect, which sits inside the cell.
				EffectHelper.play(transform.parent.FindChild("bombEffect").gameObject);
				
				SecondStep.transform.FindChild("bomb/bombIcon").gameObject.SetActive(false);
				
				wrong.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// iTween arguments for a linear move to position over time seconds that bounces back and forth
	/// forever.
	/// </summary>
	System.Collections.Hashtable GetHashTableByType(float time , Vector3 position){
		System.Collections.Hashtable hash = new System.Collections.Hashtable();
		
		hash.Add("easeType",iTween.EaseType.linear);
		hash.Add("position",position);
		hash.Add("loopType",iTween.LoopType.pingPong);
		hash.Add("time",time);
		
		return hash;
	}

	void ClickBtn(GameObject button){
		if(button == null){
			return;
		}

		// Sets IsStart on the TheLatticeControl two levels up and shows the grid. Deactivating
		// this object also stops this Update loop.
		transform.parent.parent.GetComponent <TheLatticeControl>().IsStart = true;

		TipsLabel.gameObject.SetActive(false);
		uiGrid.SetActive(true);
		gameObject.SetActive(false);
	}
}
