/*
 * Result-screen buttons for a failed level. Both restore time scale first; Restart reloads the
 * current scene, and Home shows a Unity ad if one is ready and then loads the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class GameFailScript : MonoBehaviour {

	public void RestartButtonClicked(){
		Time.timeScale = 1;
		PlayClickSound ();
		
		Application.LoadLevel (Application.loadedLevel);

	}


	public void HomeButtonClicked(){
		PlayClickSound ();
		
		Time.timeScale = 1;

		if(Advertisement.IsReady())
		{
			Advertisement.Show();
		}


		Application.LoadLevel ("MainMenu");
	}

	private void PlayClickSound(){
		if (PlayerPrefs.GetInt ("Sound") == 0) {
			GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
			
		}else{
		}
	}
}
