/*
 * Runs one catchable fish from capture to the start of a mini-game. While the game is not paused
 * and the fish is free, Update measures the screen-space gap between the fish's bone and the
 * player's EggContainer. Close enough, the fish is caught, parented to the container and assigned
 * a mode method by its object name. Once the player leaves the catching state, the game is paused
 * and the fish tweens to the locator bone, then arcs into the nest. The chosen method then runs a
 * chain of delayed Invoke steps that places the hero (and monster), opens the mode's UI and
 * destroys the fish.
 */
using UnityEngine;
using System.Collections;

public class FishControl : MonoBehaviour
{
	Transform trChild;
	private PlayerController playerControl;
	private PKHeroControl pkHeroControl;
	private PKMonsterControl pkMonsterControl;
	/// <summary>
	/// Refreshed every frame until the catch; it ends up holding a screen point, not a world point.
	/// </summary>
	private Vector3 eggContainerVector3 = new Vector3(0, 0, 0);
	private Vector3 trVector3 = new Vector3(0, 0, 0);
	/// <summary>
	/// Set once at the catch, it switches Update from distance checks to waiting for the player to
	/// stop catching.
	/// </summary>
	private bool hadCatch = false;
	private bool isGotoOther = false; //是否已经前往其他场景
	GameObject locator_mod;
	GameObject targetGameObject;
	/// <summary>
	/// Mode method picked at the catch from the object name and invoked by name once the arc into
	/// the nest ends.
	/// </summary>
	string GotoMethstr = string.Empty;

	void Start ()
	{
		this.locator_mod = GameObject.Find ("locator_mod");
		this.targetGameObject = GameObject.Find ("nest/nest");
		
		playerControl = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController> ();
		pkHeroControl = GameObject.FindGameObjectWithTag ("Hero").GetComponent<PKHeroControl> ();
		pkMonsterControl = GameObject.FindGameObjectWithTag ("Monster").GetComponent<PKMonsterControl> ();
		trChild = transform.FindChild ("Bone01/Bone02");
        
        Animation a = transform.GetComponent<Animation> ();
        a.Play("move");
        // Halves whatever speed the clip already had, e.g. 1 becomes 0.5.
        a["move"].speed = a["move"].speed * 0.5f;
		a.wrapMode = WrapMode.Loop;
	}

