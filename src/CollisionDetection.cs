/*
 * Watches the player vehicle's trigger and collision contacts and turns them into a single win or
 * loss. The shared GameplayScript.isGameComplete flag, reset in Start, lets only the first finish
 * or crash through. Both outcomes detach the follow camera, hide the controls and then run a timed
 * sequence: a wait image at 1.5 seconds, an interstitial at 3 seconds and the result dialog at 5
 * seconds.
 */
using UnityEngine;
using EVP;
using UnityEngine.UI;

public class CollisionDetection : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		GameplayScript.isGameComplete = false;

	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider collider){
	
		if (collider.tag == "FinishPoint" && !GameplayScript.isGameComplete) {
			GameplayScript.isGameComplete = true;
			GameComplete();
		}
		

		// Checkpoints are switched off on contact, so a deactivated one cannot trigger again.
		if (collider.tag == "checkpoint") {
			collider.gameObject.SetActive (false);
		}

		if (collider.tag == "CrashPlane" && !GameplayScript.isGameComplete) {
			
			Debug.Log (collider.gameObject.name);
			GameplayScript.isGameComplete = true;
			GameFail ();
		}
	}

	/// <summary>
	/// Crash planes are caught both as triggers and as solid colliders, so either setup ends the
	/// level.
	/// </summary>
	void OnCollisionEnter(Collision collision){

		if (collision.gameObject.tag == "CrashPlane" && !GameplayScript.isGameComplete) {

			Debug.Log (collision.gameObject.tag);
			GameplayScript.isGameComplete = true;
			GameFail ();
		}
			
	}

	void GameComplete(){
		Camera.main.GetComponent<VehicleCameraController>().target=null;
		GameObject.Find ("LevelComplete").GetComponent<Image> ().enabled = true;

		GameObject.Find ("Controls").SetActive (false);
		// Invoke runs on scaled time, so these delays only pass while timeScale is above 0;
		// GameplayScript sets it to 0 once the dialog appears.
		Invoke ("PleaseWait", 1.5f);
		Invoke ("AdsCalling" ,3f);
		Invoke ("ShowCompleteDialog" ,5f);

	}

	void ShowCompleteDialog(){
		WaitImageStatus (false);
		FindObjectOfType<GameplayScript>().ShowGameComplete();

	}

	public void GameFail(){
		Camera.main.GetComponent<VehicleCameraController>().target=null;
		Camera.main.GetComponent<VehicleCameraController>().targetFixedPosition=null;
		Camera.main.GetComponent<VehicleCameraController>().targetfrontPOS=null;
		GameObject.Find ("Controls").SetActive (false);
		Invoke ("PleaseWait", 1.5f);
		Invoke ("AdsCalling" ,3f);
		Invoke ("ShowGameFailDialog" ,5f);
	}

	/// <summary>
	///  GameFail dialog
	///  </summary>


	void ShowGameFailDialog(){
		WaitImageStatus (false);
		FindObjectOfType<GameplayScript>().ShowGameOver();
		GameObject.Find ("LevelFailed").GetComponent<Image> ().enabled = false;
	}

	void AdsCalling(){
		FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();

		}
	void WaitImageStatus(bool status){
		
		GameObject.Find ("PleaseWait").transform.GetComponent<Image> ().enabled = status;
		GameObject.Find ("PleaseWait").transform.GetChild (0).gameObject.SetActive (status);
		}
	/// <summary>
	/// Hides whichever result banner is showing before the wait image takes its place.
	/// </summary>
	void PleaseWait(){
		
		if (GameObject.Find ("LevelFailed").GetComponent<Image> ().enabled == true) {
			GameObject.Find ("LevelFailed").GetComponent<Image> ().enabled = false;
		}
		if (GameObject.Find ("LevelComplete").GetComponent<Image> ().enabled == true) {
			GameObject.Find ("LevelComplete").GetComponent<Image> ().enabled = false;
		}
		
		WaitImageStatus (true);
		
	}
}
