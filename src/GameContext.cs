/*
 * Finds the UI mount and turns game events into actions.
 */
using UnityEngine;

// Where UIManager views are mounted, and the game-wide events.
public class GameContext {
	public enum GameEvent {
		Quit
	}

	private static GameContext instance;

	public static GameContext getInstance() {
		if (instance == null) {
			instance = new GameContext();
		}
		return instance;
	}

	/// <summary>
	/// Looks for a child named UIPanel under the latest enabled UI camera.
	/// </summary>
	public GameObject getMount() {
		return UICamera.mainCamera.transform.FindChild("UIPanel").gameObject;
	}

	/// <summary>
	/// Quit is the only event handled.
	/// </summary>
	public void sendEvent(GameEvent e) {
		switch (e) {
		case GameEvent.Quit:
			Application.Quit();
			break;
		}
	}
}
