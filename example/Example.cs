// The example: does the Unity engine's part for the game's scripts, on the stand-ins in stubs/. It
// builds the scenes' objects that the scripts look up, loads the vehicle selection scene, then reads
// commands from standard input: click METHOD, enter OBJECT, hit OBJECT, wait SECONDS, look.
using System;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.UI;

public static class Example {
	/// <summary>
	/// The keys that Look prints; a key that was never set shows as 0, the default of GetInt.
	/// </summary>
	static readonly string[] prefs = { "UserCash", "CurrentLevel", "totalLevels", "SelectedBus", "Bus2Status", "Bus3Status", "Bus4Status", "Car1EngineStatus", "Car2EngineStatus", "Car3EngineStatus", "Car4EngineStatus" };

	static void Main (string[] args) {
		// The optional argument is the stored level number. It is parsed before the loop's try, so
		// a non-number there is not caught.
		Start (args.Length > 0 ? int.Parse (args [0]) : 1);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			// As in Unity, an error in a command is printed and the game goes on.
			try {
				// Splits at the first space into at most two trimmed words. A command given
				// without its argument makes words [1] throw, and an empty line gives one empty
				// word, which Command ignores.
				Command (line.Split (' ', 2, StringSplitOptions.TrimEntries));
			} catch (Exception e) {
				// Click invokes through reflection, which wraps a script's exception in a
				// TargetInvocationException; the inner exception carries the script's own message.
				Console.WriteLine ("Error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	static void Command (string[] words) {
		if (words [0] == "click") {
			Click (words [1]);
		} else if (words [0] == "enter") {
			Enter (words [1]);
		} else if (words [0] == "hit") {
			Hit (words [1]);
		} else if (words [0] == "wait") {
			// Run splits the seconds into frames of at most 1/64 second. A scene load runs one
			// frame with no time passing.
			Application.Run (float.Parse (words [1]));
		} else if (words [0] == "look") {
			Look ();
		} else if (words [0] != "") {
			Console.WriteLine ("commands: click METHOD, enter OBJECT, hit OBJECT, wait SECONDS, look");
		}
	}

	// Stores the level that the level selection screen would, and opens the vehicle selection scene.
	public static void Start (int level) {
		// MainMenu is index 0, LevelSelection 1 and BusSelection 2, then Level1 to Level19 follow,
		// so Level n is at index n + 2.
		Application.levels = new[] { "MainMenu", "LevelSelection", "BusSelection" }.Concat (Enumerable.Range (1, 19).Select (n => "Level" + n)).ToArray ();
		Application.buildLevel = Build;
		PlayerPrefs.SetInt ("CurrentLevel", level);
		Application.LoadLevel ("BusSelection");
	}

	// A button press: the public method of that name on a behaviour of an active object.
	public static void Click (string method) {
		// Only behaviours on active objects are searched, in the order their objects were made, so
		// a button on a hidden dialog is not found. The first behaviour with a public method of
		// that name wins.
		foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour> ()) {
			if (behaviour.GetType ().GetMethod (method) != null) {
				behaviour.GetType ().GetMethod (method).Invoke (behaviour, null);
				return;
			}
		}
		Console.WriteLine ("no button " + method);
	}

	public static void Enter (string name) {
		// GameObject.Find gives null for an inactive or missing object, and GetComponent on it
		// then throws; the main loop reports that as an error.
		Bicycle ().SendMessage ("OnTriggerEnter", GameObject.Find (name).GetComponent<Collider> ());
	}

	public static void Hit (string name) {
		Bicycle ().SendMessage ("OnCollisionEnter", new Collision { gameObject = GameObject.Find (name) });
	}

	/// <summary>
	/// The bicycle is built inactive, so until a level's script activates it this lookup gives null
	/// and the caller throws.
	/// </summary>
	static GameObject Bicycle () {
		return UnityEngine.Object.FindObjectOfType<CollisionDetection> ().gameObject;
	}

	static void Look () {
		Console.WriteLine ("scene " + Application.levels [Application.loadedLevel] + (Time.timeScale == 0 ? ", time frozen" : ""));
		foreach (GameObject o in UnityEngine.Object.FindObjectsOfType<GameObject> ()) {
			string line = "  " + o.name;
			if (o.GetComponent<Text> ()) {
				line += " \"" + o.GetComponent<Text> ().text + "\"";
			}
			if (o.GetComponent<Image> ()) {
				line += o.GetComponent<Image> ().enabled ? " image on" : " image off";
			}
			if (o.GetComponent<AudioSource> () && o.GetComponent<AudioSource> ().isPlaying) {
				line += " playing";
			}
			if (o.transform.eulerAngles.y != 0) {
				line += " turned " + o.transform.eulerAngles.y;
			}
			if (o.GetComponent<VehicleCameraController> ()) {
				Transform target = o.GetComponent<VehicleCameraController> ().target;
				line += " following " + (target ? target.gameObject.name : "nothing");
			}
			Console.WriteLine (line);
		}
		Console.WriteLine ("  " + string.Join (", ", prefs.Select (key => key + " " + PlayerPrefs.GetInt (key))));
	}

	/// <summary>
	/// Called by Application.LoadLevel after the old objects are cleared and before Awake is sent,
	/// so everything made here is the new scene. LevelSelection is left out by name because it also
	/// starts with "Level".
	/// </summary>
	static void Build (string scene) {
		if (scene == "BusSelection") {
			BusSelectionScriptNew garage = Make ("BusSelection").AddComponent<BusSelectionScriptNew> ();
			garage.cashText = Make ("Cash").AddComponent<Text> ();
			// Inactive objects start hidden; until a script shows them with SetActive,
			// GameObject.Find cannot reach them.
			garage.BuyButton = Make ("Buy", false);
			garage.Locked = Make ("locked", false);
			// The tests read 1000 as the price shown for Bus6 and 3000 for Bus8.
			garage.busPrices = new[] { 1000, 2000, 3000 };
			garage.BusPriceText = Make ("BusPrice").AddComponent<Text> ();
			garage.BuyDialog = Make ("BuyDialog", false);
			garage.NotEnoughCashDialog = Make ("NotEnoughCashDialog", false);
			garage.leftButton = Make ("Left");
			garage.rightButton = Make ("Right");
			garage.VideoButton = Make ("Video");
			garage.Bus5 = Bus ("Bus5");
			garage.Bus6 = Bus ("Bus6");
			garage.Bus7 = Bus ("Bus7");
			garage.Bus8 = Bus ("Bus8");
			garage.unlockAll = Make ("unlockall");
			garage.inAppSheet = Make ("inAppSheet", false);
			Make ("MUSIC").AddComponent<AudioSource> ();
			Make ("Loading").AddComponent<Image> ().enabled = false;
		} else if (scene.StartsWith ("Level") && scene != "LevelSelection") {
			GameplayScript gameplay = Make ("Gameplay").AddComponent<GameplayScript> ();
			gameplay.allcontrols = Make ("allcontrols");
			gameplay.Controls = Make ("Controls");
			gameplay.pausedialouge = Make ("PauseDialog", false);
			gameplay.GameCompleteDialog = Make ("GameCompleteDialog", false);
			gameplay.GameCompleteDialog.AddComponent<GameCompleteScript> ();
			// A child of the inactive dialog, so it stays hidden with the dialog whatever its own
			// flag.
			gameplay.RewardText = Make ("RewardText", true, gameplay.GameCompleteDialog).AddComponent<Text> ();
			gameplay.GameFailDialog = Make ("GameFailDialog", false);
			gameplay.GameFailDialog.AddComponent<GameFailScript> ();
			gameplay.nitrobuttonsound = Make ("NitroSound").AddComponent<AudioSource> ();
			Make ("PauseMenu").AddComponent<PauseMenuScript> ();
			GameObject bicycle = Make ("Bicycle", false, Make ("Bicycles"));
			bicycle.AddComponent<CollisionDetection> ();
			GameObject mainCamera = Make ("Main Camera");
			mainCamera.tag = "MainCamera";
			mainCamera.AddComponent<Camera> ();
			mainCamera.AddComponent<VehicleCameraController> ().target = bicycle.transform;
			foreach (string name in new[] { "LevelComplete", "LevelFailed", "PleaseWait" }) {
				Make (name).AddComponent<Image> ().enabled = false;
			}
			Make ("PleaseWaitText", false, GameObject.Find ("PleaseWait"));
			foreach (string name in new[] { "GPSound", "LevelFailsound", "LevelCompleteSound" }) {
				Make (name).AddComponent<AudioSource> ();
			}
			foreach (string name in new[] { "FinishPoint", "checkpoint", "CrashPlane" }) {
				GameObject point = Make (name);
				// Each trigger is tagged with its own name and gets a Collider, which Enter hands
				// to the bicycle's OnTriggerEnter.
				point.tag = name;
				point.AddComponent<Collider> ();
			}
		} else {
			return;
		}
		// Shared by both built scenes; every other scene returns early with no objects.
		Make ("buttonclick").AddComponent<AudioSource> ();
		Make ("GoogleMobileAds").AddComponent<GoogleMobileAdsDemoScript> ();
	}

	/// <summary>
	/// The GameObject constructor registers the object in the scene list. Parenting to an inactive
	/// object hides the child too, as activeInHierarchy checks every ancestor.
	/// </summary>
	static GameObject Make (string name, bool active = true, GameObject parent = null) {
		GameObject o = new GameObject (name);
		o.SetActive (active);
		if (parent) {
			o.transform.SetParent (parent.transform);
		}
		return o;
	}

	static GameObject Bus (string name) {
		GameObject bus = Make (name);
		bus.AddComponent<BusRotation> ();
		return bus;
	}
}
