/*
 * Runs one screen of a letter puzzle: for the current level it reads the answer and a background
 * colour from an XML resource, builds fourteen shuffled letter tiles and one answer slot per
 * answer letter, and lets the player move tiles into slots and back. startGame or nextLevel must
 * call readXML before loadLevel, because loadLevel rebuilds everything from the word that readXML
 * sets. When every slot is filled, checkIfFinished compares the slots with the word and runs
 * either a shake animation or a win sequence, which pays coins and advances the saved level.
 * Coins, progress and ad counters live in PlayerPrefs, and hints spend those coins after a
 * confirmation popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;
using System;
using System.Globalization;
using System.Xml;

public class GameManager : MonoBehaviour {
	
	public GameObject icon;
	public GameObject wonAnim;
	public GameObject shopBg;
	public GameObject freeCoins;
	public GameObject coinsHolder;
	/// <summary>
	/// Current answer, upper-cased by loadLevel. A space splits it across the two answer lines.
	/// </summary>
	private string word;
	/// <summary>
	/// The fourteen tile letters: every letter of the word without spaces, padded with random
	/// filler letters and then shuffled.
	/// </summary>
	private List<string> letters;
	public GameObject upperLine;
	public GameObject bottomLine;
	public GameObject answerLine1;
	public GameObject answerLine2;
	public GameObject hintsLine;
	public GameObject wonLine;
	public GameObject wonCoins;
	public GameObject loading;
	public Text coinsCounter;
	/// <summary>
	/// Index of the answer slot that the next tapped tile fills. getNextFreeLetter keeps it at the
	/// lowest empty slot.
	/// </summary>
	private int cLetter;
	/// <summary>
	/// Set when no slot is empty. It blocks further tile taps until a slot is cleared.
	/// </summary>
	private bool wordIsFull;
	/// <summary>
	/// Set on a correct answer so that the hint buttons do nothing after the level is won.
	/// </summary>
	private bool gameIsFinished;
	private Color bgColor;
	private int level;
	private int generation;
	/// <summary>
	/// Highest level number in this generation. nextLevel compares the level against it.
	/// </summary>
	private int limit;
	
	// Use this for initialization
	void Start () {
		// The notification names match the handler methods below.
		NotificationCenter.DefaultCenter.AddObserver (this, "OnCoinsUpdated");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnCoinsAnimation");
	}
	
	void OnCoinsAnimation() {
		// Stopping by name affects only coroutines started by name, which is why every start of
		// freeCoinsDelay uses the string form.
		StopCoroutine ("freeCoinsDelay");
		coinsHolder.GetComponent<Pulsate> ().playAnim ();
		freeCoins.SetActive (false);
		StartCoroutine ("freeCoinsDelay");
	}

	IEnumerator freeCoinsDelay() {
		// After 60 seconds the free-coins button is shown only if a rewarded video is ready.
		// Otherwise another 60-second wait is chained.
		yield return new WaitForSeconds (60);
		if (getAdsManager ().videoAvailable ()) {
			freeCoins.SetActive(true);
			freeCoins.GetComponent<Pulsate>().playAnimEndless();
		} else {
			StartCoroutine ("freeCoinsDelay");
		}
	}
	
	public void getFreeCoins() {
		if (getAdsManager ().videoAvailable ()) {
			getAdsManager ().showVideo ();
		}
	}
	
	void OnCoinsUpdated() {
		updateCounter ();
	}
	
	public void startGame(int g, int l) {
		generation = g;
		limit = l;
		// Each generation saves its own progress under "gen_<g>_level" and starts at level 1 when
		// nothing is stored, so g = 2 reads "gen_2_level".
		level = PlayerPrefs.GetInt ("gen_" + generation + "_level", 1);
		freeCoins.SetActive(false);
		readXML ();
		loadLevel ();
	}

	public void loadLevel() {
		// Ads are prepared for every level so that a video or interstitial can be ready by the
		// time it is requested.
		getAdsManager ().prepareVideo ();
		getAdsManager ().prepareInterstitial ();
		updateCounter ();
		wonAnim.SetActive (false);
		wonCoins.SetActive (false);
		upperLine.SetActive (true);
		bottomLine.SetActive (true);
		hintsLine.SetActive (true);
		wonLine.SetActive (false);
		
		GameObject[] letter_items;
		// Tiles and slots left from the previous level are destroyed before new ones are built.
		letter_items = GameObject.FindGameObjectsWithTag ("letter");
		foreach (GameObject letter_item in letter_items) {
			Destroy (letter_item);
		}
		
		GameObject[] answer_items;
		answer_items = GameObject.FindGameObjectsWithTag ("answer");
		foreach (GameObject answer_item in answer_items) {
			Destroy (answer_item);
		}
		
		word = word.ToUpper ();
		
		// Order matters: fillLetters builds the list that fillHolders turns into tiles, and
		// lettersAnimation then reveals those tiles.
		fillLetters ();
		fillHolders ();
		StartCoroutine (lettersAnimation ());
		fillAnswer ();
		// Reset after the slots exist, so the first tap fills slot 0.
		cLetter = 0;
		wordIsFull = false;
		gameIsFinished = false;
		
		GetComponent<Image>().color = bgColor;
		setPokeState ("a");
		// The icon is requested in state "a" here, and playWonAnim switches it to state "b".
		scheduleHints ();
		
		StartCoroutine ("freeCoinsDelay");
	}
	
	public void nextLevel() {
		SoundManager.instance.playSound ("Sounds/click");
		// playWonAnim has already incremented the level, so with a limit of 50, winning level 50
		// makes the level 51 and returns to the previous screen.
		if (level <= limit) {
			readXML ();
			loadLevel();
		} else {
			goBack ();
		}
	}
	
	IEnumerator lettersAnimation () {
		// The tiles start hidden. After a first 0.1 s pause one position is revealed every 0.1 s,
		// so all fourteen appear in about 1.5 s.
		float appearTime = .1f;
		
		yield return new WaitForSeconds (appearTime);
		
		for (int i = 0; i < 14; i++) {
			GameObject letter = findLetterByPos(i);
			if (letter != null) {
				if (letter.activeInHierarchy) {
					letter.GetComponent<LetterModel>().item.SetActive(true);
					letter.GetComponent<LetterModel>().item.GetComponent<Pulsate>().playAnim();
				}
			}
			
			yield return new WaitForSeconds (appearTime);
		}
	}
	
	/// <summary>
	/// Slot positions run on across both lines. For "AB CD", the first line gets 0 and 1, letterPos
	/// is left at 1, and the second line gets 2 and 3. These match character indices in the word
	/// with its spaces removed.
	/// </summary>
	void fillAnswer() {
		string[] lines = word.Split(' ');
		string firstLine = lines [0];
		string secondLine = null;
		if (lines.Length > 1) {
			secondLine = lines [1];
		}
		int letterPos = 0;

		for (int i = 0; i < firstLine.ToCharArray().Count(); i++) {
			GameObject answer = (GameObject)Instantiate (Resources.Load ("Answer") as GameObject);
			answer.GetComponent<AnswerModel>().letterPos = i;
			answer.transform.parent = answerLine1.transform;
			answer.transform.localScale = new Vector3 (1, 1, 1);
			AddListenerAnswer (answer.GetComponent<Button> (), i);
			letterPos = i;
		}
		if (secondLine != null) {
			for (int i = 0; i < secondLine.ToCharArray().Count(); i++) {
				letterPos++;
				GameObject answer = (GameObject)Instantiate (Resources.Load ("Answer") as GameObject);
				answer.GetComponent<AnswerModel>().letterPos = letterPos;
				answer.transform.parent = answerLine2.transform;
				answer.transform.localScale = new Vector3 (1, 1, 1);
				AddListenerAnswer (answer.GetComponent<Button> (), letterPos);
			}
		}
	}
	
	void fillLetters() {
		letters = new List<string>();
		foreach (char letter in word.Replace(" ", string.Empty).ToCharArray()) {
			letters.Add(letter.ToString());
		}
		
		// Fillers are added only if they are not already in the list, so each filler differs from
		// the word's letters and from the other fillers. The loop ends once there are fourteen
		// letters.
		while (letters.Count != 14) {
			string rString = RandomString(1);
			if (!letters.Contains(rString)) {
				letters.Add(rString);
			}
		}

		this.shuffle (letters);
	}
	
	void fillHolders() {
		// Positions 0–6 go on the upper line and 7–13 on the bottom line. Each tile's visible item
		// stays hidden until lettersAnimation shows it.
		for (int i = 0; i < 7; i++) {
			GameObject letter = (GameObject)Instantiate(Resources.Load("Letter") as GameObject);
			letter.GetComponent<LetterModel>().letter = letters[i];
			letter.GetComponent<LetterModel>().letterPos = i;
			letter.transform.parent = upperLine.transform;
			letter.transform.localScale = new Vector3(1, 1, 1);
			AddListener(letter.GetComponent<LetterModel>().item.GetComponent<Button>(), i);
			letter.GetComponent<LetterModel>().item.SetActive(false);
		}
		
		for (int i = 7; i < 14; i++) {
			GameObject letter = (GameObject)Instantiate(Resources.Load("Letter") as GameObject);
			letter.GetComponent<LetterModel>().letter = letters[i];
			letter.GetComponent<LetterModel>().letterPos = i;
			letter.transform.parent = bottomLine.transform;
			letter.transform.localScale = new Vector3(1, 1, 1);
			AddListener(letter.GetComponent<LetterModel>().item.GetComponent<Button>(), i);
			letter.GetComponent<LetterModel>().item.SetActive(false);
		}
	}
	
	/// <summary>
	/// The lambda captures the pos parameter, so each button keeps its own position value and does
	/// not share the caller's loop variable.
	/// </summary>
	void AddListener (Button b, int pos)
	{
		b.onClick.AddListener (() => handleLetterClick (pos));
	}
	
	void AddListenerAnswer (Button b, int pos)
	{
		b.onClick.AddListener (() => handleAnswerClick (pos));
	}
	
	private string RandomString(int length)
	{
		// A fresh System.Random on every call. It returns a single uppercase A–Z letter when
		// length is 1.
		System.Random rnd = new System.Random();
		string letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		return new string(Enumerable.Repeat(letters, length).Select(s => s[rnd.Next(s.Length)]).ToArray());
	}
	
	/// <summary>
	/// Fisher–Yates shuffle driven by cryptographic random bytes, working from the end of the list
	/// towards the front.
	/// </summary>
	void shuffle<T>(IList<T> list)
	{
		RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();
		int n = list.Count;
		while (n > 1)
		{
			byte[] box = new byte[1];
			do provider.GetBytes(box);
			while (!(box[0] < n * (byte.MaxValue / n)));
			int k = (box[0] % n);
			n--;
			T value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}
	
	/// <summary>
	/// Places the tapped tile's letter in slot cLetter and records which tile it came from, so
	/// handleAnswerClick can give it back. It then hides and locks the tile, which stops it being
	/// placed twice.
	/// </summary>
	public void handleLetterClick(int pos) {
		if (!wordIsFull) {
			GameObject letter = findLetterByPos(pos);
			if (!letter.GetComponent<LetterModel>().lockedItem.activeInHierarchy) {
				SoundManager.instance.playSound ("Sounds/click");
				GameObject answer = findAnswerByPos(cLetter);
				string data = letter.GetComponent<LetterModel>().letter;
				answer.GetComponent<AnswerModel>().text = data;
				answer.GetComponent<AnswerModel>().updateState();
				answer.GetComponent<AnswerModel>().holdedLetter = pos;
				letter.GetComponent<LetterModel>().lockedItem.SetActive(true);
				letter.GetComponent<LetterModel>().item.SetActive(false);
				getNextFreeLetter();
			}
		}
	}
	
	/// <summary>
	/// Clearing a filled slot puts its tile back in play. getNextFreeLetter then points cLetter at
	/// the lowest empty slot, so the next tap fills this gap first if it is the earliest.
	/// </summary>
	public void handleAnswerClick(int pos) {
		GameObject answer = findAnswerByPos (pos);
		if (answer.GetComponent<AnswerModel> ().text.Length > 0) {
			SoundManager.instance.playSound ("Sounds/click");
			GameObject letter = findLetterByPos (answer.GetComponent<AnswerModel> ().holdedLetter);
			answer.GetComponent<AnswerModel> ().text = string.Empty;
			answer.GetComponent<AnswerModel> ().updateState ();
			letter.GetComponent<LetterModel> ().lockedItem.SetActive (false);
			letter.GetComponent<LetterModel> ().item.SetActive (true);
			getNextFreeLetter ();
			// An empty slot now exists, so a full word that was just judged wrong becomes editable
			// again and the icon returns to state "a".
			if (wordIsFull) {
				wordIsFull = false;
				setPokeState ("a");
			}
		}
	}
	
	/// <summary>
	/// Scans the slots in order, one per letter of the word without spaces. When none is empty it
	/// marks the word as full and triggers the answer check.
	/// </summary>
	void getNextFreeLetter() {
		bool hasFree = false;
		for (int x = 0; x < word.Replace(" ", string.Empty).ToCharArray().Count(); x++) {
			GameObject answer = findAnswerByPos(x);
			if (answer.GetComponent<AnswerModel>().text.Length == 0) {
				hasFree = true;
				cLetter = x;
				break;
			}
		}
		
		if (!hasFree) {
			wordIsFull = true;
			checkIfFinished();
		}
	}
	
	/// <summary>
	/// Searches every "letter"-tagged object on each call and returns null when no tile has that
	/// position.
	/// </summary>
	private GameObject findLetterByPos(int pos) {
		GameObject[] letter_items;
		letter_items = GameObject.FindGameObjectsWithTag ("letter");
		foreach (GameObject letter_item in letter_items) {
			if (pos == letter_item.GetComponent<LetterModel>().letterPos) {
				return letter_item;
			}
		}
		
		return null;
	}
	
	private GameObject findAnswerByPos(int pos) {
		GameObject[] answer_items;
		answer_items = GameObject.FindGameObjectsWithTag ("answer");
		foreach (GameObject answer_item in answer_items) {
			if (pos == answer_item.GetComponent<AnswerModel>().letterPos) {
				return answer_item;
			}
		}
		
		return null;
	}
	
	private void updateCounter() {
		// A player with no saved coins is shown 150, the same default used wherever coins are
		// read.
		coinsCounter.text = PlayerPrefs.GetInt ("coins", 150) + string.Empty;
	}
	
	public void goBack() {
		SoundManager.instance.playSound ("Sounds/click");
		gameObject.SetActive (false);
	}
	
	public void showShop() {
		SoundManager.instance.playSound ("Sounds/click");
		shopBg.SetActive (true);
		shopBg.GetComponent<ShopManager> ().playAnim ();
		gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Joins the slot texts in position order and compares them with the word, spaces removed,
	/// ignoring case.
	/// </summary>
	void checkIfFinished() {
		string full = string.Empty;
		for (int x = 0; x < word.Replace(" ", string.Empty).ToCharArray().Count(); x++) {
			GameObject answer = findAnswerByPos(x);
			full += answer.GetComponent<AnswerModel>().text;
		}
		
		if (full.ToLower () != word.Replace(" ", string.Empty).ToLower()) {
			StartCoroutine (playWrongAnim ());
		} else {
			gameIsFinished = true;
			StartCoroutine(playWonAnim ());
		}
	}

	/// <summary>
	/// Expects at least six hex digits with no prefix. For example, "FF8800" gives red 255, green
	/// 136, blue 0, and alpha is always opaque.
	/// </summary>
	Color HexToColor(string hex)
	{
		byte r = byte.Parse(hex.Substring(0,2), NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), NumberStyles.HexNumber);
		return new Color32(r,g,b, 255);
	}
	
	IEnumerator playWrongAnim() {
		SoundManager.instance.playSound ("Sounds/wrong");
		float moveTime = .08f;
		float moveDist = 15f;
		// Eight 0.08 s moves shake the icon: +15, −30, +30, −15, then the same again. Each move is
		// relative to the icon's current position, so the offsets sum to zero.
		LeanTween.moveLocalX (icon, icon.transform.localPosition.x + moveDist, moveTime).setEase (LeanTweenType.easeOutBack);
		yield return new WaitForSeconds (moveTime);
		
		LeanTween.moveLocalX (icon, icon.transform.localPosition.x - moveDist * 2, moveTime).setEase (LeanTweenType.easeOutBack);
		yield return new WaitForSeconds (moveTime);
		
		LeanTween.moveLocalX (icon, icon.transform.localPosition.x + moveDist * 2, moveTime).setEase (LeanTweenType.easeOutBack);
		yield return new WaitForSeconds (moveTime);
		
		LeanTween.moveLocalX (icon, icon.transform.localPosition.x - moveDist, moveTime).setEase (LeanTweenType.easeOutBack);
		yield return new WaitForSeconds (moveTime);
		
		LeanTween.moveLocalX (icon, icon.transform.localPosition.x + moveDist, moveTime).setEase (LeanTweenType.easeOutBack);
		yield return new WaitForSeconds (moveTime);
		
		LeanTween.moveLocalX (icon, icon.transform.localPosition.x - moveDist * 2, moveTime).setEase (LeanTweenType.easeOutBack);
		yield return new WaitForSeconds (moveTime);
		
		LeanTween.moveLocalX (icon, icon.transform.localPosition.x + moveDist * 2, moveTime).setEase (LeanTweenType.easeOutBack);
		yield return new WaitForSeconds (moveTime);
		
		LeanTween.moveLocalX (icon, icon.transform.localPosition.x - moveDist, moveTime).setEase (LeanTweenType.easeOutBack);
		yield return new WaitForSeconds (moveTime);

		int wrongNumber = PlayerPrefs.GetInt ("wrongCount", 0);
		wrongNumber++;
		// An interstitial is shown every N wrong answers. With an interval of 3, the count goes 1,
		// 2, then 3 % 3 == 0, so the ad shows and the count restarts at 0.
		if (wrongNumber % getAdsManager ().getWrongAnswerInterval () == 0) {
			wrongNumber = 0;
			getAdsManager ().showInterstitial ();
		}
		PlayerPrefs.SetInt ("wrongCount", wrongNumber);
		PlayerPrefs.Save ();
	}
	
	IEnumerator playWonAnim() {
		SoundManager.instance.playSound ("Sounds/bonus");
		for (int i = 0; i < word.Replace(" ", string.Empty).ToCharArray().Count(); i++) {
			GameObject answer = findAnswerByPos(i);
			// Answer slots are disabled so the solved word cannot be taken apart during the win
			// screen.
			answer.GetComponent<Button>().enabled = false;
			answer.GetComponent<Image>().color = Color.clear;	
		}
		
		upperLine.SetActive (false);
		bottomLine.SetActive (false);
		hintsLine.SetActive (false);
		setPokeState ("b");
		
		float scaleTime = .4f;
		float fadeTime = .3f;
		
		wonAnim.SetActive (true);
		// The win badge grows from a tenth of its size to full size over 0.4 s. Only after that
		// does it fade and the win line appear.
		wonAnim.transform.localScale = new Vector3(.1f, .1f, .1f);
		LeanTween.scale (wonAnim, new Vector3(1, 1, 1), scaleTime);
		
		yield return new WaitForSeconds (scaleTime);
		
		wonAnim.GetComponent<Image> ().CrossFadeAlpha (0, fadeTime, false);
		wonLine.SetActive (true);
		wonCoins.SetActive (true);
		
		int coins = PlayerPrefs.GetInt ("coins", 150);
		// Each win pays 25 coins.
		coins += 25;
		PlayerPrefs.SetInt ("coins", coins);
		PlayerPrefs.Save ();
		NotificationCenter.DefaultCenter.PostNotification(this, "OnCoinsUpdated");
		OnCoinsAnimation();
		
		int wonNumber = PlayerPrefs.GetInt ("wonCount", 0);
		wonNumber++;
		// Same every-N rule as the wrong-answer counter, using the win interval.
		if (wonNumber % getAdsManager ().getWonInterval () == 0) {
			wonNumber = 0;
			getAdsManager ().showInterstitial ();
		}
		PlayerPrefs.SetInt ("wonCount", wonNumber);
		
		// The level is advanced and saved here, so nextLevel's readXML loads the following level.
		level++;
		PlayerPrefs.SetInt ("gen_" + generation + "_level", level);
		PlayerPrefs.Save ();
	}

	void setPokeState(string state) {
		StartCoroutine (loadImage (state));
	}

	IEnumerator loadImage(string state) {
		// The icon stays transparent until the sprite is ready.
		icon.GetComponent<Image> ().color = Color.clear;
		AssetBundle bundle = getAssetBundle ();
		// Polls every 0.01 s, showing the loading indicator, until the asset bundle is available.
		while (bundle == null) {
			loading.SetActive(true);
			bundle = getAssetBundle ();
			yield return new WaitForSeconds(0.01f);
		}
		
		// The texture name combines generation, level and state. Generation 1, level 3 and state
		// "a" give "logos_lv_1_3a". Loading is retried every 0.01 s until it returns a texture.
		Texture2D txt = bundle.LoadAsset<Texture2D>("logos_lv_" + generation + "_" + level + state);
		while (txt == null) {
			txt = bundle.LoadAsset<Texture2D>("logos_lv_" + generation + "_" + level + state);
			yield return new WaitForSeconds(0.01f);
		}
		
		loading.SetActive (false);
		icon.GetComponent<Image> ().color = Color.white;
		// Builds a sprite from the whole texture with a centred pivot.
		Sprite sp = Sprite.Create (txt, new Rect (0, 0, txt.width, txt.height), new Vector2 (.5f, .5f));
		if (sp != null) {
			icon.GetComponent<Image> ().sprite = sp;
		} else {
			StartCoroutine(loadImage(state));
		}
	}
	
	private IEnumerator captureScreen() {
		var epochStart = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
		// Seconds since a fixed UTC point are used only to make each screenshot file name unique.
		double timestamp = (System.DateTime.UtcNow - epochStart).TotalSeconds;
		string screenPath = Application.persistentDataPath+"/screenshot_"+timestamp+".png";
		Application.CaptureScreenshot ("screenshot_" + timestamp + ".png");
		// The screenshot is written asynchronously, so sharing waits until the file exists under
		// persistentDataPath.
		while (!System.IO.File.Exists(screenPath)) {
			yield return new WaitForSeconds (0.01f);
		}
		
		SFShare.ShowNativeShare(screenPath, "I've just guessed " + word + " in Logos Guru game!", GameConstants.gPlayLink);
	}
	
	public void revealHint() {
		if (!gameIsFinished) {
			SoundManager.instance.playSound ("Sounds/click");
			int price = 50;
			int coins = PlayerPrefs.GetInt ("coins", 150);
			// Only checks that the player can afford the price. The coins are deducted in
			// performReveal after confirmation. With 60 coins the popup opens, and with 40 the
			// shop opens.
			if (coins - price >= 0) {
				PopupManager.instance.showMultiPopup("Reveal Hint", "Would you like to reveal correct letter for " + price + " Coins?", () => {
					performReveal();
				}, () => {
					//STAY
				});
				
			} else {
				showShop();
			}
		}
	}
	
	public void removeHint() {
		if (!gameIsFinished) {
			SoundManager.instance.playSound ("Sounds/click");
			int price = 50;
			int coins = PlayerPrefs.GetInt ("coins", 150);
			if (coins - price >= 0) {
				PopupManager.instance.showMultiPopup("Remove Hint", "Would you like to remove unnecessary letters for " + price + " Coins?", () => {
					performRemove();
				}, () => {
					//STAY
				});
				
			} else {
				showShop();
			}
		}
	}
	
	public void skipHint() {
		if (!gameIsFinished) {
			SoundManager.instance.playSound ("Sounds/click");
			int price = 100;
			int coins = PlayerPrefs.GetInt ("coins", 150);
			// Skipping costs 100, so at least 100 coins are needed before the popup is offered.
			if (coins - price >= 0) {
				PopupManager.instance.showMultiPopup("Skip Hint", "Would you like to skip this logo for " + price + " Coins?", () => {
					performSkip();
				}, () => {
					//STAY
				});
				
			} else {
				showShop();
			}
		}
	}
	
	private void OnRevealClose(MNDialogResult result) {
		switch (result) {
		case MNDialogResult.YES:
			break;
		case MNDialogResult.NO:
			break;
		}
	}
	
	private void OnRemoveClose(MNDialogResult result) {
		switch (result) {
		case MNDialogResult.YES:
			break;
		case MNDialogResult.NO:
			break;
		}
	}
	
	/// <summary>
	/// Walks tiles 0–13 in position order and locks up to two free tiles whose letter is not in the
	/// word. Tiles already placed or removed are skipped.
	/// </summary>
	private void performRemove() {
		int toRemove = 2;
		for (int i = 0; i < 14; i++) {
			GameObject letter = findLetterByPos(i);
			if (!letter.GetComponent<LetterModel>().lockedItem.activeInHierarchy) {
				if (toRemove != 0) {
					if (!word.Replace(" ", string.Empty).ToUpper().Contains(letter.GetComponent<LetterModel>().letter)) {
						letter.GetComponent<LetterModel>().lockedItem.SetActive(true);
						letter.GetComponent<LetterModel>().item.SetActive(false);
						toRemove--;
					}
				} else {
					break;
				}
			}
		}
		
		// Nothing removed means no charge. Removing one or two tiles costs the full 50.
		if (toRemove == 2) {
			PopupManager.instance.showSinglePopup("Remove Hint", "No more letters to remove.");
		} else {
			int coins = PlayerPrefs.GetInt ("coins", 150);
			coins -= 50;
			PlayerPrefs.SetInt ("coins", coins);
			PlayerPrefs.Save ();
			NotificationCenter.DefaultCenter.PostNotification(this, "OnCoinsUpdated");
			OnCoinsAnimation();
		}
	}
	
	/// <summary>
	/// Fills one random empty slot with its correct letter. The slot's button is disabled and its
	/// image cleared, so the revealed letter cannot be taken back.
	/// </summary>
	private void performReveal() {
		bool revealDone = false;
		
		// The wordIsFull guard means at least one slot is empty, so the random retry loop below
		// can always finish.
		if (!wordIsFull) {
			while (!revealDone) {
				int rnd = UnityEngine.Random.Range(0, word.Replace(" ", string.Empty).Length);
				GameObject answer = findAnswerByPos(rnd);
				if (answer.GetComponent<AnswerModel>().text.Length == 0) {
					answer.GetComponent<Button>().enabled = false;
					answer.GetComponent<AnswerModel>().text = word.Replace(" ", string.Empty).ToCharArray()[rnd].ToString();
					answer.GetComponent<AnswerModel>().updateState();
					answer.GetComponent<Image>().color = Color.clear;
					// Locks the first tile carrying the revealed letter that is not already placed or
					// removed, so it cannot be placed again.
					for (int i = 0; i < 14; i++) {
						GameObject letter = findLetterByPos(i);
						if (!letter.GetComponent<LetterModel>().lockedItem.activeInHierarchy && letter.GetComponent<LetterModel>().letter.ToUpper() == word.Replace(" ", string.Empty).ToCharArray()[rnd].ToString().ToUpper()) {
							letter.GetComponent<LetterModel>().lockedItem.SetActive(true);
							letter.GetComponent<LetterModel>().item.SetActive(false);
							break;
						}
					}
					
					revealDone = true;
					// If the reveal filled the last empty slot, this call also runs the answer
					// check.
					getNextFreeLetter();
				}
			}
			
			if (revealDone) {
				int coins = PlayerPrefs.GetInt ("coins", 150);
				coins -= 50;
				PlayerPrefs.SetInt ("coins", coins);
				PlayerPrefs.Save ();
				NotificationCenter.DefaultCenter.PostNotification(this, "OnCoinsUpdated");
				OnCoinsAnimation();
			}
		} else {
			PopupManager.instance.showSinglePopup("Reveal Hint", "No more letters to reveal.");
		}
	}
	
	/// <summary>
	/// Writes the correct letter into every slot and charges 100. It goes straight to the win
	/// sequence without running checkIfFinished.
	/// </summary>
	private void performSkip() {
		for (int x = 0; x < word.Replace(" ", string.Empty).ToCharArray().Count(); x++) {
			GameObject answer = findAnswerByPos(x);
			answer.GetComponent<AnswerModel>().text = word.Replace(" ", string.Empty).ToCharArray()[x].ToString().ToUpper();
			answer.GetComponent<AnswerModel>().updateState();
		}
		
		int coins = PlayerPrefs.GetInt ("coins", 150);
		coins -= 100;
		PlayerPrefs.SetInt ("coins", coins);
		PlayerPrefs.Save ();
		NotificationCenter.DefaultCenter.PostNotification(this, "OnCoinsUpdated");
		OnCoinsAnimation();
		StartCoroutine (playWonAnim ());
	}
	
	private void OnSkipClose(MNDialogResult result) {
		switch (result) {
		case MNDialogResult.YES:
			performSkip();
			break;
		case MNDialogResult.NO:
			break;
		}
	}
	
	public void showShare() {
		SoundManager.instance.playSound ("Sounds/click");
		StartCoroutine (captureScreen ());
	}
	
	public AdsManager getAdsManager() {
		// Looks up the ads object by tag on every call rather than caching it.
		return GameObject.FindGameObjectWithTag ("ads").GetComponent<AdsManager> ();
	}
	
	public AssetBundle getAssetBundle() {
		return GameObject.FindGameObjectWithTag ("asset").GetComponent<AssetManager> ().assetBundle;
	}
	
	public void scheduleHints() {
	}
	
	/// <summary>
	/// Returns the next date that falls on the given weekday, or start itself if it already
	/// matches. For example, starting on a Friday and asking for Monday adds 3 days.
	/// </summary>
	public static DateTime GetNextWeekday(DateTime start, DayOfWeek day)
	{
		// The (... + 7) % 7 ensures we end up with a value in the range [0, 6]
		int daysToAdd = ((int) day - (int) start.DayOfWeek + 7) % 7;
		
		return start.AddDays (daysToAdd);
	}

	/// <summary>
	/// Loads "XML/level&lt;generation&gt;" and reads node "levels/level&lt;level&gt;". Generation
	/// 2, level 5 reads "levels/level5" from "XML/level2".
	/// </summary>
	public void readXML() {
		TextAsset textAsset = Resources.Load<TextAsset>("XML/level"+generation);
		if (textAsset != null) {
			XmlDocument xmlDoc = new XmlDocument(); 
			xmlDoc.LoadXml(textAsset.text);
			XmlNode data = xmlDoc.SelectSingleNode("levels/level" + level);
			// If the resource or the level node is missing, word and bgColor keep the values from
			// the previous level.
			if (data != null) {
				word = data.SelectSingleNode("poke").InnerText;
				bgColor = HexToColor(data.SelectSingleNode("bg").InnerText);
			}
		}
	}
}