	void Update ()
	{
		if (GlobalDataManager.g_isPause) {
			return;
		}

		if (!hadCatch) {
			eggContainerVector3 = playerControl.m_tong.transform.FindChild ("EggContainer").position;
			trVector3 = Camera.main.WorldToScreenPoint (trChild.position);
			eggContainerVector3 = Camera.main.WorldToScreenPoint (eggContainerVector3);
			// Both points are in screen space, so the 25 and 80 thresholds are roughly pixels,
			// with the depth difference in z also counted.
			float dis = Vector3.Distance (eggContainerVector3, trVector3);

			if (dis < 25 && !playerControl.hadCatch && !playerControl.reachMax) // 限制鱼显示难度： true 表示当前有鱼已经被抓住
			{
				// The fish is taken off these components before it is reparented, so after this
				// only the container places it.
				Destroy (transform.GetComponent<SpecialFishControl> ());
				if (transform.GetComponent<iTween> () != null) {
					Destroy (transform.GetComponent<iTween> ());
				}

				// Names other than buffer_1 to buffer_4 leave GotoMethstr unchanged.
				switch (transform.name) {

				case "buffer_1":
					GotoMethstr = "GotoLattice";
					break;

				case "buffer_2":
					GotoMethstr = "GotoMemoryEgg";
					break;

				case "buffer_3":
					GotoMethstr = "GotoPKMode";
					break;

				case "buffer_4":
					GotoMethstr = "GotoWhacAMole";
					break;

				}

				// The player's flag blocks other fish from being caught and triggers the runaway
				// branch below for them.
				playerControl.hadCatch = true;
				hadCatch = true;
				// A zero local position snaps the fish onto the container, so it follows the
				// player's tong from then on.
				transform.parent = playerControl.m_tong.transform.FindChild ("EggContainer");
				transform.localPosition = new Vector3 (0, 0, 0);
				// Clearing IsShowFish stops the FishCoolingTime countdown, which only ticks while
				// that flag is true.
				UICamera.mainCamera.transform.GetComponentInChildren<FishCoolingTime> ().IsShowFish = false;
				Camera.main.transform.GetComponent<AudioManager> ().MusicName = AudioManager.eMusicName.Crisp;
			} else if (dis > 25 && dis < 80 && playerControl.hadCatch && transform.GetComponent<SpecialFishControl> () != null) {
				transform.GetComponent<SpecialFishControl> ().hitposition = playerControl.m_tong.transform.FindChild ("EggContainer").position;
				transform.GetComponent<SpecialFishControl> ().runaway = true;
			}
		} 
		else 
		{
			// isGotoOther makes this run once. The pause set here also makes later Updates return
			// early.
			if (playerControl.currentState != PlayerController.playerState.catching && !isGotoOther) {
				GlobalDataManager.g_isPause = true;
				isGotoOther = true;
				MoveToLocatorCenter ();
			}		
		}
	}
	/// <summary>
	/// Clears the player's hold flag and detaches the fish so the tween moves it in world space.
	/// When the tween to locator_mod's Bone01 (speed 30) finishes, it chains to SendParaCurve.
	/// </summary>
	void MoveToLocatorCenter ()
	{
		playerControl.hadCatch = false;
		this.transform.parent = null;
		
		Hashtable parameters = GetHashTableByType (0, 30, locator_mod.transform.FindChild ("Bone01").gameObject, null);
		parameters.Add ("oncomplete", "SendParaCurve");
		iTween.MoveTo (this.gameObject, parameters);
	}

    void SendParaCurve()
    {
		// The arc's control point sits halfway in x and 1.5 above the fish. From (2, 0) to a nest
		// at x 6, it is (4, 1.5), and then the path ends at the nest.
		float tempX = (this.gameObject.transform.position.x + targetGameObject.transform.position.x) / 2;
		float tempY = this.gameObject.transform.position.y + 1.5f;
		Vector3 tempVector = new Vector3 (tempX, tempY, this.gameObject.transform.position.z);
        
		Vector3[] tempVectorArray = new Vector3[2] { tempVector, targetGameObject.transform.position };
		Hashtable parameters = GetHashTableByType (1, 50, null, tempVectorArray);
		parameters.Add ("oncomplete", "ParaCurveMoveComplete");
		iTween.MoveTo (this.gameObject, parameters);
    }

    void ParaCurveMoveComplete()
    {
		// The mode method is scheduled with zero delay rather than called. The dialog fish is
		// hidden and a scene-change effect is spawned.
		Invoke (GotoMethstr, 0);
		UICamera.mainCamera.transform.FindChild ("UIPanel/Dialog/Fish").gameObject.SetActive (false);
 
		GameObject inChangeSceneObject = Resources.Load ("Prefabs/Effects/E_InnerChangeScene") as GameObject;
		GameObject curPrefab = Instantiate(inChangeSceneObject) as GameObject;
		inChangeSceneObject = null;
    }

	/// <summary>
	/// Type 0 needs targetObject and moves to its position; type 1 needs pathArray. Any other
	/// combination adds neither key, leaving only ease, loop and speed.
	/// </summary>
	Hashtable GetHashTableByType (int type, float speed, GameObject targetObject, Vector3[] pathArray)
	{
		Hashtable parameters = new Hashtable();
		
		//目标运动方式，有匀速、缓入、缓出、先缓动再匀速、向某个点弹动等
		parameters.Add ("easeType", iTween.EaseType.linear);
		//运动的目标地点
		
		//运动参数
		if (type == 0 && targetObject != null) {
			parameters.Add ("position", targetObject.transform.position);
		} else if (type == 1 && pathArray != null) {
			parameters.Add ("path", pathArray);
		}

		//运动循环方式，有闭环循环，回弹移动，还有一次性的  这里设置none
		parameters.Add ("loopType", iTween.LoopType.none);
		//运动速度
		parameters.Add ("speed", speed);

		return parameters;
	}

