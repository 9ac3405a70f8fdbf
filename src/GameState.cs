using UnityEngine;

public static class GameState {

	/// <summary>
	/// Loads the current level afresh.
	/// </summary>
	public static void RestartLevel() {
		Application.LoadLevel(Application.loadedLevelName);
	}
}
