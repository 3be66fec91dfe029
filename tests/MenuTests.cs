/*
 * Tests for the menu: the launch with its intro, SDK start and config fetch, the review offer on
 * the third launch, the sound and rate buttons, back navigation, reuse of the one popup, and the
 * weekday helper. A pref read of -1 means the key was never written.
 */
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class MenuTests : Player {
	[Fact]
	public void LaunchInitialisesTheSdkPlaysTheIntroThenFetchesTheConfig () {
		set ("soundEnabled", 0);
		Assert.Contains ("Sound [2] <b_sound_off>", launch ());
		Assert.True (FB.IsInitialized);
		MenuManager menu = find<MenuManager> ();
		// launch returns only after the intro has ended, with buttons and logo at their final
		// places.
		Assert.Equal (0, menu.playButton.transform.localPosition.x, 2);
		Assert.Equal (400, menu.logo.transform.localPosition.y, 2);
		Assert.Equal (1, menu.rateButton.transform.localScale.x, 2);
		Assert.Equal (1, pref ("launchCount"));
		set ("soundEnabled", 1);
		Assert.Contains ("Sound [2] <b_sound_on>", launch ());
		Assert.Contains ("facebook: app activated", said);
	}

	[Fact]
	public void ConfigSavesTheIntervalsAndTheThirdLaunchOffersAReviewOnce () {
		launch ();
		Assert.Equal (3, pref ("wonInterval"));
		Assert.Equal (5, pref ("wrongInterval"));
		Assert.DoesNotContain ("MultiPopup", launch ());
		// The offer appears on the third launch only. Yes saves 300 coins, clears canReview and
		// opens the store page.
		Assert.Contains ("Leave an honest review", launch ());
		type ("Yes");
		Assert.Equal (300, pref ("coins"));
		Assert.Equal (0, pref ("canReview"));
		Assert.Contains ("open url: " + GameConstants.gPlayLink, said);
		launch ();
		launch ();
		// With canReview at 0, later launches never show the offer again.
		Assert.DoesNotContain ("MultiPopup", launch ());
	}

	[Fact]
	public void DecliningTheReviewStopsTheOfferWithoutCoins () {
		launch ();
		launch ();
		launch ();
		Assert.Contains ("Menu", type ("No"));
		Assert.Equal (0, pref ("canReview"));
		Assert.Equal (-1, pref ("coins"));
	}

	[Fact]
	public void AFailedConfigFetchChangesNothing () {
		// Nothing listens on port 1, so the fetch fails. The Player constructor sets the proxy
		// again for each test.
		System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy ("http://127.0.0.1:1");
		launch ();
		Assert.Equal (-1, pref ("wonInterval"));
		// launchCount stays unset too, so it is only written when the fetch succeeds.
		Assert.Equal (-1, pref ("launchCount"));
	}

	[Fact]
	public void SoundButtonTurnsTheSoundsOffAndOn () {
		launch ();
		Assert.Contains ("Sound [2] <b_sound_off>", type ("Sound"));
		Assert.Equal (0, pref ("soundEnabled"));
		// Marks how far the output has grown, so only sounds played after sound was turned off are
		// checked.
		int heard = said.Length;
		type ("Play", "Back");
		Assert.DoesNotContain ("sound:", said.Substring (heard));
		Assert.Contains ("Sound [2] <b_sound_on>", type ("Sound"));
		type ("Play");
		Assert.Contains ("sound: click", said.Substring (heard));
	}

	[Fact]
	public void RateOpensTheStorePage () {
		launch ();
		type ("Rate");
		Assert.Contains ("open url: " + GameConstants.gPlayLink, said);
	}

	[Fact]
	public void BackGoesFromGameToPacksToMenuAndClosesTheShop () {
		Assert.StartsWith ("----\nGame", play (1));
		Assert.StartsWith ("----\nPacks", type ("Back"));
		Assert.StartsWith ("----\nShop", type ("Shop"));
		Assert.StartsWith ("----\nPacks", type ("Back"));
		Assert.StartsWith ("----\nMenu", type ("Back"));
	}

	[Fact]
	public void AReusedPopupFiresOnlyItsLatestCallback () {
		launch ();
		int first = 0, second = 0;
		PopupManager.instance.showMultiPopup ("A", "first", () => first++, () => first++);
		// Showing the popup again replaces the first one's callbacks, so Yes runs only the
		// second's.
		PopupManager.instance.showMultiPopup ("B", "second", () => second++, () => { });
		Assert.Contains ("Message \"second\"", Host.Screen ());
		Assert.StartsWith ("----\nMenu", type ("Yes"));
		Assert.Equal ((0, 1), (first, second));
		PopupManager.instance.showSinglePopup ("C", "note");
		Assert.StartsWith ("----\nMenu", type ("OK"));
	}

	[Fact]
	public void NextWeekdayCountsForwardAndKeepsTheSameDay () {
		DateTime monday = new DateTime (2026, 12, 14);
		Assert.Equal (monday.AddDays (4), GameManager.GetNextWeekday (monday, DayOfWeek.Friday));
		Assert.Equal (monday.AddDays (6), GameManager.GetNextWeekday (monday, DayOfWeek.Sunday));
		// When the target day is the start's own day, the start itself is returned, not a week
		// later.
		Assert.Equal (monday, GameManager.GetNextWeekday (monday, DayOfWeek.Monday));
	}
}
