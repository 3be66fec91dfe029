// Plain stand-ins for the ad and social SDKs: Facebook.Unity (FB), GoogleMobileAds.Api (interstitials)
// and UnityEngine.Advertisements (rewarded videos). No ad network is reached: initialisation succeeds,
// an interstitial loads and shows, and a rewarded video is ready once initialised and is watched to the
// end. Each thing shown to the player is printed as one line.
using System;

namespace Facebook.Unity {
	public static class FB {
		public static bool IsInitialized { get; private set; }

		public static void Init (Action onInitComplete) {
			IsInitialized = true;
			Console.WriteLine ("facebook: initialised");
			onInitComplete?.Invoke ();
		}

		public static void ActivateApp () => Console.WriteLine ("facebook: app activated");
	}
}

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build () => new AdRequest ();
		}
	}

	public class InterstitialAd {
		bool loaded;

		public InterstitialAd (string adUnitId) {
		}

		public void LoadAd (AdRequest request) => loaded = true;

		public bool IsLoaded () => loaded;

		public void Show () => Console.WriteLine ("ad: interstitial shown");
	}
}

namespace UnityEngine.Advertisements {
	public enum ShowResult {
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		// A test may clear it, so that no video is ready.
		public static bool initialized;

		public static bool isSupported => true;

		public static void Initialize (string gameId) => initialized = true;

		public static bool IsReady (string placementId) => initialized;

		public static void Show (string placementId, ShowOptions options) {
			Console.WriteLine ("ad: rewarded video shown");
			options.resultCallback (ShowResult.Finished);
		}
	}
}
