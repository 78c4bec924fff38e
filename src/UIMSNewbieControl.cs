using UnityEngine;

// Mode-selection guide step: 1 after the battle tutorial's step-14 detour, so the next tutorial battle goes on at step 15.
public class UIMSNewbieControl : MonoBehaviour {

	public static int step = 0;

	void Start() {
		if (step == 1) {
			UICensorshipNewbieControl.isLast = true;
		}
	}
}
