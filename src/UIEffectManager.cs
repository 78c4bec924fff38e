/*
 * Shows combo praise graphics, the pre-game countdown and floating value labels, driven by static
 * fields that other code sets (ComboCount, isCountDown, WorthValue). At three or more combos, a
 * praise child picked by name from ComboEffectName shrinks from scale 4, gets an iTween punch, and
 * hides after two seconds. Setting isCountDown pauses the game and shows Three, Two, One and Go in
 * turn. Each number shrinks, then is punched, and the punch's oncomplete callback shows the next
 * number; after Go the game is unpaused and set to Gaming. A positive WorthValue spawns one label
 * above the nest.
 */
using UnityEngine;
using System.Collections;

public class UIEffectManager : MonoBehaviour
{
		public static int ComboCount = 0;
		public static bool isCountDown = false;
		private int currentCount = 5;
		public static bool countDownState = false;
		private int LastIndex = 0;
		/// <summary>
		/// Indices 0 to 4 are the combo praises and 5 to 8 are the countdown, matching
		/// NumNameMinIndex and NumNameMaxIndex.
		/// </summary>
		private string[] ComboEffectName = new string[] {"Good", "Nice", "Great", "Wonderful", "Prefect", "Three", "Two", "One", "Go"};
		private Transform trans;
		private bool isInitPos = false;
		private bool startTimer = false;
		private Vector3 max = new Vector3 (4, 4, 1);
		float speedx = 0.4f;
		float ShowTimeSpan = 2f;
		float showNOTimeSpan = 1f;
		private int NumNameMinIndex = 5;
		private int NumNameMaxIndex = 8;
		private Transform trNum;
		private int CurNumIndex = 5;
		private float NumReduceSpeed = 0.2f;
		private bool ShakeCountDown = false;
		private Vector3 NumMaxScale = new Vector3 (2, 2, 1);


		void Start ()
		{
				resetAllState ();
				audioManager = Camera.main.GetComponent<AudioManager> ();
		}

		void Update ()
		{
				// A new combo hides the previous praise, then picks index ComboCount - 3 (3 gives
				// 0, 6 gives 3); any count of 7 or more uses index 4.
				if (ComboCount >= 3) {
						startTimer = true;
						if (!isInitPos) {
								isInitPos = true;
								trans = transform.FindChild (ComboEffectName [LastIndex]);
								trans.gameObject.SetActive (false);
								if (ComboCount < 7) {
										LastIndex = ComboCount - 3;
								} else {
										LastIndex = 4;
								}
								trans = transform.FindChild (ComboEffectName [LastIndex]);
								trans.localScale = max;
								// A new praise gets its full 2 seconds.
								ShowTimeSpan = 2f;
								PlayMusic (ComboCount);
						}
						ShakeByComboCount ();
				}
				// The praise stays visible until ShowTimeSpan, counted down with frame time, drops
				// below zero.
				if (startTimer) {
						if (ShowTimeSpan < 0) {
								startTimer = false;
								ShowTimeSpan = 2f;
								trans.gameObject.SetActive (false);
						} else {
								ShowTimeSpan -= Time.deltaTime;
						}
				}	
		
		
				// The countdown starts with the "CountDownProhibit" child shown and any leftover
				// number hidden.
				if (isCountDown) {
						GlobalDataManager.g_isPause = true;
						transform.FindChild ("CountDownProhibit").gameObject.SetActive (true);
						CurNumIndex = NumNameMinIndex;
						isCountDown = false;
						ShakeCountDown = true;
						if (trNum != null) {
								trNum.gameObject.SetActive (false);
						}
						trNum = transform.FindChild (ComboEffectName [CurNumIndex]);
						trNum.gameObject.SetActive (true);
						trNum.localScale = NumMaxScale;
						//显示GO之前读秒
						audioManager.MusicName = AudioManager.eMusicName.CountDown;
				}

				if (ShakeCountDown) {
						shakeNumber ();
				}

				// Copying WorthValue and then zeroing the static means each non-zero assignment
				// produces exactly one label.
				if (WorthValue > 0) {
						mWorthValue = WorthValue;
						WorthValue = 0;
						ShowLabel ();
				}
		}

		void ShakeByComboCount ()
		{
				trans.gameObject.SetActive (true);
				Shake ();
		}

		/// <summary>
		/// Shrinking by 0.4 per frame from 4 takes about eight frames to pass 1. Clearing
		/// ComboCount then stops Update from calling this again until another combo arrives.
		/// </summary>
		void Shake ()
		{              
				if (trans.localScale.x > 1) {
						trans.localScale = new Vector3 (trans.localScale.x - speedx, trans.localScale.y - speedx, trans.localScale.z);
				} else {
						isInitPos = false; 
						ComboCount = 0;
						iTween.PunchScale (trans.gameObject, new Vector3 (0.2f, 0.2f, 1f), 0.8f);
				}
		}
		//数字倒计时
		void shakeNumber ()
		{
				// Each number shrinks from 2 by 0.2 per frame until it is at or below 0.5, about
				// eight frames.
				if (trNum.localScale.x > 0.5f) {
						trNum.localScale = new Vector3 (trNum.localScale.x - NumReduceSpeed, trNum.localScale.y - NumReduceSpeed, trNum.localScale.z);
				} else {
						CurNumIndex++;
						ShakeCountDown = false;
						Hashtable ht = GetShakeHashTable (0.4f, new Vector3 (0.2f, 0.2f, 1f));
						ht.Add ("oncomplete", "CompleteShakeNUM");
						ht.Add ("oncompletetarget", gameObject);
						// The punch ignores the time scale, so the countdown keeps animating while
						// gameplay is paused.
						ht.Add ("ignoretimescale", true);
						iTween.PunchScale (trNum.gameObject, ht);							
				}
		}

