/*
 * Runs the game-state switch and the panel animations of the UI. Setting CurrentGameState to
 * Victory or Failure opens the matching panel, even if that panel is inactive. The four tween
 * helpers slide panels in or out, or scale them in or out. They all build their iTween settings
 * through TweenHashtable, so every tween also runs while the game is paused and can call back when
 * it ends.
 */
using UnityEngine;
using System.Collections;

// The UI panel's manager: game state (opens the victory and revive panels), panel slides and widget scaling.
public class AllUIManager : MonoBehaviour {

	public enum GameState {
		Start,
		Gaming,
		Victory,
		Failure
	}

	private static AllUIManager instance;

	/// <summary>
	/// Starts in Gaming, so until something sets the property, neither panel is opened.
	/// </summary>
	private GameState currentGameState = GameState.Gaming;

	public GameState CurrentGameState {
		get {
			return currentGameState;
		}
		// Only Victory and Failure open a panel, and setting either one again sets the flag again.
		// GetComponentInChildren(true) also searches inactive children, which lets a hidden panel
		// be found.
		set {
			currentGameState = value;
			if (value == GameState.Victory) {
				GetComponentInChildren<VictoryInterfaceControl>(true).ISShow = true;
			} else if (value == GameState.Failure) {
				GetComponentInChildren<RebornInterfaceControl>(true).IsShow = true;
			}
		}
	}

	/// <summary>
	/// Looks the manager up once and caches it. This gives null when the scene has none, and after
	/// a destroyed instance Unity's null check makes it search again.
	/// </summary>
	public static AllUIManager getInstance() {
		if (instance == null) {
			instance = (AllUIManager)FindObjectOfType(typeof(AllUIManager));
		}
		return instance;
	}

	/// <summary>
	/// The current world position is the resting place. Example: a panel resting at (0,0,0) is
	/// moved to (0,2,0) and eases back down over 0.8 s.
	/// </summary>
	public void InterfaceSlideIn(GameObject panel, string onComplete = null, bool isLocalMethod = false, GameObject target = null) {
		Vector3 restPosition = panel.transform.position;
		panel.SetActive(true);
		panel.transform.position = restPosition + new Vector3(0f, 2.0f, 0f);
		iTween.MoveTo(panel, TweenHashtable(panel, "position", restPosition, onComplete, isLocalMethod, target, iTween.EaseType.easeOutBack, 0.8f));
	}

	/// <summary>
	/// Only moves the panel up by two units and leaves it active; any hiding is up to the
	/// onComplete callback.
	/// </summary>
	public void InterfaceSlideOut(GameObject panel, string onComplete = null, bool isLocalMethod = false, GameObject target = null) {
		Vector3 outPosition = panel.transform.position + new Vector3(0f, 2.0f, 0f);
		iTween.MoveTo(panel, TweenHashtable(panel, "position", outPosition, onComplete, isLocalMethod, target, iTween.EaseType.easeInBack, 0.8f));
	}

	/// <summary>
	/// Grows back to the scale the object has when called, so it must be at full size then, not
	/// still at zero.
	/// </summary>
	public void DynamicShow(GameObject go, bool isLocalMethod, string onComplete, GameObject target) {
		Vector3 scale = go.transform.localScale;
		go.SetActive(true);
		go.transform.localScale = Vector3.zero;
		iTween.ScaleTo(go, TweenHashtable(go, "scale", scale, onComplete, isLocalMethod, target, iTween.EaseType.easeOutBack, 0.5f));
	}

	/// <summary>
	/// Shrinks to zero but leaves the object active.
	/// </summary>
	public void DynamicDisplay(GameObject go, bool isLocalMethod, string onComplete, GameObject target) {
		iTween.ScaleTo(go, TweenHashtable(go, "scale", Vector3.zero, onComplete, isLocalMethod, target, iTween.EaseType.easeInBack, 0.5f));
	}

	/// <summary>
	/// ignoretimescale keeps tweens moving while Time.timeScale is zero. No callback keys are added
	/// for a null or empty onComplete. When there is a callback, it gets the animated object, and
	/// it is sent to this manager's object if isLocalMethod is set, otherwise to target.
	/// </summary>
	private Hashtable TweenHashtable(GameObject objParams, string key, Vector3 value, string onComplete, bool isLocalMethod, GameObject target, iTween.EaseType easeType, float time) {
		Hashtable hash = iTween.Hash(key, value, "easeType", easeType, "loopType", iTween.LoopType.none, "time", time, "ignoretimescale", true);
		if (!string.IsNullOrEmpty(onComplete)) {
			hash.Add("oncomplete", onComplete);
			hash.Add("oncompleteparams", objParams);
			if (isLocalMethod) {
				hash.Add("oncompletetarget", gameObject);
			} else {
				hash.Add("oncompletetarget", target);
			}
		}
		return hash;
	}
}
