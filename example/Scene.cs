// The game's scene, built as the engine would load it: every object that the scripts' public fields
// name, the tags, the Letter and Answer prefabs for Resources.Load, and the buttons bound to the methods
// that the scene binds. Screens and popups start inactive. Tests build their scene with this same code.
using System;
using System.Xml;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build only creates objects and wires fields; Host.Start calls Engine.Reset before it and
/// Engine.Load after it, and Engine.awake returns early until Load, so no Awake or Start runs while
/// the fields below are still being set after each AddComponent.
/// </summary>
public static class Scene {
	/// <summary>
	/// Host takes the last active child of canvas as the top screen, so the popups, added after the
	/// four screens, cover whichever screen is active.
	/// </summary>
	public static GameObject canvas;

	public static void Build () {
		canvas = make ("Canvas", null);
		canvas.AddComponent<Canvas> ();
		canvas.transform.sizeDelta = new Vector2 (720, 1280);
		// Menu is the only screen made active, so it is what the first printed screen shows.
		GameObject menuScreen = make ("Menu", canvas);
		GameObject packsScreen = make ("Packs", canvas, false);
		GameObject gameScreen = make ("Game", canvas, false);
		GameObject shopScreen = make ("Shop", canvas, false);

		MenuManager menu = menuScreen.AddComponent<MenuManager> ();
		menu.canvas = canvas.GetComponent<Canvas> ();
		menu.generationScreen = packsScreen;
		menu.logo = make ("Logo", menuScreen);
		menu.logo.AddComponent<Image> ();
		menu.logo.transform.anchoredPosition = new Vector2 (0, 400);
		menu.playButton = button ("Play", menuScreen, () => menu.clickPlay ());
		pulsate (menu.playButton);
		menu.soundButton = button ("Sound", menuScreen, () => menu.updateSound ());
		menu.rateButton = button ("Rate", menuScreen, () => menu.reviewUs ());

		GenerationManager packs = packsScreen.AddComponent<GenerationManager> ();
		packs.coinsCounter = text ("Coins", packsScreen);
		packs.shopBg = shopScreen;
		packs.gameBg = gameScreen;
		// gens is indexed from 0 while pack ids run 1 to 6, so pack g sits at gens [g - 1] and
		// reads the XML/level{g} resource.
		GameObject[] gens = new GameObject[6];
		for (int g = 1; g <= 6; g++) {
			gens [g - 1] = make ("Pack" + g, packsScreen);
			gens [g - 1].AddComponent<Image> ();
			gens [g - 1].AddComponent<Button> ();
			pulsate (gens [g - 1]);
			GenerationModel model = gens [g - 1].AddComponent<GenerationModel> ();
			model.generationId = g;
			XmlDocument levels = new XmlDocument ();
			levels.LoadXml (Resources.Load<TextAsset> ("XML/level" + g).text);
			// limit counts every element child of the root levels element, whatever the children
			// are named.
			model.limit = levels.SelectNodes ("levels/*").Count;
			Text locked = text ("Locked", gens [g - 1]);
			locked.text = "locked";
			model.lockedHolder = locked.gameObject;
		}
		(packs.gen1, packs.gen2, packs.gen3, packs.gen4, packs.gen5, packs.gen6) = (gens [0], gens [1], gens [2], gens [3], gens [4], gens [5]);
		// Back and Shop names repeat across screens; Host only searches the shown top screen, so a
		// typed name matches only the one on that screen.
		button ("Back", packsScreen, () => packs.goBack ());
		button ("Shop", packsScreen, () => packs.showShop ());
		button ("SaveProgress", packsScreen, () => packs.iosSaveProgress ());

		GameManager game = gameScreen.AddComponent<GameManager> ();
		gameScreen.AddComponent<Image> ();
		game.shopBg = shopScreen;
		game.icon = make ("Logo", gameScreen);
		game.icon.AddComponent<Image> ();
		game.loading = make ("Loading", gameScreen, false);
		game.wonAnim = make ("WonAnim", gameScreen, false);
		game.wonAnim.AddComponent<Image> ();
		game.coinsHolder = make ("Coins", gameScreen);
		pulsate (game.coinsHolder);
		// The coin counter's Text sits on the pulsating Coins object itself, so that object's
		// printed line carries the count.
		game.coinsCounter = game.coinsHolder.AddComponent<Text> ();
		game.freeCoins = button ("FreeCoins", gameScreen, () => game.getFreeCoins ());
		pulsate (game.freeCoins);
		game.answerLine1 = make ("Answer1", gameScreen);
		game.answerLine2 = make ("Answer2", gameScreen);
		game.upperLine = make ("Tiles1", gameScreen);
		game.bottomLine = make ("Tiles2", gameScreen);
		game.hintsLine = make ("Hints", gameScreen);
		// The hint buttons are children of Hints, so Host prints them indented one step under it.
		button ("Reveal", game.hintsLine, () => game.revealHint ());
		button ("Remove", game.hintsLine, () => game.removeHint ());
		button ("Skip", game.hintsLine, () => game.skipHint ());
		game.wonLine = make ("Won", gameScreen, false);
		button ("Next", game.wonLine, () => game.nextLevel ());
		button ("Share", game.wonLine, () => game.showShare ());
		game.wonCoins = make ("WonCoins", gameScreen, false);
		game.wonCoins.AddComponent<Text> ().text = "+25";
		button ("Back", gameScreen, () => game.goBack ());
		button ("Shop", gameScreen, () => game.showShop ());

		ShopManager shop = shopScreen.AddComponent<ShopManager> ();
		shop.coinsCounter = text ("Coins", shopScreen);
		// Each button's name is the pack's name without spaces, so it can be typed as one word;
		// Host compares names ignoring case.
		foreach (VirtualCurrencyPack pack in new ShopAssets ().GetCurrencyPacks ()) {
			// The foreach variable is fresh on each pass, so each lambda buys its own pack's
			// ItemId.
			button (pack.Name.Replace (" ", string.Empty), shopScreen, () => shop.buyItem (pack.ItemId));
		}
		button ("Back", shopScreen, () => shop.goBack ());

		// PopupManager lives on a root outside canvas, while its two popups are canvas children so
		// that they can become the top screen.
		PopupManager popups = make ("Popups", null).AddComponent<PopupManager> ();
		popups.multiPopup = make ("MultiPopup", canvas, false);
		popups.multiPopupText = text ("Message", popups.multiPopup);
		// button () skips AddListener when given null, so Yes, No and OK start with no listener
		// bound here.
		popups.multiYes = button ("Yes", popups.multiPopup, null).GetComponent<Button> ();
		popups.multiNo = button ("No", popups.multiPopup, null).GetComponent<Button> ();
		popups.singlePopup = make ("SinglePopup", canvas, false);
		popups.singlePopupText = text ("Message", popups.singlePopup);
		popups.singleOK = button ("OK", popups.singlePopup, null).GetComponent<Button> ();

		SoundManager sound = make ("SoundManager", null).AddComponent<SoundManager> ();
		sound.musicSource = sound.gameObject.AddComponent<AudioSource> ();
		sound.soundSource = sound.gameObject.AddComponent<AudioSource> ();
		GameObject ads = make ("Ads", null);
		ads.tag = "ads";
		ads.AddComponent<AdsManager> ();
		GameObject assets = make ("Assets", null);
		assets.tag = "asset";
		assets.AddComponent<AssetManager> ();

		GameObject letter = prefab ("Letter");
		LetterModel letterModel = letter.AddComponent<LetterModel> ();
		// item points into the prefab; Instantiate remaps it to the clone's own Tile, so each tile
		// works on its copy.
		letterModel.item = button ("Tile", letter, null);
		pulsate (letterModel.item);
		text ("Letter", letterModel.item);
		letterModel.lockedItem = make ("Locked", letter, false);
		GameObject answer = prefab ("Answer");
		answer.AddComponent<Image> ();
		answer.AddComponent<Button> ();
		answer.AddComponent<AnswerModel> ();
		text ("Letter", answer);
	}

