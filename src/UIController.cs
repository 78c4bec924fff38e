/*
 * Drives the hero and enemy health and power bars by setting each UISprite's fillAmount. Assigning
 * HurtBlood_Hero or HurtBlood_Enemy changes the stored health at once and prepares a per-frame
 * step, so Update animates the health bar toward the new value over 10, 20 or 40 frames.
 * FixedUpdate fills the enemy power bar at a rate taken from enemyAttackFrequency and raises
 * canEnemyAttack when it is full. Hero health reaching zero sets the Failure state, and enemy
 * health at or below zero sets Victory; both also pause the game. Start must run first, because
 * Update reads the AllUIManager that InitData looks up.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
		public UILabel MonsterBloodLabel;
		public UILabel HeroBloodLabel;
		public UISprite heroPower;
		public bool startTimer = true;
		/// <summary>
		/// Divisor for hero power gains: a gain of 114 adds about 0.1 of the bar.
		/// </summary>
		public int totalHeroPowerValue = 1141;
		private int newHeroPowerValue = 0;

		/// <summary>
		/// Setting this applies the gain or reset to the hero power bar immediately through
		/// HeroPowerControl.
		/// </summary>
		public int NewHeroPowerValue {
				get {
						return newHeroPowerValue;
				}
				set {
						newHeroPowerValue = value;
						HeroPowerControl ();
				}
		}

		private float percent;
		public UISprite heroBlood;
		private int totalHeroBlood;
		private int currentHeroBlood;

		public int TotalHeroBlood {
				get {
						return totalHeroBlood;
				}
				set {
						totalHeroBlood = value;
				}
		}

		/// <summary>
		/// The bar shows current divided by total, so TotalHeroBlood has to be set before this.
		/// </summary>
		public int CurrentHeroBlood {
				get {
						return currentHeroBlood;
				}
				set {
						currentHeroBlood = value;
						heroBlood.fillAmount = (float)currentHeroBlood / (float)totalHeroBlood;
				}
		}
		public bool finashAttack = false;
		private int hurtBlood_Hero = 0;

		/// <summary>
		/// Negative values are damage and positive values are healing; the setter updates health
		/// and the animation step straight away.
		/// </summary>
		public int HurtBlood_Hero {
				get {
						return hurtBlood_Hero;
				}
				set {
						hurtBlood_Hero = value;
						NewHeroBloodPercent ();
				}
		}

		public UISprite enemyPower;
		private float addEnemyPowerPercent;
		public UISprite enemyBlood;
		private int totalEnemyBlood = 2000;

		public int TotalEnemyBlood {
				get {
						return totalEnemyBlood;
				}
				set {
						totalEnemyBlood = value;
				}
		}

		private int currentEnemyBlood;

		public int CurrentEnemyBlood {
				get {
						return currentEnemyBlood;
				}
				set {
						currentEnemyBlood = value;
						enemyBlood.fillAmount = (float)currentEnemyBlood / (float)totalEnemyBlood;
				}
		}

		private int hurtBlood_Enemy = 0;

		/// <summary>
		/// Positive values are damage here, because NewEnemyBloodPercent subtracts them.
		/// </summary>
		public int HurtBlood_Enemy {
				get {
						return hurtBlood_Enemy;
				}
				set {
						hurtBlood_Enemy = value;
						NewEnemyBloodPercent ();
				}
		}

		private float EnemyAttackFrequency = 2;
		public bool canEnemyAttack = false;
		public bool beAttack_Enemy = false;

		/// <summary>
		/// Number of seconds the enemy power bar takes to fill; changing it recomputes the per-step
		/// increment.
		/// </summary>
		public float enemyAttackFrequency {
				get {
						return EnemyAttackFrequency;
				}
				set {
						EnemyAttackFrequency = value;
						addEnemyPowerPercent = MinusPercentPerSecond ();
				}
		}

		private GameObject pauseInterface, pauseInter;
		public UIImageButton pauseButton;
		AllUIManager uiManager;


		void Start ()
		{
				InitData ();
		}

		void InitData ()
		{
				heroPower.fillAmount = 0;
				enemyPower.fillAmount = 0;
				heroBlood.fillAmount = (float)currentHeroBlood / (float)totalHeroBlood;
				enemyBlood.fillAmount = (float)currentEnemyBlood / (float)totalEnemyBlood;

				addEnemyPowerPercent = MinusPercentPerSecond ();
				pauseInterface = Resources.Load ("Prefabs/UI/PausePanel") as GameObject;
				uiManager = UICamera.mainCamera.GetComponentInChildren<AllUIManager> ();
		}  

		float addPercent_Hero, addPercentPer_Hero;
		GameObject warningEffect;
		float addPercent_Enemy, addPercentPer_Enemy;

		void Update ()
		{
				// Bars only animate while in the Gaming state and not paused.
				if (uiManager.CurrentGameState == AllUIManager.GameState.Gaming && !GlobalDataManager.g_isPause) {
						ResetHeroPowerBar ();
						// With the timer stopped, a non-empty enemy power bar drains by 0.03 each
						// frame; otherwise a hit on the enemy clears the bar in one frame.
						if (startTimer == false && enemyPower.fillAmount != 0) {
								ResetEnemyPowerBar ();
						} else if (beAttack_Enemy) {
								enemyPower.fillAmount = 0;
								beAttack_Enemy = false;
						}
						EnemyBloodControl ();
						HeroBloodControl ();		
				}
		}

		/// <summary>
		/// Enemy power fills on the fixed timestep, so its speed does not depend on frame rate;
		/// this check ignores the game state.
		/// </summary>
		void FixedUpdate ()
		{
				if (!GlobalDataManager.g_isPause) {		
						EnemyPowerControl ();
				}
		}

		#region 弝熏腔諉諳
		void NewHeroBloodPercent ()
		{
				// Example: -30 damage with 1000 total gives 0.03 of the bar to animate, and health
				// drops to current minus 30.
				addPercent_Hero = Mathf.Abs ((float)hurtBlood_Hero) / totalHeroBlood;
				if (currentHeroBlood + hurtBlood_Hero > totalHeroBlood) {                   
						currentHeroBlood = totalHeroBlood;
				} else {
						currentHeroBlood += hurtBlood_Hero;
				}
				
				// Any damage value, being negative, takes the first branch (10 frames); heals of
				// 21 to 49 take 20 frames, and heals of 50 or more take 40.
				if (hurtBlood_Hero <= 20) {
						addPercentPer_Hero = addPercent_Hero / 10;
				} else if (hurtBlood_Hero > 20 && hurtBlood_Hero < 50) {
						addPercentPer_Hero = addPercent_Hero / 20;
				} else {
						addPercentPer_Hero = addPercent_Hero / 40;
				}
				// Below 20% health but still alive, the warning effect and warning music switch on
				// once; they switch off when health recovers.
				if ((float)currentHeroBlood / (float)totalHeroBlood < 0.2f && currentHeroBlood > 0) {
						if (warningEffect == null) {
								warningEffect = GameObject.Find ("BackGround").transform.FindChild ("WarningEffect")
										.gameObject;
						}	
						if (!warningEffect.activeSelf) {
								warningEffect.SetActive (true);
								Camera.main.transform.GetComponent<AudioManager> ().MusicName = AudioManager.eMusicName.Warning;
						}
				} else if (warningEffect != null && warningEffect.activeSelf) {
						warningEffect.SetActive (false);
				}
		}

		void HeroBloodControl ()
		{
				if (hurtBlood_Hero == 0) {
						return;
				}
				// Damage branch: a hero with no health left ends the game with Failure before any
				// animation runs.
				if (hurtBlood_Hero < 0) {
						if (currentHeroBlood <= 0) {
								currentHeroBlood = 0;
								hurtBlood_Hero = 0;
								heroBlood.fillAmount = 0;
								uiManager.CurrentGameState = AllUIManager.GameState.Failure;
								GlobalDataManager.g_isPause = true;
								return;
						}
						if (addPercent_Hero > 0) {
								addPercent_Hero -= addPercentPer_Hero;
								heroBlood.fillAmount -= addPercentPer_Hero;
								// When the animation finishes, the bar snaps to the exact ratio so
								// any rounding drift is removed.
								if (addPercent_Hero <= 0 || heroBlood.fillAmount == 0) {
										addPercent_Hero = 0;
										hurtBlood_Hero = 0;
										heroBlood.fillAmount = (float)currentHeroBlood / (float)totalHeroBlood;
								}
						}
				} else {
						// Heal branch: the bar only grows while it is below full, and the heal
						// stops once the bar reaches 1.
						if (addPercent_Hero > 0) {
								addPercent_Hero -= addPercentPer_Hero;
								if (heroBlood.fillAmount < 1) {
										heroBlood.fillAmount += addPercentPer_Hero;
								}
								if (addPercent_Hero < 0 || heroBlood.fillAmount == 1) {
										addPercent_Hero = 0;
										hurtBlood_Hero = 0;
								}
						}
				}
		}

		void HeroPowerControl ()
		{
				if (newHeroPowerValue == 0) {
						return;
				}
				// Gains are added as a fraction of totalHeroPowerValue; any negative value empties
				// the bar.
				if (newHeroPowerValue > 0 && heroPower.fillAmount < 1) {            
						percent = (float)newHeroPowerValue / (float)totalHeroPowerValue;
						heroPower.fillAmount += percent;
						newHeroPowerValue = 0;
				} else if (newHeroPowerValue < 0 && heroPower.fillAmount > 0) {
						heroPower.fillAmount = 0;
						newHeroPowerValue = 0;
				}		
		}

		float MinusPercentPerSecond ()
		{
				// Example: fixedDeltaTime 0.02 gives 50 steps per second, and a frequency of 2
				// gives 0.5/50 = 0.01 per step, so the bar fills in 100 steps (2 seconds).
				int fixFrequency = (int)(1 / Time.fixedDeltaTime);
				double percentPerSecond = 1 / enemyAttackFrequency;
				return (float)(percentPerSecond / fixFrequency);
		}

		void EnemyPowerControl ()
		{
				if (startTimer) {
						enemyPower.fillAmount += addEnemyPowerPercent;
						if (enemyPower.fillAmount >= 1) {
								canEnemyAttack = true;
						}
				}
		}

		void ResetEnemyPowerBar ()
		{
				if (enemyPower.fillAmount > 0) {
						enemyPower.fillAmount -= 0.03f;
				}
		}

		void ResetHeroPowerBar ()
		{
				if (finashAttack) {
						// The loop empties the whole bar in 0.1 steps within one call, then clears
						// the flag.
						while (heroPower.fillAmount > 0) {				
								heroPower.fillAmount -= 0.1f;
								if (heroPower.fillAmount <= 0) {
										finashAttack = false;
										break;
								}
						}
				}
		}

		#endregion

		#region 愙楊諉諳
		void NewEnemyBloodPercent ()
		{
				// Example: 100 damage against 2000 total gives 0.05, which the last branch spreads
				// as 0.00125 per frame over 40 frames.
				addPercent_Enemy = (float)hurtBlood_Enemy / (float)totalEnemyBlood;
				currentEnemyBlood -= hurtBlood_Enemy;
				if (hurtBlood_Enemy <= 20) {			
						addPercentPer_Enemy = addPercent_Enemy / 10;
				} else if (hurtBlood_Enemy > 20 && hurtBlood_Enemy < 50) {
						addPercentPer_Enemy = addPercent_Enemy / 20;
				} else {
						addPercentPer_Enemy = addPercent_Enemy / 40;
				}
				if (currentEnemyBlood <= 0 && warningEffect != null) {
						warningEffect.SetActive (false);
				}
		}

		void EnemyBloodControl ()
		{
				// Reaching zero ends the game with Victory and pauses it before any animation step
				// runs.
				if (currentEnemyBlood <= 0) {
						currentEnemyBlood = 0;					
						enemyBlood.fillAmount = 0;
						uiManager.CurrentGameState = AllUIManager.GameState.Victory;
						GlobalDataManager.g_isPause = true;
						return;
				}
				if (addPercent_Enemy > 0) {				
						addPercent_Enemy -= addPercentPer_Enemy;
						enemyBlood.fillAmount -= addPercentPer_Enemy;
						if (addPercent_Enemy < 0) {
								addPercent_Enemy = 0;
								hurtBlood_Enemy = 0;
								enemyBlood.fillAmount = (float)currentEnemyBlood / (float)totalEnemyBlood;
						}
				}
		}
		#endregion
}