	void GotoWhacAMole ()
	{
		// Each mode step 1 stops the hero's tween and schedules step 2 at once. Step 2 idles the
		// hero and moves it to y -250, then step 3 follows one second later.
		Destroy (pkHeroControl.GetComponent<iTween> ());

		//人物位置
		Invoke ("GotoWhacAMole2", 0);
		
		// This sets the flag that MoveToLocatorCenter cleared, so no other fish can be caught
		// during the transition.
		playerControl.hadCatch = true;		
	}
	
	void GotoWhacAMole2 ()
	{
		pkHeroControl.animation.Stop ();
		pkHeroControl.animation.Play ("stand");
		pkHeroControl.animation.wrapMode = WrapMode.Loop;
		pkHeroControl.transform.position = new Vector3 (-4, -250, -10);
		
		Invoke ("GotoWhacAMole3", 1);
	}

	void GotoWhacAMole3 ()
	{
		// Step 3 turns on ProhibitInterface, puts the mode prefab under UIPanel at unit scale and
		// destroys the fish, so no later step of this script can run.
		UICamera.mainCamera.transform.FindChild ("UIPanel/ProhibitInterface").gameObject.SetActive (true);

		GameObject curObject = Resources.Load ("Prefabs/UI/WhacAMole") as GameObject;
		GameObject whacAMole = Instantiate(curObject) as GameObject;
		curObject = null;
		whacAMole.transform.parent = UICamera.mainCamera.transform.FindChild ("UIPanel");
		whacAMole.transform.localScale = new Vector3 (1, 1, 1);	
		
		Destroy (this.gameObject);
	}

	void GotoMemoryEgg ()
	{
		Destroy (pkHeroControl.GetComponent<iTween> ());
		
		//人物位置
		Invoke ("GotoMemoryEgg2", 0);
		
		playerControl.hadCatch = true;		
	}
	
	void GotoMemoryEgg2 ()
	{
		pkHeroControl.animation.Stop ();
		pkHeroControl.animation.Play ("stand");
		pkHeroControl.animation.wrapMode = WrapMode.Loop;
		pkHeroControl.transform.position = new Vector3 (-4, -250, -10);
		
		Invoke ("GotoMemoryEgg3", 1);
	}

	void GotoMemoryEgg3 ()
	{
		UICamera.mainCamera.transform.FindChild ("UIPanel/ProhibitInterface").gameObject.SetActive (true);

		GameObject curObject = Resources.Load ("Prefabs/UI/MemoryEgg") as GameObject;
		GameObject MemoryEgg = Instantiate(curObject) as GameObject;
		curObject = null;
		MemoryEgg.transform.parent = UICamera.mainCamera.transform.FindChild ("UIPanel");
		MemoryEgg.transform.localScale = new Vector3 (1, 1, 1);	
		
		Destroy (this.gameObject);
	}
	
	void GotoLattice ()
	{
		Destroy (pkHeroControl.GetComponent<iTween> ());
		
		//特效
		GameObject curObject = Resources.Load ("Prefabs/Effects/transmit_start") as GameObject;
		GameObject curPrefab = Instantiate(curObject) as GameObject;
		curObject = null;
		curPrefab.transform.position = pkHeroControl.transform.position;
		
		//人物位置
		Invoke ("GotoLattice2", 0);
		
		playerControl.hadCatch = true;		
	}
	
	void GotoLattice2 ()
	{
		pkHeroControl.animation.Stop ();
		pkHeroControl.animation.Play ("stand");
		pkHeroControl.animation.wrapMode = WrapMode.Loop;
		pkHeroControl.transform.position = new Vector3 (-4, -250, -10);
		
		Invoke ("GotoLattice3", 1);
	}
	