		void CompleteShakeNUM ()
		{
				trNum.gameObject.SetActive (false);
				// shakeNumber already advanced the index, so after Go (8) it is 9, which ends the
				// countdown.
				if (CurNumIndex > NumNameMaxIndex) {
						//玩家开始发射
						CensorshipController censorship = GameObject.Find ("CensorshipController")
								.GetComponent<CensorshipController> ();
						censorship.openNewSkill ();
						
						// When prop introductions are queued, the new-prop dialog opens alongside
						// starting play.
						if (GlobalDataManager.PropIntroduceDataList != null && GlobalDataManager.PropIntroduceDataList.Count > 0) {
								UICamera.mainCamera.transform.FindChild ("UIPanel/Dialog/NewPropDialog")
										.gameObject.SetActive (true);
								censorship.IntroduceProp ();
						}
						GlobalDataManager.g_isPause = false;
						Time.timeScale = 1;
						UICamera.mainCamera.transform.GetComponentInChildren<AllUIManager> ().CurrentGameState = AllUIManager.GameState.Gaming;
						CurNumIndex = NumNameMinIndex;
						transform.FindChild ("CountDownProhibit").gameObject.SetActive (false);
				} else {
						//开始下一个数字倒计时
						ShakeCountDown = true;
						// The next number restarts at full size and replays the countdown sound.
						trNum = transform.FindChild (ComboEffectName [CurNumIndex]);
						trNum.gameObject.SetActive (true);
						trNum.localScale = NumMaxScale;
						audioManager.MusicName = AudioManager.eMusicName.CountDown;		
				}
		}

		public static float WorthValue = 0;
		private float mWorthValue = 0;
		private Object VlaueLabelObj;
		private GameObject ValueLabelGameObject;
		private GameObject nestObj;

		void ShowLabel ()
		{
				if (VlaueLabelObj == null) {
						VlaueLabelObj = Utils.loadObject ("Prefabs/UI", "ValueLabel");
				}
				ValueLabelGameObject = (GameObject)Instantiate (VlaueLabelObj);
				ValueLabelGameObject.transform.parent = transform;
				ValueLabelGameObject.transform.localScale = new Vector3 (1, 1, 1);
				if (nestObj == null) {
						nestObj = GameObject.Find ("nest/nest");
				}
				// The nest's world position goes through the main camera into screen space, then
				// through the UI camera back to world space, so the label sits over the nest in
				// the UI layer, nudged up by 0.1.
				Vector3 ws = Camera.main.WorldToScreenPoint (nestObj.transform.position);//世界点转换为屏幕点
				Vector3 uipos = UICamera.mainCamera.ScreenToWorldPoint (ws);
				uipos.z = 0;
				uipos.y += 0.1f;
				ValueLabelGameObject.transform.position = uipos;
				ValueLabelGameObject.GetComponent<UILabel> ().text = mWorthValue.ToString ();
		}
		private AudioManager audioManager = new AudioManager ();

		void PlayMusic (int CCount)
		{
				// Only counts of 3 or more reach here; the default case covers every count above
				// 6.
				switch (CCount) {
				case 3:
						//3连击是Good
						audioManager.MusicName = AudioManager.eMusicName.Good;
						break;
				case 4:
						//4连击Nice
						audioManager.MusicName = AudioManager.eMusicName.Nice;
						break;
				case 5:
						//5连击Great
						audioManager.MusicName = AudioManager.eMusicName.Great;
						break;
				case 6:
						//6连击Wonderful
						audioManager.MusicName = AudioManager.eMusicName.Wonderful;
						break;
				default:
						//6连击以上就是Prefect了
						audioManager.MusicName = AudioManager.eMusicName.Prefect;
						break;     
				}
		}

		/// <summary>
		/// Builds iTween arguments for a linear, non-looping punch; callers add the completion
		/// callback.
		/// </summary>
		private Hashtable GetShakeHashTable (float time, Vector3 targetVector)
		{
				Hashtable hash = new Hashtable ();
				hash.Add ("easeType", iTween.EaseType.linear);
				hash.Add ("amount", targetVector);
				hash.Add ("loopType", iTween.LoopType.none);
				hash.Add ("time", time);
				return hash;
		}

		/// <summary>
		/// Clears the shared statics, so a pending combo, countdown or value does not carry over
		/// into a new scene.
		/// </summary>
		public static void resetAllState ()
		{
				ComboCount = 0;
				isCountDown = false;
				WorthValue = 0;
		}
}
