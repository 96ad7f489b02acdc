/*
 * Sets up and ends a level. Awake picks the environment prefab by CurrentLevel and turns on one
 * child of "Bicycles". Start then freezes time and hides the controls until other code starts
 * play. CollisionDetection calls ShowGameComplete or ShowGameOver, which freeze time again, show
 * the dialog and swap the music; ShowGameComplete also pays a reward and can unlock the next
 * level. The static isGameStarted and isGameComplete flags are shared with other scripts and reset
 * on each load.
 */
using UnityEngine;
using EVP;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameplayScript : MonoBehaviour {
	
	public GameObject[] GameButtons;
	public GameObject allcontrols;
	
	public static bool isGameStarted;
	public static bool isGameComplete;
	
	/********Timer Variables************/
	public Text TimeText;
	public float LevelTime;
	float currentTime;
	/*********Game Complete variable*******/
	public GameObject GameCompleteDialog;
	public GameObject GameFailDialog;
	public Text RewardText;
	public GameObject pausedialouge;
	public GameObject nitrobutton,resetbutton;
	public AudioSource nitrobuttonsound;
	public GameObject Controls;
	int selectedmode;
	public static int mycash;
	int currentlevel;
	
	void Awake(){
		
		isGameComplete = false;
		currentlevel = PlayerPrefs.GetInt ("CurrentLevel",1 );
		print ("Current Level Played ::: "+currentlevel);
		
		// Levels 1 to 10 use one environment and 11 upward the other, both loaded from Resources
		// by name.
		if(currentlevel<=10){
			Instantiate (Resources.Load ("MTB ENV"));
		}else{
			Instantiate(Resources.Load("MTB Desert"));
		}
		int currentBus = PlayerPrefs.GetInt("SelectedBus");
		currentBus = 1;
		
		Debug.Log(" Vehicle Selected "+(currentBus - 1));
		
		// The child index is the slot minus one, so slot 1 enables the first child.
		GameObject.Find("Bicycles").transform.GetChild(currentBus - 1).gameObject.SetActive(true);

		
	}
	public void HideControls(){
		Controls.SetActive (false);
	}
	public void ShowControls(){
		Controls.SetActive (true);
	}
	
	void Start (){
		ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.Pause);
		isGameStarted = false;
		isGameComplete = false;
		
		if ( PlayerPrefs.GetInt ("Music") == 0) {
			GameObject.Find ("GPSound").GetComponent<AudioSource> ().Play ();
		}
		
		selectedmode= PlayerPrefs.GetInt("SelectedMode",1);
		
		HideGameButtons();
		currentTime = LevelTime;
		// Time stays frozen from the first frame until other code sets timeScale back above 0.
		Time.timeScale = 0;
	}
	
	public void HideGameButtons(){
		allcontrols.SetActive (false);
	}
	
	public void ShowGameButtons(){
		allcontrols.SetActive (true);
	}
	
	void Update (){
		if (isGameStarted && currentTime > 0 && !PauseMenuScript.isGamePaused) {
		} else if (isGameStarted && !isGameComplete && currentTime <= 0 && !PauseMenuScript.isGamePaused) {
		}
	}
	
	public void ShowGameOver(){
		isGameComplete = true;
		HideGameButtons();
		GameFailDialog.SetActive(true);
		Time.timeScale = 0;
		
		if ( PlayerPrefs.GetInt ("Music") == 0) {
			GameObject.Find ("GPSound").GetComponent<AudioSource>().Stop();
		}
		if (PlayerPrefs.GetInt ("Music") == 0) {
			GameObject.Find ("LevelFailsound").GetComponent<AudioSource>().Play();
		}
		
	}
	

	public void ShowGameComplete()
	{   
		int totalLevels= PlayerPrefs.GetInt("totalLevels",1);
		int currentLevel=PlayerPrefs.GetInt("CurrentLevel",1);
		Debug.Log ("Curren Level "+currentLevel);
		int userCash=PlayerPrefs.GetInt ("UserCash");
		
		mycash = PlayerPrefs.GetInt("mycash");
		
		// The reward scales with the level: level 4 adds 4000 to UserCash and shows 4000.
		userCash+=(currentLevel*1000);
		RewardText.text=(currentLevel*1000).ToString();
		
		PlayerPrefs.SetInt ("UserCash", userCash);
		
		// Only clearing the highest unlocked level raises totalLevels. With totalLevels at 5,
		// clearing level 5 makes it 6, while replaying level 3 leaves it at 5.
		if (currentLevel == totalLevels) {
			totalLevels++;
			PlayerPrefs.SetInt("totalLevels",totalLevels);
			Debug.Log("Total Level unlocked Inside "+PlayerPrefs.GetInt("totalLevels"));
		}
		
		GameCompleteDialog.SetActive (true);
		Time.timeScale = 0;
		
		if ( PlayerPrefs.GetInt ("Music") == 0) {
			GameObject.Find ("GPSound").GetComponent<AudioSource>().Stop();
		}
		if (PlayerPrefs.GetInt ("Music") == 0) {
			GameObject.Find ("LevelCompleteSound").GetComponent<AudioSource>().Play();
		}
	}
	
	/// <summary>
	/// Formats seconds as minutes and zero-padded seconds; for example, 125.7 truncates to 125 and
	/// becomes "2 : 05".
	/// </summary>
	string ToMinuteSeconds(float time){
		int minute = (int)time / 60;
		int second = (int)time % 60;
		if (second < 10)
			return minute + " : 0" + second;
		else
			return minute + " : " + second;
	}
	
	public void pausebuttonclicked(){
		PlayClickSound ();
		HideGameButtons();
		// Time is frozen before any ad shows, and the pause dialog opens whether or not an ad was
		// ready.
		Time.timeScale=0;
		if(Advertisement.IsReady())
		{
			Advertisement.Show ();
		}
		pausedialouge.SetActive (true);
		
	}
	
	private void ShowChartboostAd() {
		
		ChartboostSDK.Chartboost.showInterstitial( ChartboostSDK.CBLocation.Pause ); 
		Debug.Log("Initialized in pause = "+ChartboostSDK.Chartboost.isInitialized());
		Debug.Log("Has interstitial pause = "+ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Pause)); 
		
	}
	
	public void NitroButtonClickedDown(){
		nitrobuttonsound.Play ();
	}
	public void NitroButtonClickedUp(){
		nitrobuttonsound.Stop ();
	}
	
	private void PlayClickSound(){
		if (PlayerPrefs.GetInt ("Sound") == 0) {
			
			GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
			
		}else{
		}
	}
}