	static GameObject make (string name, GameObject parent, bool active = true) {
		GameObject g = new GameObject (name);
		// With a null parent the object stays a root; the Transform.parent setter moves it out of
		// Engine.roots when a parent is given.
		g.transform.parent = parent?.transform;
		g.SetActive (active);
		return g;
	}

	/// <summary>
	/// Returns the GameObject, not the Button, so callers that need the component call
	/// GetComponent&lt;Button&gt; on it.
	/// </summary>
	static GameObject button (string name, GameObject parent, Action onClick) {
		GameObject g = make (name, parent);
		g.AddComponent<Image> ();
		Button b = g.AddComponent<Button> ();
		if (onClick != null) b.onClick.AddListener (onClick);
		return g;
	}

	/// <summary>
	/// Returns the Text, not its GameObject, which is why the pack loop reads locked.gameObject.
	/// </summary>
	static Text text (string name, GameObject parent) => make (name, parent).AddComponent<Text> ();

	static void pulsate (GameObject g) => g.AddComponent<Pulsate> ().pulsateTo = new Vector3 (1.1f, 1.1f, 1.1f);

	// A prefab lives outside the scene, under its Resources name and tag.
	static GameObject prefab (string name) {
		GameObject g = make (name, null);
		// "Letter" gives the tag "letter" and "Answer" gives "answer".
		g.tag = name.ToLower ();
		// Once out of roots, neither Engine.all nor tag lookups reach the prefab, so its scripts
		// never get Start; only its Instantiate copies join the scene.
		Engine.roots.Remove (g);
		Resources.prefabs [name] = g;
		return g;
	}
}
