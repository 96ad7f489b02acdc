// One test for each thing the game does, then the rules that they rest on: the real scripts in the
// scenes that the example builds, driven as its commands do. The scripts keep state in statics, so
// the tests run one at a time, each from cleared PlayerPrefs.
using System;
using System.IO;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every test and stops one
	/// test's coins or skipped-ad result from reaching the next.
	/// </summary>
	public GameTests () {
		PlayerPrefs.DeleteAll ();
		Advertisement.result = ShowResult.Finished;
	}

	/// <summary>
	/// GameObject.Find skips inactive objects, so Assert.Null on it below means hidden as well as
	/// absent.
	/// </summary>
	static GameObject Find (string name) {
		return GameObject.Find (name);
	}

	/// <summary>
	/// Throws if the object is hidden or has no Text.
	/// </summary>
	static string TextOf (string name) {
		return Find (name).GetComponent<Text> ().text;
	}

	static bool Playing (string name) {
		return Find (name).GetComponent<AudioSource> ().isPlaying;
	}

	static string Scene () {
		return Application.levels [Application.loadedLevel];
	}

	/// <summary>
	/// Swaps standard output for a writer during the action and restores it in finally, even if the
	/// action throws. The stubs' ads show themselves only by printing, so this is how the tests see
	/// them.
	/// </summary>
	static string Printed (Action action) {
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter ();
		Console.SetOut (printed);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return printed.ToString ();
	}

	// The garage, then the level that the level selection screen stored, started.
	static void Play (int level) {
		Example.Start (level);
		Example.Click ("SelectButtonClicked");
		// The level loads frozen, as the frozen-level test checks, so this click is what starts
		// play.
		Example.Click ("ResumeButtonClicked");
	}

	static void Finish () {
		Example.Enter ("FinishPoint");
		// The finishing test sees the wait screen by 1.5 seconds, the ad by 3 and the dialog by 5,
		// so five seconds reach the dialog.
		Application.Run (5);
	}

	[Fact]
	public void OpeningTheGarageShowsTheCoinsAndTheFirstOwnedBus () {
		PlayerPrefs.SetInt ("UserCash", 700);
		Example.Start (1);
		Assert.Equal (" 700", TextOf ("Cash"));
		Assert.NotNull (Find ("Bus5"));
		Assert.Null (Find ("Bus6"));
		Assert.Null (Find ("locked"));
		Assert.Null (Find ("Left"));
		Assert.NotNull (Find ("Right"));
		Assert.NotNull (Find ("Video"));
		Assert.True (Playing ("MUSIC"));
		Assert.True (SoomlaStore.Initialized);
	}

	[Fact]
	public void BrowsingShowsEachBusWithItsLockAndPrice () {
		// Setting Bus3Status owns Bus7, the third bus. Browsing right then shows the locked Bus6
		// at 1000, then Bus7 with no lock, no Buy button and an empty price, then Bus8 at 3000.
		PlayerPrefs.SetInt ("Bus3Status", 1);
		Example.Start (1);
		Example.Click ("RightButtonClicked");
		Assert.NotNull (Find ("Bus6"));
		Assert.Null (Find ("Bus5"));
		Assert.NotNull (Find ("locked"));
		Assert.NotNull (Find ("Buy"));
		Assert.Equal ("1000Xps", TextOf ("BusPrice"));
		Example.Click ("RightButtonClicked");
		Assert.NotNull (Find ("Bus7"));
		Assert.Null (Find ("locked"));
		Assert.Null (Find ("Buy"));
		Assert.Equal ("", TextOf ("BusPrice"));
		Example.Click ("RightButtonClicked");
		// The arrows are checked only after frames have run; the three left clicks from Bus8 lead
		// back to Bus5.
		Application.Run (0.1f);
		Assert.NotNull (Find ("Bus8"));
		Assert.Equal ("3000Xps", TextOf ("BusPrice"));
		Assert.Null (Find ("Right"));
		Example.Click ("LeftButtonClicked");
		Example.Click ("LeftButtonClicked");
		Example.Click ("LeftButtonClicked");
		Application.Run (0.1f);
		Assert.NotNull (Find ("Bus5"));
		Assert.Null (Find ("Left"));
		Assert.NotNull (Find ("Right"));
	}

	[Fact]
	public void BuyingWithCoinsOwnsTheBusOrSaysTheCoinsAreShort () {
		// With 2500 coins, buying Bus6 at 1000 leaves 1500. Bus7 at 2000 then costs more than is
		// left, so the short-of-coins dialog opens and nothing changes.
		PlayerPrefs.SetInt ("UserCash", 2500);
		Example.Start (1);
		Example.Click ("RightButtonClicked");
		Example.Click ("BuyButtonClicked");
		Assert.NotNull (Find ("BuyDialog"));
		Assert.Null (Find ("Buy"));
		Application.Run (0.1f);
		Assert.Null (Find ("Left"));
		Assert.Null (Find ("Right"));
		Example.Click ("NoButtonClickedBuyDialog");
		Assert.Null (Find ("BuyDialog"));
		Assert.NotNull (Find ("Buy"));
		Example.Click ("BuyButtonClicked");
		Example.Click ("YesButtonClickedBuyDialog");
		Assert.Equal (1, PlayerPrefs.GetInt ("Bus2Status"));
		Assert.Equal (1500, PlayerPrefs.GetInt ("UserCash"));
		Assert.Equal ("1500", TextOf ("Cash"));
		Example.Click ("RightButtonClicked");
		Example.Click ("BuyButtonClicked");
		Assert.NotNull (Find ("NotEnoughCashDialog"));
		Assert.Null (Find ("BuyDialog"));
		Example.Click ("OkButtonNotEnoughCash");
		Assert.Null (Find ("NotEnoughCashDialog"));
		Assert.NotNull (Find ("locked"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Bus3Status"));
		Assert.Equal (1500, PlayerPrefs.GetInt ("UserCash"));
	}

	[Fact]
	public void SelectingAnOwnedBusLoadsTheLevelAndALockedOneGoesToBuying () {
		// With no coins, the locked Bus6 leads to the short-of-coins dialog instead of a load.
		// Back on the owned Bus5, selecting stores SelectedBus 1 and loads Level3, the level
		// stored by Start (3).
		Example.Start (3);
		Example.Click ("RightButtonClicked");
		Example.Click ("SelectButtonClicked");
		Assert.NotNull (Find ("NotEnoughCashDialog"));
		Example.Click ("OkButtonNotEnoughCash");
		Example.Click ("LeftButtonClicked");
		// Taken before the load, since LoadLevel drops every object from the scene; the old
		// reference still shows that the Loading image was switched on.
		GameObject loading = Find ("Loading");
		Example.Click ("SelectButtonClicked");
		Assert.Equal (1, PlayerPrefs.GetInt ("SelectedBus"));
		Assert.True (loading.GetComponent<Image> ().enabled);
		Assert.Equal ("Level3", Scene ());
	}

	[Fact]
	public void EngineUpgradeTakesFiveHundredCoins () {
		// 700 - 500 leaves 200. The second upgrade, short by 300, keeps the coins and opens the
		// dialog. Bus6 is the bus shown, so Car2EngineStatus records the upgrade.
		PlayerPrefs.SetInt ("UserCash", 700);
		Example.Start (1);
		Example.Click ("RightButtonClicked");
		Example.Click ("EngineUpgradeButtonClicked");
		Assert.Equal (200, PlayerPrefs.GetInt ("UserCash"));
		Assert.Equal ("200", TextOf ("Cash"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Car2EngineStatus"));
		Example.Click ("EngineUpgradeButtonClicked");
		Assert.Equal (200, PlayerPrefs.GetInt ("UserCash"));
		Assert.NotNull (Find ("NotEnoughCashDialog"));
	}

	[Fact]
	public void AFinishedVideoPaysFiveHundredCoinsAndASkippedOneNothing () {
		// A finished rewarded video adds 500 to 0; the skipped result set next adds nothing.
		Example.Start (1);
		Example.Click ("watchvideobutton");
		Assert.Equal (500, PlayerPrefs.GetInt ("UserCash"));
		Assert.Equal ("500", TextOf ("Cash"));
		Advertisement.result = ShowResult.Skipped;
		Example.Click ("watchvideobutton");
		Assert.Equal (500, PlayerPrefs.GetInt ("UserCash"));
	}

	[Fact]
	public void UnlockAllUnlocksOnlyOnAPurchaseAndRestoreClosesTheSheet () {
		Example.Start (1);
		Example.Click ("RightButtonClicked");
		// The stub store buys nothing, so unlock all changes nothing until the test raises the
		// purchase event itself, which unlocks every bus and hides the button.
		Example.Click ("unlockAllButtonClicked");
		Assert.Equal (0, PlayerPrefs.GetInt ("Bus2Status"));
		Assert.NotNull (Find ("locked"));
		Assert.NotNull (Find ("unlockall"));
		StoreEvents.OnItemPurchased (new PurchasableVirtualItem { ItemId = SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID }, "");
		Assert.Equal (1, PlayerPrefs.GetInt ("Bus2Status"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Bus4Status"));
		Assert.Null (Find ("locked"));
		Assert.Null (Find ("unlockall"));
		Example.Click ("restoreButtonClicked");
		Assert.True (SoomlaStore.TransactionsAlreadyRestored ());
		Assert.Null (Find ("inAppSheet"));
	}

	[Fact]
	public void BackShowsTheInterstitialAndLoadsLevelSelection () {
		Example.Start (1);
		// Back prints the interstitial and loads LevelSelection, for which the example builds
		// nothing, so no object is left.
		Assert.Contains ("interstitial", Printed (() => Example.Click ("BackButtonClicked")));
		Assert.Equal ("LevelSelection", Scene ());
		Assert.Empty (UnityEngine.Object.FindObjectsOfType<GameObject> ());
	}

	[Fact]
	public void TheShowroomBusTurnsThirtyDegreesASecondOfGameTime () {
		// At 30 degrees a second, two seconds turn the bus to 60; the 3-digit precision absorbs
		// float error from summing 1/64-second frames. With timeScale 0, deltaTime is 0 and the
		// bus stays put.
		Example.Start (1);
		Application.Run (2);
		Assert.Equal (60, Find ("Bus5").transform.eulerAngles.y, 3);
		Time.timeScale = 0;
		Application.Run (1);
		Assert.Equal (60, Find ("Bus5").transform.eulerAngles.y, 3);
	}

	[Fact]
	public void TheLevelStartsFrozenWithItsBicycleUntilResume () {
		Example.Start (1);
		// Selecting loads Level1 with timeScale 0 and the controls hidden. Its environment arrives
		// as an Instantiate clone, which the stub names with "(Clone)".
		Example.Click ("SelectButtonClicked");
		Assert.NotNull (Find ("MTB ENV(Clone)"));
		Assert.NotNull (Find ("Bicycle"));
		Assert.True (Playing ("GPSound"));
		Assert.Null (Find ("allcontrols"));
		Assert.Equal (0, Time.timeScale);
		Example.Click ("ResumeButtonClicked");
		Assert.NotNull (Find ("allcontrols"));
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void PauseFreezesTheLevelUntilResume () {
		Play (1);
		Assert.Contains ("ad is shown", Printed (() => Example.Click ("pausebuttonclicked")));
		Assert.Null (Find ("allcontrols"));
		Assert.NotNull (Find ("PauseDialog"));
		Assert.Equal (0, Time.timeScale);
		Example.Click ("ResumeButtonClicked");
		Assert.Null (Find ("PauseDialog"));
		Assert.NotNull (Find ("allcontrols"));
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void NitroSoundsWhileHeldAndControlsHideAndShow () {
		Play (1);
		Example.Click ("NitroButtonClickedDown");
		Assert.True (Playing ("NitroSound"));
		Example.Click ("NitroButtonClickedUp");
		Assert.False (Playing ("NitroSound"));
		Example.Click ("HideControls");
		Assert.Null (Find ("Controls"));
		Example.Click ("ShowControls");
		Assert.NotNull (Find ("Controls"));
	}

	[Fact]
	public void FinishingShowsTheBannerThenWaitThenAdThenTheRewardDialog () {
		Play (1);
		// At once the banner shows, the controls hide and the camera drops its target. By 1.5 s
		// the wait screen replaces the banner, and by 3 s the interstitial prints. By 5 s the
		// dialog shows, level 1 pays 1000 and totalLevels rises to 2.
		Example.Enter ("FinishPoint");
		Assert.True (Find ("LevelComplete").GetComponent<Image> ().enabled);
		Assert.Null (Find ("Controls"));
		Assert.Null (Camera.main.GetComponent<EVP.VehicleCameraController> ().target);
		Application.Run (1.5f);
		Assert.False (Find ("LevelComplete").GetComponent<Image> ().enabled);
		Assert.True (Find ("PleaseWait").GetComponent<Image> ().enabled);
		Assert.NotNull (Find ("PleaseWaitText"));
		Assert.Contains ("interstitial", Printed (() => Application.Run (1.5f)));
		Assert.Null (Find ("GameCompleteDialog"));
		Application.Run (2);
		Assert.NotNull (Find ("GameCompleteDialog"));
		Assert.False (Find ("PleaseWait").GetComponent<Image> ().enabled);
		Assert.Equal ("1000", TextOf ("RewardText"));
		Assert.Equal (1000, PlayerPrefs.GetInt ("UserCash"));
		Assert.Equal (2, PlayerPrefs.GetInt ("totalLevels"));
		Assert.True (Playing ("LevelCompleteSound"));
		Assert.False (Playing ("GPSound"));
	}

	[Fact]
	public void ACheckpointIsSwitchedOffWhenCrossed () {
		Play (1);
		Example.Enter ("checkpoint");
		Assert.Null (Find ("checkpoint"));
	}

	[Theory]
	[InlineData ("enter")]
	[InlineData ("hit")]
	public void CrashingShowsWaitThenAdThenTheFailDialog (string how) {
		// A crash counts whether the crash plane is entered as a trigger or hit as a collision.
		Play (1);
		if (how == "enter") {
			Example.Enter ("CrashPlane");
		} else {
			Example.Hit ("CrashPlane");
		}
		Assert.Null (Camera.main.GetComponent<EVP.VehicleCameraController> ().target);
		Assert.Null (Find ("Controls"));
		Application.Run (1.5f);
		Assert.True (Find ("PleaseWait").GetComponent<Image> ().enabled);
		Assert.Contains ("interstitial", Printed (() => Application.Run (1.5f)));
		Application.Run (2);
		Assert.NotNull (Find ("GameFailDialog"));
		Assert.True (Playing ("LevelFailsound"));
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void TheCompleteDialogGoesOnRestartsOrGoesHome () {
		// From Level4, Restart reloads Level4 with no dialog, Next goes to Level5 and stores 5 as
		// CurrentLevel, and Home goes to MainMenu. Each loaded level needs the resume click before
		// it plays.
		Play (4);
		Finish ();
		Example.Click ("RestartButtonClicked");
		Assert.Equal ("Level4", Scene ());
		Assert.Null (Find ("GameCompleteDialog"));
		Example.Click ("ResumeButtonClicked");
		Finish ();
		Example.Click ("NextButtonClicked");
		Assert.Equal ("Level5", Scene ());
		Assert.Equal (5, PlayerPrefs.GetInt ("CurrentLevel"));
		Example.Click ("ResumeButtonClicked");
		Finish ();
		Example.Click ("HomeButtonClicked");
		Assert.Equal ("MainMenu", Scene ());
	}

	[Fact]
	public void TheFailDialogRestartsOrGoesHomeAfterAnAd () {
		Play (2);
		Example.Hit ("CrashPlane");
		Application.Run (5);
		Example.Click ("RestartButtonClicked");
		Assert.Equal ("Level2", Scene ());
		Assert.Null (Find ("GameFailDialog"));
		Example.Click ("ResumeButtonClicked");
		Example.Hit ("CrashPlane");
		Application.Run (5);
		// Home from the fail dialog shows a Unity ad first.
		Assert.Contains ("ad is shown", Printed (() => Example.Click ("HomeButtonClicked")));
		Assert.Equal ("MainMenu", Scene ());
	}

	[Fact]
	public void OnlyTheFirstFinishOrCrashOfALevelCounts () {
		Play (1);
		Example.Enter ("FinishPoint");
		Example.Enter ("FinishPoint");
		Example.Hit ("CrashPlane");
		Example.Enter ("CrashPlane");
		Application.Run (5);
		Assert.Equal (1000, PlayerPrefs.GetInt ("UserCash"));
		Assert.Null (Find ("GameFailDialog"));
	}

	[Fact]
	public void ClearingAnOlderLevelPaysButUnlocksNoNewOne () {
		// totalLevels 3 is already past level 2, so finishing level 2 pays 2000 but leaves
		// totalLevels at 3.
		PlayerPrefs.SetInt ("totalLevels", 3);
		Play (2);
		Finish ();
		Assert.Equal (2000, PlayerPrefs.GetInt ("UserCash"));
		Assert.Equal (3, PlayerPrefs.GetInt ("totalLevels"));
	}

	[Fact]
	public void NextAfterTheLastLevelGoesToTheMainMenu () {
		// Level19 is the last in the scene list, so Next goes to MainMenu.
		Play (19);
		Finish ();
		Example.Click ("NextButtonClicked");
		Assert.Equal ("MainMenu", Scene ());
	}

	[Fact]
	public void LaterLevelsBringInTheDesert () {
		// Level 11 gets the desert environment clone in place of the default one.
		Play (11);
		Assert.NotNull (Find ("MTB Desert(Clone)"));
		Assert.Null (Find ("MTB ENV(Clone)"));
	}
}
