/*
 * Tests for the pack screen: which pack buttons show as locked, opening a pack at its saved level,
 * unlocking for 250 coins or going to the shop, resetting a finished pack, and SaveProgress
 * printing the unlock flags. Pack 1 is open on fresh prefs, and another pack opens when its
 * gen_N_unlocked pref is 1.
 */
using Xunit;

public class PackTests : Player {
	[Fact]
	public void PacksShowTheCoinsAndWhichPacksAreLocked () {
		set ("coins", 400);
		set ("gen_3_unlocked", 1);
		launch ();
		string screen = type ("Play");
		Assert.Contains ("Coins \"400\"", screen);
		Assert.Contains ("Pack1 [1] <b_lv_1_unlocked>\n", screen);
		Assert.Contains ("Pack2 [2] <b_lv_2> \"locked\"\n", screen);
		Assert.Contains ("Pack3 [3] <b_lv_3_unlocked>\n", screen);
		// A locked pack still has its own pressed sprite.
		Assert.Equal ("b_lv_2_h", find<GenerationManager> ().gen2.GetComponent<UnityEngine.UI.Button> ().spriteState.pressedSprite.name);
	}

	[Fact]
	public void OpenPacksStartAtTheirSavedLevelAndLockedOnesAskFirst () {
		Assert.Contains ("Logo <logos_lv_1_2a>", play (2));
		set ("gen_3_unlocked", 1);
		Assert.Contains ("Logo <logos_lv_3_1a>", type ("Back", "Pack3"));
		Assert.Contains ("unlock Level 4 for 250 Coins", type ("Back", "Pack4"));
	}

	[Fact]
	public void UnlockingTakesTheCoinsOrOpensTheShop () {
		launch ();
		Assert.Contains ("Pack2 [2] <b_lv_2> \"locked\"", type ("Play", "Pack2", "No"));
		// A fresh 150 coins can't pay 250, so Yes opens the shop and unlocks nothing.
		Assert.StartsWith ("----\nShop", type ("Pack2", "Yes"));
		Assert.Equal (-1, pref ("gen_2_unlocked"));
		set ("coins", 300);
		string screen = type ("Back", "Pack2", "Yes");
		// 300 − 250 = 50 left after the unlock.
		Assert.Contains ("Coins \"50\"", screen);
		Assert.Contains ("Pack2 [2] <b_lv_2_unlocked>\n", screen);
		Assert.Equal (1, pref ("gen_2_unlocked"));
		Assert.Contains ("Logo <logos_lv_2_1a>", type ("Pack2"));
	}

	[Fact]
	public void AFinishedPackAsksToResetAndRestartsAtLevelOne () {
		// Level 4 is past pack 1's three levels, so the pack counts as finished.
		set ("gen_1_level", 4);
		launch ();
		Assert.Contains ("Level 1 already completed", type ("Play", "Pack1"));
		Assert.StartsWith ("----\nPacks", type ("No"));
		Assert.Contains ("Logo <logos_lv_1_1a>", type ("Pack1", "Yes"));
		Assert.Equal (1, pref ("gen_1_level"));
	}

	[Fact]
	public void SaveProgressWritesTheUnlocksOfPacksTwoToSix () {
		set ("gen_2_unlocked", 1);
		set ("gen_5_unlocked", 1);
		launch ();
		type ("Play", "SaveProgress");
		// The flags for packs 2 to 6 in order, with 2 and 5 set.
		Assert.Contains (" = 1,0,0,1,0\n", said);
	}
}
