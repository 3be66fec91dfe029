/*
 * Tests for the level screen, driven through its text: the layout of logo, tiles and answer rows,
 * tiles moving into slots and back, what wrong and solved words do to ad counters, coins and the
 * saved level, and the Reveal, Remove and Skip hints with their prices. The tiles helper reads the
 * shown tile letters in screen order.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LevelTests : Player {
	/// <summary>
	/// The pattern needs exactly one character between the quotes, so a tile with empty text is not
	/// counted.
	/// </summary>
	static string[] tiles (string screen) => Regex.Matches (screen, "Tile \\[\\d+\\] \"(.)\"").Select (m => m.Groups [1].Value).ToArray ();

	[Fact]
	public void ALevelShowsItsLogoColourTilesAndTwoAnswerRows () {
		string screen = play (3);
		Assert.StartsWith ("----\nGame #F5A623\n  Logo <logos_lv_1_3a>", screen);
		GameManager game = find<GameManager> ();
		// BURGERKING's ten slots split six and four, numbered in order across both rows.
		Assert.Equal (new[] { 0, 1, 2, 3, 4, 5 }, game.answerLine1.transform.children.Select (a => a.GetComponent<AnswerModel> ().letterPos));
		Assert.Equal (new[] { 6, 7, 8, 9 }, game.answerLine2.transform.children.Select (a => a.GetComponent<AnswerModel> ().letterPos));
		Assert.Equal (7, game.upperLine.transform.children.Count);
		Assert.Equal (7, game.bottomLine.transform.children.Count);
		string[] letters = tiles (screen);
		Assert.Equal (14, letters.Length);
		foreach (var letter in letters.GroupBy (l => l)) {
			// Each word letter shows as often as it occurs, so R and G twice. Each of the four
			// extra letters shows once: 10 + 4 = 14 tiles.
			Assert.Equal (Math.Max (1, "BURGERKING".Count (c => c.ToString () == letter.Key)), letter.Count ());
		}
	}

	[Fact]
	public void TilesFillTheLowestEmptySlotAndGoBackWhenTheSlotIsClicked () {
		play (2);
		string screen = spell ("PE");
		Assert.Contains ("Answer [1] \"P\"\n    Answer [2] \"E\"\n    Answer [3] \"\"", screen);
		Assert.Single (tiles (screen), "P");
		// Answer [1] is the first slot. Clicking it sends P back, so both tiles for PEPSI's two Ps
		// show again. The next letter then fills slot 1, not slot 3.
		screen = type ("1");
		Assert.Contains ("Answer [1] \"\"\n    Answer [2] \"E\"", screen);
		Assert.Equal (2, tiles (screen).Count (l => l == "P"));
		Assert.Contains ("Answer [1] \"S\"", spell ("S"));
	}

	[Fact]
	public void AWrongWordShakesTheLogoAndEveryFifthShowsAnInterstitial () {
		set ("wrongCount", 3);
		play (1);
		spell ("EKIN");
		Assert.Contains ("sound: wrong", said);
		Assert.Equal (4, pref ("wrongCount"));
		Assert.DoesNotContain ("ad: interstitial", said);
		Assert.Equal (0, find<GameManager> ().icon.transform.localPosition.x, 2);
		// Clearing slot 1 and spelling E again rebuilds EKIN, the fifth wrong word counting the
		// preset 3. That shows the interstitial and resets the counter.
		type ("1");
		spell ("E");
		Assert.Contains ("ad: interstitial shown", said);
		Assert.Equal (0, pref ("wrongCount"));
	}

	[Fact]
	public void ASolvedWordPaysSavesTheNextLevelAndNextLoadsIt () {
		set ("wonCount", 1);
		play (1);
		string screen = spell ("NIKE");
		Assert.Contains ("sound: bonus", said);
		// 150 + 25 coins. The solved logo replaces the tiles and the hint buttons.
		Assert.Contains ("Logo <logos_lv_1_1b>\n  Coins \"175\"", screen);
		Assert.DoesNotContain ("Tile", screen);
		Assert.DoesNotContain ("Reveal", screen);
		Assert.Contains ("WonCoins \"+25\"", screen);
		Assert.Equal ((2, 2), (pref ("wonCount"), pref ("gen_1_level")));
		Assert.DoesNotContain ("ad: interstitial", said);
		Assert.Contains ("Logo <logos_lv_1_2a>", type ("Next"));
		// With wonCount preset to 1, this is the third win, which reaches the configured interval
		// of 3.
		spell ("PEPSI");
		Assert.Contains ("ad: interstitial shown", said);
		Assert.Equal (0, pref ("wonCount"));
	}

	[Fact]
	public void NextAfterThePacksLastLevelGoesBackToThePacks () {
		play (3);
		spell ("BURGERKING");
		Assert.Equal (4, pref ("gen_1_level"));
		Assert.StartsWith ("----\nPacks", type ("Next"));
	}

	[Fact]
	public void RevealFillsAnEmptySlotAndLocksAFreeTileOfItsLetter () {
		play (2);
		string screen = spell ("PE");
		string filler = tiles (screen).First (l => !"PEPSI".Contains (l));
		string other = tiles (screen).Last (l => !"PEPSI".Contains (l));
		// Slots 3 to 5 take two letters not in PEPSI and an I. Clearing slot 3 then leaves one
		// empty slot, which must take P.
		spell (filler + other + "I");
		type ("3");
		screen = type ("Reveal", "Yes");
		Assert.Contains ("Answer \"P\"", screen);
		Assert.DoesNotContain ("P", tiles (screen));
		// Reveal costs 50 of the 150. With no empty slot left, the second Reveal is refused and
		// charges nothing.
		Assert.Equal (100, pref ("coins"));
		Assert.Contains ("No more letters to reveal.", type ("Reveal", "Yes"));
		Assert.Equal (100, pref ("coins"));
	}

	[Fact]
	public void RemoveLocksTwoTilesNotInTheWordUntilNoneAreLeft () {
		set ("coins", 1000);
		string screen = play (1);
		for (int removed = 2; removed <= 10; removed += 2) {
			screen = type ("Remove", "Yes");
			// Each Remove takes away two tiles. Five rounds clear all ten letters not in NIKE, for
			// 5 × 50 = 250 coins.
			Assert.Equal (14 - removed, tiles (screen).Length);
		}
		Assert.Equal (new[] { "E", "I", "K", "N" }, tiles (screen).Order ());
		Assert.Equal (750, pref ("coins"));
		Assert.Contains ("No more letters to remove.", type ("Remove", "Yes"));
		Assert.Equal (750, pref ("coins"));
	}

	[Fact]
	public void SkipFillsTheWordAndSolvesIt () {
		play (1);
		string screen = type ("Skip", "Yes");
		Assert.Contains ("Answer1\n    Answer \"N\"\n    Answer \"I\"\n    Answer \"K\"\n    Answer \"E\"", screen);
		// Skip costs 100 and the solved word pays 25: 150 − 100 + 25 = 75. Filled slots are shown
		// without an index.
		Assert.Contains ("Coins \"75\"", screen);
		Assert.Equal (2, pref ("gen_1_level"));
	}

	[Fact]
	public void HintsWithTooFewCoinsOpenTheShopAndTakeNothing () {
		set ("coins", 99);
		play (1);
		// 99 is one short of Skip's 100, and 49 is one short of the 50 for Reveal and Remove. Each
		// opens the shop, and Back then Pack1 reopens the level.
		Assert.StartsWith ("----\nShop", type ("Skip"));
		set ("coins", 49);
		foreach (string hint in new[] { "Reveal", "Remove" }) {
			Assert.StartsWith ("----\nShop", type ("Back", "Pack1", hint));
		}
		Assert.Equal (49, pref ("coins"));
	}
}
