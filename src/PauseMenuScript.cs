using UnityEngine;

/// <summary>
/// Sits on an object of the level that stays active, so that its Resume button starts the level as
/// well as resuming it after a pause.
/// </summary>
public class PauseMenuScript : MonoBehaviour {
	public static bool isGamePaused;

	public void ResumeButtonClicked(){
		GameplayScript gameplay = FindObjectOfType<GameplayScript> ();
		gameplay.pausedialouge.SetActive (false);
		gameplay.ShowGameButtons ();
		GameplayScript.isGameStarted = true;
		Time.timeScale = 1;
	}
}
