/*
 * Tests for coins and ads: the free-coins button that appears after a minute and pays for a
 * rewarded video, sharing after a skip, shop purchases that add coins only when the store reports
 * payment, and the ad manager's intervals and video-ready notice. Each test starts from fresh
 * prefs through the Player base, where coins start at 150.
 */
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class CoinTests : Player {
	[Fact]
	public void FreeCoinsAppearAfterAMinuteAndTheVideoPays () {
		play (1);
		// The button is still hidden after 50 seconds. Ten more bring it up, and watching the
		// video hides it again for another 60.
		Assert.DoesNotContain ("FreeCoins", type ("wait 50"));
		string screen = type ("wait 10", "FreeCoins");
		Assert.Contains ("ad: rewarded video shown", said);
		// The 150 starting coins plus the 25 the video pays.
		Assert.Contains ("Coins \"175\"", screen);
		Assert.DoesNotContain ("FreeCoins", screen);
		Assert.Contains ("FreeCoins", type ("wait 60"));
		// Restarting the pulse leaves one loop, which stops by name: the button rests at its pulse size.
		Pulsate pulse = find<GameManager> ().freeCoins.GetComponent<Pulsate> ();
		pulse.playAnimEndless ();
		pulse.StopCoroutine ("endless");
		Engine.Advance (1);
		// The loop's increment advances the clock, so the scale is sampled four times, 0.1 s
		// apart, and must stay at 1.1 to three decimals each time.
		for (int i = 0; i < 4; i++, Engine.Advance (0.1f)) Assert.Equal (1.1f, pulse.transform.localScale.x, 3);
	}

	[Fact]
	public void ShareSavesAScreenshotAndSharesTheWordWithTheStoreLink () {
		play (1);
		type ("Skip", "Yes", "Share");
		string shot = Directory.GetFiles (Application.persistentDataPath, "screenshot_*.png").Single ();
		Assert.Contains ("share: I've just guessed NIKE in", said);
		Assert.Contains (GameConstants.gPlayLink + " (" + shot + ")", said);
	}

	[Fact]
	public void TheShopBuysThroughTheStoreAndOnlyAPaidPurchaseAddsCoins () {
		launch ();
		Assert.Contains ("Coins \"150\"", type ("Play", "Shop"));
		Assert.Contains ("Coins \"150\"", type ("600Coins"));
		Assert.Contains ("billing: ", said);
		Assert.Contains (" not paid", said);
		// The flag is static, so the finally block resets it even when the assert fails. Otherwise
		// later tests would see paid purchases.
		SoomlaStore.paidForTest = true;
		try {
			Assert.Contains ("Coins \"750\"", type ("600Coins"));
		} finally {
			SoomlaStore.paidForTest = false;
		}
		Assert.Contains ("Coins \"750\"", type ("Back"));
		// 150 plus the 600 bought, and written to prefs as well as shown.
		Assert.Equal (750, pref ("coins"));
	}

	[Fact]
	public void AdsKeepTheirIntervalsAndVideoCheckingPostsOnce () {
		launch ();
		AdsManager ads = find<AdsManager> ();
		ads.setWonInterval (4);
		ads.setWrongAnswerInterval (6);
		Assert.Equal ((4, 6), (ads.getWonInterval (), ads.getWrongAnswerInterval ()));
		VideoWatcher watcher = new GameObject ("Watcher").AddComponent<VideoWatcher> ();
		NotificationCenter.DefaultCenter.AddObserver (watcher, "OnVideoUpdated");
		ads.startVideoChecking ();
		Engine.Advance (2);
		// Exactly one post: a ready video is announced once, not on every check.
		Assert.Equal (1, watcher.posts);
		// Checking stopped while no video was ready posts nothing when one becomes ready.
		Advertisement.initialized = false;
		ads.startVideoChecking ();
		Engine.Advance (2);
		ads.stopVideoChecking ();
		Advertisement.initialized = true;
		Engine.Advance (2);
		Assert.Equal (1, watcher.posts);
	}

	class VideoWatcher : MonoBehaviour {
		public int posts;

		void OnVideoUpdated () => posts++;
	}
}