	void GotoLattice3 ()
	{
		UICamera.mainCamera.transform.FindChild ("UIPanel/ProhibitInterface").gameObject.SetActive (true);

		GameObject curObject = Resources.Load ("Prefabs/UI/TheLattice") as GameObject;
		GameObject theLauttice = Instantiate(curObject) as GameObject;
		curObject = null;
		theLauttice.transform.parent = UICamera.mainCamera.transform.FindChild ("UIPanel");
		theLauttice.transform.localScale = new Vector3 (1, 1, 1);
		
		Destroy (this.gameObject);
	}
	
	void GotoPKMode ()
	{
		Destroy (pkHeroControl.GetComponent<iTween> ());
		Destroy (pkMonsterControl.GetComponent<iTween> ());
		
		//特效
		GameObject curObject = Resources.Load ("Prefabs/Effects/transmit_start") as GameObject;
		GameObject curPrefab = Instantiate(curObject) as GameObject;
		curPrefab.transform.position = pkHeroControl.transform.position;

		curPrefab = Instantiate(curObject) as GameObject;
		curPrefab.transform.position = pkMonsterControl.transform.position;

		curObject = null;

		//人物位置
		Invoke ("GotoPKMode2", 1);
		
		playerControl.hadCatch = true;		
	}
	
	void GotoPKMode2 ()
	{
		pkHeroControl.animation.Stop ();
		pkMonsterControl.animation.Stop ();
		
		pkHeroControl.animation.Play ("stand");
		pkHeroControl.animation.wrapMode = WrapMode.Loop;
		
		pkMonsterControl.animation.Play ("stand");
		pkMonsterControl.animation.wrapMode = WrapMode.Loop;
		
		pkHeroControl.transform.position = new Vector3 (-4, -250, -10);
		pkMonsterControl.transform.position = new Vector3 (3.8f, -250, -10);
		
		// The arrival effects use the same points that showHeroAndMonster later gives the hero and
		// monster.
		Object curObject = Utils.loadObject ("Prefabs/Effects", "transmit_reach");
		GameObject curPrefab = Instantiate(curObject) as GameObject;
		curPrefab.transform.position = new Vector3 (-9, -2.5f, -10);
		curPrefab = Instantiate(curObject) as GameObject;
		curPrefab.transform.position = new Vector3 (8.8f, -2.5f, -10);
		
		Invoke ("GotoPKMode3", 2);

		Invoke ("showHeroAndMonster", 0.5f);
	}

	void showHeroAndMonster ()
	{
		//英雄&妖怪走上来
		pkHeroControl.transform.position = new Vector3 (-9, -2.5f, -10);
		// Yaw 90 and 270 turn the hero and monster toward each other across the arena.
		pkHeroControl.transform.eulerAngles = new Vector3(0, 90, 0);
		
		pkMonsterControl.transform.position = new Vector3 (8.8f, -2.5f, -10);
		pkMonsterControl.transform.eulerAngles = new Vector3(0, 270, 0);
	}
	
	void GotoPKMode3 ()
	{
		Object curObject = Utils.loadObject ("Prefabs/UI", "PKMode");
		GameObject PKMode = Instantiate(curObject) as GameObject;
		PKMode.transform.parent = UICamera.mainCamera.transform.FindChild ("UIPanel");
		PKMode.transform.localScale = new Vector3 (0.9f, 0.9f, 1);
		// The enemy portrait comes from the monster's Id, e.g. Id 3 gives "ui_pkjm_gwtx3".
		PKMode.transform.FindChild ("PKMode/EnemySprite/Sprite").GetComponent<UISprite> ().spriteName = "ui_pkjm_gwtx" + pkMonsterControl.curMonster.Id;
		
		Destroy (this.gameObject);
	}
}
