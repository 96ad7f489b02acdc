/*
 * Handles the buttons on the level-complete screen. Each one restores time scale, which the result
 * screen sets to 0, before loading a scene, and Next advances CurrentLevel in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameCompleteScript : MonoBehaviour {
	int currentLevel;
	int currentMode;
	void OnStart(){

	}

	public void NextButtonClicked(){

		PlayClickSound ();
		
		Time.timeScale = 1;
		currentMode = PlayerPrefs.GetInt ("SelectedMode",1);
		currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
		currentLevel++;
		PlayerPrefs.SetInt ("CurrentLevel", currentLevel);
		// Levels 2 to 19 load by name; reaching 20 returns to the main menu, with CurrentLevel
		// already stored as 20.
		if (currentLevel < 20) {
			Application.LoadLevel ("Level" + currentLevel);
		} else {
			Application.LoadLevel ("MainMenu");
		}
		
		Debug.Log ("Going to call level " + currentLevel);
	}

	public void HomeButtonClicked(){
		PlayClickSound ();
		
		Time.timeScale = 1;
		Application.LoadLevel ("MainMenu");
	}

	public void RestartButtonClicked(){

		Time.timeScale = 1;
		PlayClickSound ();
		
		Application.LoadLevel (Application.loadedLevel);
	}

	private void PlayClickSound(){
		if (PlayerPrefs.GetInt ("Sound") == 0) {
			GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
			
		}else{
		}
	}
}
