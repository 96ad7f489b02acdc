using UnityEngine;

public class BusRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Time.deltaTime keeps the spin at 30 degrees per second whatever the frame rate, and it
		// stops while timeScale is 0.
		transform.Rotate (Vector3.up * Time.deltaTime * 30);
	}
}
