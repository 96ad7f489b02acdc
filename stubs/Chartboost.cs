// Stand-in for the Chartboost ads SDK. No ad network here: nothing is cached or shown.
namespace ChartboostSDK {
	public enum CBLocation { Pause }

	public static class Chartboost {
		public static void cacheInterstitial (CBLocation location) {
		}

		public static void showInterstitial (CBLocation location) {
		}

		public static bool isInitialized () {
			return false;
		}

		public static bool hasInterstitial (CBLocation location) {
			return false;
		}
	}
}
