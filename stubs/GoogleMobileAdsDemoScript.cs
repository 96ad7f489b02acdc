// Stand-in for the Google Mobile Ads interstitial script. No ad network here: showing prints a line.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour {
	public void ShowInterstitial () {
		print ("Google Mobile Ads: an interstitial is shown");
	}
}
