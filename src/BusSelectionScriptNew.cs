/*
 * Runs a four-slot vehicle picker. currentBus holds the slot (1 to 4); the arrow handlers swap
 * which of Bus5 to Bus8 is visible and then call BusStatus, which shows either the lock, buy
 * button and price or nothing. Ownership and cash live in PlayerPrefs under "BusNStatus" and
 * "UserCash", so purchases made here carry into later scenes, and slot 1 needs no status key to be
 * selectable. Owning the store's lifetime product marks slots 2 to 4 owned and hides the
 * unlock-all button. That ownership is checked in Start, again when Soomla reports it is ready,
 * and when that item is bought.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;
using Soomla.Store;

public class BusSelectionScriptNew : MonoBehaviour {
	public Text cashText;
	public GameObject BuyButton,Locked;
	/// <summary>
	/// Prices for slots 2, 3 and 4 in that order, read as busPrices[slot-2]; for example slot 3
	/// uses busPrices[1].
	/// </summary>
	public int[] busPrices;
	public Text BusPriceText;
	public GameObject BuyDialog;
	public GameObject NotEnoughCashDialog;
	public GameObject leftButton,rightButton,VideoButton;
	public GameObject Bus5,Bus6,Bus7,Bus8;
	/// <summary>
	/// Slot n is displayed by Bus(n+4), so slot 1 is Bus5 and slot 4 is Bus8.
	/// </summary>
	private int currentBus;
	public GameObject unlockAll;
	public GameObject inAppSheet;

	void Awake(){
		// These handlers are added on every Awake and removed in OnDestroy.
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnItemPurchased += onItemPurchased;

		// Music plays when the stored flag is 0, which is also what GetInt returns for a key that
		// was never set.
		if ( PlayerPrefs.GetInt ("Music") == 0) {
			GameObject.Find ("MUSIC").GetComponent<AudioSource> ().Play ();
		}
		
	}

	void OnDestroy(){
		StoreEvents.OnSoomlaStoreInitialized -= onSoomlaStoreInitialized;
		StoreEvents.OnItemPurchased -= onItemPurchased;
	}
	
	public  void  onItemPurchased(PurchasableVirtualItem  pvi, string payload) {
	
		// Only the lifetime product unlocks anything; any other purchased item id is ignored here.
		if (pvi.ItemId.Equals(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID)) {
			Debug.Log(" On Item Purchased : ");
			UnlockAllEverything();
		}
	}

	void Start () {

		currentBus = 1;
		if (!GameConstants.soomlaInit) { // my own variable to prevent double initialize
			GameConstants.soomlaInit = true;
			SoomlaStore.Initialize(new SoomlaIAPScript());
		}

		// Handles a store that is already initialized when this scene starts; otherwise
		// onSoomlaStoreInitialized repeats the same check once it is ready.
		if( StoreInventory.GetItemBalance(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID) > 0  && SoomlaStore.Initialized ) {
			
			UnlockAllEverything ();
			
		}
		
		// Restores normal time, which the gameplay and result screens set to 0, so this menu runs
		// at full speed.
		Time.timeScale = 1;
		HideAllBuses ();
		Bus5.SetActive (true);
		cashText.text =" "+ PlayerPrefs.GetInt("UserCash");

	}

	public void unlockAllButtonClicked(){
		// Only starts the purchase; the unlock itself happens in onItemPurchased when the store
		// reports the product bought.
		StoreInventory.BuyItem (SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID);
		Debug.Log ("Inapp Test button clicked : ");
	
	}
	
	public void onSoomlaStoreInitialized() {
		
		if (StoreInventory.GetItemBalance (SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID) > 0) {
			Debug.Log("Store Initiazlied : ");
			UnlockAllEverything ();
		}
	}

	public void UnlockAllEverything(){
		
		PlayerPrefs.SetInt ("Bus2Status", 1);
		PlayerPrefs.SetInt ("Bus3Status", 1);
		PlayerPrefs.SetInt ("Bus4Status", 1);
		// Refreshes the lock and price for the slot on screen, since that slot may have just
		// become owned.
		BusStatus (currentBus);
		
		if (unlockAll) {
			unlockAll.SetActive (false);
		} else if (unlockAll != null) {
			GameObject.Find ("unlockall").SetActive (false);
		}
	}
	
	/// <summary>
	/// Arrows are hidden at the ends, slot 1 left and slot 4 right, so the wrap-around branches in
	/// the click handlers do not normally run; both stay hidden while the buy dialog is open.
	/// </summary>
	void Update () {
		if (currentBus == 1 || BuyDialog.activeSelf) {
			leftButton.SetActive (false);
		} else {
			leftButton.SetActive (true);
		}
		
		if (currentBus == 4 || BuyDialog.activeSelf) {
			
			rightButton.SetActive (false);
		} else {
			rightButton.SetActive (true);
		}

		// Tracks ad readiness every frame, so the video button appears as soon as an ad has
		// loaded.
		if (Advertisement.IsReady())
		{
			VideoButton.SetActive (true);
			}
		else{
			VideoButton.SetActive (false);
			
			}

	}
	
	public void BackButtonClicked(){
		PlayClickSound ();
		FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
		Application.LoadLevel("LevelSelection");
	}
	
	/// <summary>
	/// Shows the vehicle one slot to the left before decrementing; for example, from slot 3 it
	/// shows Bus6 and currentBus becomes 2.
	/// </summary>
	public void LeftButtonClicked(){
		PlayClickSound ();
		if (currentBus == 1) {
		}
		if (currentBus == 2) {
			HideAllBuses();
			Bus5.SetActive(true);
		} else if (currentBus == 3) {
			HideAllBuses();
			Bus6.SetActive(true);
		} else if (currentBus == 4) {
			HideAllBuses();
			Bus7.SetActive(true);
		}
		if (currentBus == 1) {
			currentBus = 4;
		}
		else
		{
			currentBus--;
		}
		BusStatus (currentBus);
	}
	
	private	void HideAllBuses(){
		Bus5.SetActive (false);
		Bus6.SetActive (false);
		Bus7.SetActive (false);
		Bus8.SetActive (false);
		
	}

	public void restoreButtonClicked(){
		if (inAppSheet) {
			inAppSheet.SetActive (true);
		} else if (inAppSheet != null) {
			GameObject.Find ("inAppSheet").SetActive (true);
		}
		// If restore has already been done, the sheet that was just opened is closed straight
		// away; otherwise it stays open.
		SoomlaStore.RestoreTransactions ();
		if (SoomlaStore.TransactionsAlreadyRestored ()) {
			
			if (inAppSheet) {
				inAppSheet.SetActive (false);
			} else if (inAppSheet != null) {
				GameObject.Find ("inAppSheet").SetActive (false);
			}
		}
	}
	
	/// <summary>
	/// Mirror of LeftButtonClicked; for example, from slot 2 it shows Bus7 and currentBus becomes
	/// 3.
	/// </summary>
	public void RightButtonClicked(){
		PlayClickSound ();
		
		if (currentBus == 1) {
			HideAllBuses();
			Bus6.SetActive(true);
		} else if (currentBus == 2) {
			HideAllBuses();
			Bus7.SetActive(true);
		} else if (currentBus == 3) {
			HideAllBuses();
			Bus8.SetActive(true);
		} else if (currentBus == 6) {
			
		}
		if (currentBus == 4) {
			currentBus = 1;
		}
		else
		{
			currentBus++;
		}
		BusStatus (currentBus);
	}
	
	/// <summary>
	/// Status 0, also the default for a missing key, shows the lock, buy button and price: slot 2
	/// with busPrices[0] = 300 shows "300Xps". Status 1 or slot 1 clears them, and any other value
	/// leaves the UI unchanged.
	/// </summary>
	private void BusStatus(int busNumber){
		
		if (busNumber != 1) {
			int status = PlayerPrefs.GetInt ("Bus" + busNumber + "Status");
			if (status == 0) {
				Locked.SetActive (true);
				BuyButton.SetActive (true);
				BusPriceText.text = busPrices [busNumber-2]+"Xps";
			} else if (status == 1) {
				
				HideLockAndResetPriceAfterInApp();
				
			}
		} else if (busNumber == 1) {
			HideLockAndResetPriceAfterInApp();
		}
	}
	
	public void BuyButtonClicked(){
		PlayClickSound ();
		
		int currentCash = PlayerPrefs.GetInt ("UserCash");
		// Expects slot 2 or higher, since slot 1 has no price entry. Either dialog is opened with
		// the lock, buy and arrow buttons hidden until a dialog button brings them back.
		if (currentCash >= busPrices [currentBus - 2]) {
			BuyDialog.SetActive (true);
			HideLockedButtons ();
		} else {
			NotEnoughCashDialog.SetActive (true);
			HideLockedButtons ();
		}
	}
	
	private void HideLockedButtons(){
		BuyButton.SetActive (false);
		Locked.SetActive (false);
		leftButton.SetActive (false);
		rightButton.SetActive (false);
	}
	
	private void ShowLockedButtons(){
		BuyButton.SetActive (true);
		Locked.SetActive (true);
		leftButton.SetActive (true);
		rightButton.SetActive (true);
	}
	
	public  void OkButtonNotEnoughCash(){
		PlayClickSound ();
		NotEnoughCashDialog.SetActive (false);
		ShowLockedButtons ();
		// Re-applies the slot's real status, since ShowLockedButtons forced the lock and buy
		// button on.
		BusStatus (currentBus);
	}
	
	public void NoButtonClickedBuyDialog(){
		PlayClickSound ();
		BuyDialog.SetActive (false);
		// Arrows come back on here; Update hides them again on the next frame if the slot is at an
		// end.
		ShowLockedButtons ();
	}
	
	public void YesButtonClickedBuyDialog(){
		PlayClickSound ();

		BuyDialog.SetActive (false);
		
		/************************Enable Button************/
		
		leftButton.SetActive (true);
		rightButton.SetActive (true);
		
		// The unlock is stored before the coins are taken; the price check happened when the
		// dialog opened, and the slot cannot change while it is open.
		PlayerPrefs.SetInt("Bus"+currentBus+"Status",1);
		int newCash = PlayerPrefs.GetInt ("UserCash");
		// For example, 1200 cash and a price of 500 leaves 700, which is stored and shown.
		newCash = (newCash - busPrices[currentBus-2]);
		PlayerPrefs.SetInt ("UserCash", newCash);
		cashText.text =  newCash + "";
		BusPriceText.text = string.Empty;
	}
	
	public void SelectButtonClicked(){
		PlayClickSound ();
		
		// Owned slots, or slot 1, store SelectedBus and load the scene named "Level" plus
		// CurrentLevel; a locked slot goes to the purchase flow instead.
		int status = PlayerPrefs.GetInt ("Bus" + currentBus + "Status");
		
		if (status == 1 || currentBus == 1) {
			PlayerPrefs.SetInt ("SelectedBus", currentBus);
			int currentLevel = PlayerPrefs.GetInt("CurrentLevel");
			GameObject.Find ("Loading").GetComponent<Image> ().enabled = true;
			Application.LoadLevel ("Level"+currentLevel);
		} else {
			BuyButtonClicked();
		}
	}
	
	public void EngineUpgradeButtonClicked(){
		
		int cash = PlayerPrefs.GetInt ("UserCash");
		
		print (cash);
		// Costs a fixed 500 and stores the flag per slot under a key that starts with "Car".
		if (cash >= 500) {
			cash = cash - 500;
			cashText.text = cash.ToString ();
			PlayerPrefs.SetInt ("UserCash", cash);
			PlayerPrefs.SetInt ("Car" + currentBus + "EngineStatus", 1);
			StartCoroutine (DisableParticle ());
			
		} else {
			NotEnoughCashDialog.SetActive (true);
		}
		
	}

	IEnumerator DisableParticle(){
		yield return new WaitForSeconds (3f);
		
	}
	
	public void watchvideobutton()
	{
		
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		
		// Only the "rewardedVideo" placement pays out, through HandleShowResult.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options=new ShowOptions{resultCallback= HandleShowResult};
			Advertisement.Show("rewardedVideo",options);
			
			}
		}
	
	private void HandleShowResult(ShowResult result)
	{
		switch (result) {
		// Only a fully watched video adds 500 cash; skipped or failed views leave the balance
		// unchanged.
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			int cash=PlayerPrefs.GetInt("UserCash");
			cash=cash+500;
			PlayerPrefs.SetInt("UserCash",cash);
			cashText.text=cash+"";
		
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
			}
		}
	
	
	private void PlayClickSound(){
		// Sound flag 0 means on, which matches the default for an unset key.
		if (PlayerPrefs.GetInt ("Sound") == 0) {
			GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		}else{
		}
	}

	/// <summary>
	/// Clears the lock, buy button and price text, checking each reference before use.
	/// </summary>
	private void HideLockAndResetPriceAfterInApp(){
		if (Locked) {
			Locked.SetActive(false);
		}else if(Locked != null)
		{
			GameObject.Find("locked").SetActive(false);
		}
		
		if (BuyButton) {
			BuyButton.SetActive(false);
		}else if(BuyButton != null)
		{
			GameObject.Find("Buy").SetActive(false);
		}
		
		if (BusPriceText) {
			BusPriceText.text = string.Empty;
		}else if(BusPriceText != null)
		{
			GameObject.Find("BusPrice").GetComponent<Text>().text =  string.Empty;
		}
	}
}
