/*
 * Drives the level-select screen for six generation buttons, each unlocked, priced and started
 * through values kept in PlayerPrefs. Start wires every button to goToGame and paints its lock
 * state with checkPacks, and playAnim refreshes the coin text and reveals the buttons one by one.
 * goToGame does one of three things: it offers a reset for a completed generation, starts the game
 * screen, or asks the player to buy an unlock. A purchase writes the new coin total, posts
 * OnCoinsUpdated and repaints the buttons through checkPacks. The shared keys are gen_N_unlocked,
 * gen_N_level and coins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SimpleJSON;

public class GenerationManager : MonoBehaviour {

    /// <summary>
    /// Each genN object must carry Button, Image, GenerationModel and Pulsate components, because
    /// Start, checkPacks and introAnimation fetch all of them from it.
    /// </summary>
    public GameObject gen1;
    public GameObject gen2;
    public GameObject gen3;
    public GameObject gen4;
    public GameObject gen5;
    public GameObject gen6;

    /// <summary>
    /// Shows the coins value from PlayerPrefs and is rewritten only by updateCounter.
    /// </summary>
    public Text coinsCounter;


    /// <summary>
    /// showShop activates this object and then calls ShopManager.playAnim on it.
    /// </summary>
    public GameObject shopBg;

    /// <summary>
    /// goToGame activates this object just before it calls GameManager.startGame.
    /// </summary>
    public GameObject gameBg;


	void Start () {
	    // Registers for the OnCoinsUpdated name. goToGame posts the same name after a purchase,
	    // and it is also the name of the private method that refreshes the counter.
	    NotificationCenter.DefaultCenter.AddObserver(this, "OnCoinsUpdated");

        // The lambdas read GenerationModel at click time, so any generationId and limit set on a
        // button after Start are still the values passed to goToGame.
        gen1.GetComponent<Button>().onClick.AddListener(() => {
            goToGame(gen1.GetComponent<GenerationModel>().generationId, gen1.GetComponent<GenerationModel>().limit);
        });

        gen2.GetComponent<Button>().onClick.AddListener(() =>
        {
            goToGame(gen2.GetComponent<GenerationModel>().generationId, gen2.GetComponent<GenerationModel>().limit);
        });

        gen3.GetComponent<Button>().onClick.AddListener(() =>
        {
            goToGame(gen3.GetComponent<GenerationModel>().generationId, gen3.GetComponent<GenerationModel>().limit);
        });

        gen4.GetComponent<Button>().onClick.AddListener(() =>
        {
            goToGame(gen4.GetComponent<GenerationModel>().generationId, gen4.GetComponent<GenerationModel>().limit);
        });

        gen5.GetComponent<Button>().onClick.AddListener(() =>
        {
            goToGame(gen5.GetComponent<GenerationModel>().generationId, gen5.GetComponent<GenerationModel>().limit);
        });

        gen6.GetComponent<Button>().onClick.AddListener(() =>
        {
            goToGame(gen6.GetComponent<GenerationModel>().generationId, gen6.GetComponent<GenerationModel>().limit);
        });

        // Paints the lock state once at startup. introAnimation paints it again each time the
        // screen is shown.
        checkPacks();
	}

    /// <summary>
    /// Each block reads gen_N_unlocked. A value of 0 means locked: the lock overlay is shown and
    /// the plain b_lv_N sprites are used. Any other value hides the overlay and switches both the
    /// normal and pressed sprites to the _unlocked variants.
    /// </summary>
    public void checkPacks() {
        // Generation 1 defaults to 1 here, so with no saved key it paints as unlocked. The other
        // generations default to 0 and paint as locked.
        if (PlayerPrefs.GetInt("gen_1_unlocked", 1) == 0){
            gen1.GetComponent<GenerationModel>().lockedHolder.SetActive(true);

            // A new SpriteState leaves the highlighted and disabled sprites unset, so only the
            // pressed sprite takes effect.
            SpriteState gen1SS = new SpriteState();
            gen1SS.pressedSprite = Resources.Load<Sprite>("UI/b_lv_1_h");
            gen1.GetComponent<Button>().spriteState = gen1SS;
            gen1.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_lv_1");
        } else {
            gen1.GetComponent<GenerationModel>().lockedHolder.SetActive(false);

            SpriteState gen1SS = new SpriteState();
            gen1SS.pressedSprite = Resources.Load<Sprite>("UI/b_lv_1_unlocked_h");
            gen1.GetComponent<Button>().spriteState = gen1SS;
            gen1.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_lv_1_unlocked");
        }

        if (PlayerPrefs.GetInt("gen_2_unlocked", 0) == 0){
            gen2.GetComponent<GenerationModel>().lockedHolder.SetActive(true);

            SpriteState gen2SS = new SpriteState();
            gen2SS.pressedSprite = Resources.Load<Sprite>("UI/b_lv_2_h");
            gen2.GetComponent<Button>().spriteState = gen2SS;
            gen2.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_lv_2");
        }
        else {
            gen2.GetComponent<GenerationModel>().lockedHolder.SetActive(false);

            SpriteState gen2SS = new SpriteState();
            gen2SS.pressedSprite = Resources.Load<Sprite>("UI/b_lv_2_unlocked_h");
            gen2.GetComponent<Button>().spriteState = gen2SS;
            gen2.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_lv_2_unlocked");
        }

        if (PlayerPrefs.GetInt("gen_3_unlocked", 0) == 0){
            gen3.GetComponent<GenerationModel>().lockedHolder.SetActive(true);

            SpriteState gen3SS = new SpriteState();
			gen3SS.pressedSprite = Resources.Load<Sprite>("UI/b_lv_3_h");
			gen3.GetComponent<Button>().spriteState = gen3SS;
            gen3.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_lv_3");
        }
        else {
            gen3.GetComponent<GenerationModel>().lockedHolder.SetActive(false);

            SpriteState gen3SS = new SpriteState();
            gen3SS.pressedSprite = Resources.Load<Sprite>("UI/b_lv_3_unlocked_h");
            gen3.GetComponent<Button>().spriteState = gen3SS;
            gen3.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_lv_3_unlocked");
        }

        if (PlayerPrefs.GetInt("gen_4_unlocked", 0) == 0){
            gen4.GetComponent<GenerationModel>().lockedHolder.SetActive(true);

            SpriteState gen4SS = new SpriteState();
            gen4SS.pressedSprite = Resources.Load<Sprite>("UI/b_lv_4_h");
            gen4.GetComponent<Button>().spriteState = gen4SS;
            gen4.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_lv_4");
        }
        else {
            gen4.GetComponent<GenerationModel>().lockedHolder.SetActive(false);

            SpriteState gen4SS = new SpriteState();
            gen4SS.pressedSprite = Resources.Load<Sprite>("UI/b_lv_4_unlocked_h");
            gen4.GetComponent<Button>().spriteState = gen4SS;
            gen4.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_lv_4_unlocked");
        }

        if (PlayerPrefs.GetInt("gen_5_unlocked", 0) == 0){
            gen5.GetComponent<GenerationModel>().lockedHolder.SetActive(true);

            SpriteState gen5SS = new SpriteState();
            gen5SS.pressedSprite = Resources.Load<Sprite>("UI/b_lv_5_h");
            gen5.GetComponent<Button>().spriteState = gen5SS;
            gen5.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_lv_5");
        }
        else {
            gen5.GetComponent<GenerationModel>().lockedHolder.SetActive(false);
            
            SpriteState gen5SS = new SpriteState();
            gen5SS.pressedSprite = Resources.Load<Sprite>("UI/b_lv_5_unlocked_h");
            gen5.GetComponent<Button>().spriteState = gen5SS;
            gen5.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_lv_5_unlocked");
        }

        if (PlayerPrefs.GetInt("gen_6_unlocked", 0) == 0){
            gen6.GetComponent<GenerationModel>().lockedHolder.SetActive(true);

            SpriteState gen6SS = new SpriteState();
            gen6SS.pressedSprite = Resources.Load<Sprite>("UI/b_lv_6_h");
            gen6.GetComponent<Button>().spriteState = gen6SS;
            gen6.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_lv_6");
        }
        else {
            gen6.GetComponent<GenerationModel>().lockedHolder.SetActive(false);
            
            SpriteState gen6SS = new SpriteState();
            gen6SS.pressedSprite = Resources.Load<Sprite>("UI/b_lv_6_unlocked_h");
            gen6.GetComponent<Button>().spriteState = gen6SS;
            gen6.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_lv_6_unlocked");
        }
    }

    /// <summary>
    /// This is the callback for the notification registered in Start. It only refreshes the counter
    /// text.
    /// </summary>
    private void OnCoinsUpdated() {
        updateCounter();
    }

    /// <summary>
    /// Used when the screen is opened. It refreshes the coin text before the staggered reveal
    /// starts.
    /// </summary>
    public void playAnim() {
        updateCounter();
        StartCoroutine(introAnimation());
    }

    private void updateCounter() {
        // 150 is the total shown when no coins key has been saved yet. It matches the default used
        // by the purchase check in goToGame.
        coinsCounter.text = PlayerPrefs.GetInt("coins", 150) + "";
    }

    /// <summary>
    /// Hiding all six buttons and then enabling them with 0.15 second gaps makes them pop in one
    /// after another. With six waits, the coroutine ends about 0.9 seconds after it starts.
    /// </summary>
    IEnumerator introAnimation() {
        // Repaints the lock state so that purchases made since the last visit are shown before the
        // buttons appear.
        checkPacks();
        gen1.SetActive(false);
        gen2.SetActive(false);
        gen3.SetActive(false);
        gen4.SetActive(false);
        gen5.SetActive(false);
        gen6.SetActive(false);

        float animTime = 0.15f;
        gen1.SetActive(true);
        gen1.GetComponent<Pulsate>().playAnim();
        yield return new WaitForSeconds(animTime);

        gen2.SetActive(true);
        gen2.GetComponent<Pulsate>().playAnim();
        yield return new WaitForSeconds(animTime);

        gen3.SetActive(true);
        gen3.GetComponent<Pulsate>().playAnim();
        yield return new WaitForSeconds(animTime);

        gen4.SetActive(true);
        gen4.GetComponent<Pulsate>().playAnim();
        yield return new WaitForSeconds(animTime);

        gen5.SetActive(true);
        gen5.GetComponent<Pulsate>().playAnim();
        yield return new WaitForSeconds(animTime);

        gen6.SetActive(true);
        gen6.GetComponent<Pulsate>().playAnim();
        yield return new WaitForSeconds(animTime);
    }

    public void goBack() {
        SoundManager.instance.playSound("Sounds/click");
        // Only this screen is hidden. Whatever was beneath it stays as it was.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Checks three cases in order: a completed generation gets a reset prompt, an unlocked one
    /// starts at once, and any other one gets a purchase prompt.
    /// </summary>
    public void goToGame(int generation, int limit) {
        // Example: with limit 10, a saved gen_3_level of 11 counts as completed and opens the
        // reset prompt, while a saved 10 falls through to the normal start.
        if (PlayerPrefs.GetInt("gen_" + generation + "_level", 1) > limit) {
            PopupManager.instance.showMultiPopup("Level " + generation, "Level " + generation+ " already completed. Would you like to reset it?", () => {
                // Setting the level back to 1 before startGame makes the game begin from its first
                // level.
                PlayerPrefs.SetInt("gen_" + generation + "_level", 1);
                PlayerPrefs.Save();


                gameBg.SetActive(true);
                gameBg.GetComponent<GameManager>().startGame(generation, limit);
            }, () => {});

            // Returning here skips the click sound and the unlock check, so a completed generation
            // is never offered for purchase.
            return;
        }

        SoundManager.instance.playSound("Sounds/click");

        // Generation 1 is playable whatever its saved flag says. The others need gen_N_unlocked to
        // equal 1.
        if (generation == 1 || PlayerPrefs.GetInt("gen_" + generation + "_unlocked", 0) == 1) {
            gameBg.SetActive(true);
            gameBg.GetComponent<GameManager>().startGame(generation, limit);
			return;
		} else {
            // The same price applies to every generation.
            int costInCoins = 250;
            PopupManager.instance.showMultiPopup("Level " + generation, "Would you like to unlock Level " + generation + " for " + costInCoins + " Coins?", () => {
                int coins = PlayerPrefs.GetInt("coins", 150);

                // Example: 300 coins leaves 50 and unlocks the generation. 200 coins would go to
                // minus 50, so nothing is spent and the shop opens instead.
                if (coins - costInCoins >= 0) {
                    PlayerPrefs.SetInt("gen_" + generation + "_unlocked", 1);
                    coins -= costInCoins;
                    PlayerPrefs.SetInt("coins", coins);
                    PlayerPrefs.Save();
                    // Posting the notification lets the counter pick up the reduced total.
                    // checkPacks then swaps this button to its unlocked look.
                    NotificationCenter.DefaultCenter.PostNotification(this, "OnCoinsUpdated");

                    checkPacks();
                }
                else {
                    showShop();
                }
            }, () => {});
		}
    }

    /// <summary>
    /// Packs the unlock flags of generations 2 to 6 into one comma-separated string, for example
    /// 1,0,0,0,0, and passes it to KeyChainBinding under a fixed key.
    /// </summary>
    public void iosSaveProgress() {
        string data = PlayerPrefs.GetInt("gen_2_unlocked", 0) + ","
            + PlayerPrefs.GetInt("gen_3_unlocked", 0) + ","
            + PlayerPrefs.GetInt("gen_4_unlocked", 0) + ","
            + PlayerPrefs.GetInt("gen_5_unlocked", 0) + ","
            + PlayerPrefs.GetInt("gen_6_unlocked", 0);

        KeyChainBinding.SetKeyChainData("logosguru", data);
    }

    /// <summary>
    /// goToGame calls this when the coins do not cover an unlock. It is also public, so other
    /// callers can open the shop.
    /// </summary>
    public void showShop(){
        SoundManager.instance.playSound("Sounds/click");
        shopBg.SetActive(true);
        shopBg.GetComponent<ShopManager>().playAnim();
    }
}
