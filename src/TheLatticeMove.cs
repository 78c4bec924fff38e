/*
 * Scrolls one row of the lattice left every frame, speeding up over time, and moves it back to the
 * right end once it leaves the screen. Rows share state only through the TheLatticeControl found
 * three parents up. They wait while its isCountDown is set and stop once its isGameOver is set.
 * Its lastLatticeObj links them, so each recycled row lands just past the previous last row. A row
 * that leaves the left edge while a Button child still holds the Hero plays the die animation and
 * calls GameOver, which removes this script from every sibling row so the whole lattice stops.
 */
using UnityEngine;

public class TheLatticeMove : MonoBehaviour {
	private GameObject heroObj;

	private TheLatticeControl theLatticeControl;
	private float baseSpeed = -0.008f;

	private float curSpeed = -0.008f;
	private Vector3 translation = new Vector3(0 , 0 , 0);

	private float distanceF = 95;
	
	private bool isGaming = true;

	private float AddClockTime = 3;

	// Use this for initialization
	void Start () {
		theLatticeControl = transform.parent.parent.parent.GetComponent <TheLatticeControl>();

		translation = new Vector3(curSpeed , 0 , 0);
	}
	
	// Update is called once per frame
	void Update () {
		if(!theLatticeControl.isCountDown){
			if(theLatticeControl.isGameOver){

				if(isGaming){
					GameOver();
				}

				return;
			}

			if(AddClockTime <= 0){
				AddClockTime = 3;
				// Every 3 seconds the per-frame step grows by half the base step: -0.008 becomes
				// -0.012, then -0.016, and so on. The step is applied once per frame and is not
				// scaled by deltaTime.
				curSpeed = baseSpeed * 0.5f + curSpeed;
				translation = new Vector3(curSpeed , 0 , 0);
			}else{
				AddClockTime -= Time.deltaTime;
			}

			transform.Translate(translation);

			// A screen x below -10 means the row has passed the left edge; if any of Button1 to
			// Button3 still holds the Hero, the player has lost.
			if(UICamera.mainCamera.WorldToScreenPoint(transform.position).x < -10){
				for(int i = 1 ; i < 4 ; i++){
					if(transform.FindChild("Button" + i + "/Hero") != null){
						theLatticeControl.anim.Play("die");
						theLatticeControl.anim.wrapMode = WrapMode.Once;
						theLatticeControl.isGameOver = true;

						GameOver();

						return;
					}
				}
			}

			// Past -70 the row is recycled. It is placed distanceF (95) local units right of the
			// current last row, so a last row at x 200 puts this one at 295. It then becomes the
			// new last row and gets a reshuffled egg.
			if(UICamera.mainCamera.WorldToScreenPoint(transform.position).x < -70){
				GameObject lastLatticeObj = theLatticeControl.lastLatticeObj;

				transform.localPosition = new Vector3(lastLatticeObj.transform.localPosition.x + distanceF , 
				                                      lastLatticeObj.transform.localPosition.y ,
				                                      lastLatticeObj.transform.localPosition.z);

				theLatticeControl.lastLatticeObj = gameObject;

				randomEggToButton(gameObject);

				theLatticeControl.gameObjectList.Add(gameObject);

				for(int i = 1 ; i < 4 ; i++){
					Transform t_Egg = transform.FindChild("Button" + i + "/Egg");
					if(t_Egg != null){
						t_Egg.FindChild("EggIcon").gameObject.SetActive(true); 
					}
					
					Transform t_bomb = transform.FindChild("Button" + i + "/bomb");
					if(t_bomb != null){
						t_bomb.FindChild("bombIcon").gameObject.SetActive(true); 
					}
				}
			}
		}
	}

	/// <summary>
	/// Moves the egg to a randomly chosen ButtonN. If that button held a bomb, the bomb goes to the
	/// egg's old button, so the two swap places. Expects Button1 to Button3 to exist.
	/// </summary>
	void randomEggToButton(GameObject t_numobj){
		int random = Utils.random(1 , 4);

		GameObject g_Egg = null;
		Transform g_bomb = null;

		Transform trans = null;
		Transform befotrans = null;
		for(int i = 1 ; i < 4 ; i++){

			Debug.Log(t_numobj.name + ":" + random);

			befotrans = t_numobj.transform.FindChild("Button" + i);
			if(befotrans.FindChild("Egg") != null){
				g_Egg = befotrans.FindChild("Egg").gameObject;

				if(g_Egg != null){ 
					g_Egg.transform.parent = t_numobj.transform.FindChild("Button" + random);
					g_Egg.transform.localPosition = new Vector3(0 , 0 , 0);

					trans = t_numobj.transform.FindChild("Button" + random);
					
					g_bomb = trans.FindChild("bomb");
					if(g_bomb != null){
						g_bomb.transform.parent = befotrans;
						g_bomb.transform.localPosition = new Vector3(0 , 0 , 0);
					}

				}
			}
			
		}
	}

	void GameOver(){
		Debug.Log("gameover");

		UICamera.mainCamera.transform.FindChild("UIPanel/ProhibitInterface").gameObject.SetActive(false);

		isGaming = false;

		theLatticeControl.EndGaming();

		DestoryScript();
	}

	void DestoryScript(){
		// GetComponentsInChildren on the parent also finds this instance, so every mover under the
		// same parent, this one included, is destroyed.
		TheLatticeMove[] moveScripts = transform.parent.GetComponentsInChildren<TheLatticeMove>();

		if(moveScripts != null){
			for(int i = 0 ; i < moveScripts.Length ; i++){
				Destroy(moveScripts[i]);
			}
		}
	}
}
