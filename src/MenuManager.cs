/*
 * Runs the main menu: it sets up the Facebook SDK, plays a staged intro for the logo and buttons,
 * and, once the intro ends, fetches a remote config that sets ad intervals and may offer coins for
 * a review. The sound toggle keeps its state in the soundEnabled key. The play button opens the
 * generation screen through GenerationManager.playAnim. All ad work goes through the AdsManager
 * found on the object tagged ads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Facebook.Unity;

using SimpleJSON;

public class MenuManager : MonoBehaviour {
    
    public GameObject soundButton;
    public GameObject logo;
    public GameObject rateButton;
    public GameObject playButton;

	public Canvas canvas;

    public GameObject generationScreen;

	void Awake () {
		// The SDK is initialized if it has not been yet. If it already has, the app is only
		// activated.
		if (!FB.IsInitialized)
		{
			// Initialize the Facebook SDK
			FB.Init(null);
		}
		else
		{
			FB.ActivateApp();
		}
	}
	
	void Start () {
        Application.targetFrameRate = 60;

        StartCoroutine(introAnimation());
        checkSoundState();
	}

    /// <summary>
    /// The stages run in sequence: the logo slides in over 0.5 s, the play button slides in over
    /// 0.6 s, and then the rate and sound buttons grow from zero scale over 0.25 s. That is about
    /// 1.35 s in total before the play button starts pulsating.
    /// </summary>
    IEnumerator introAnimation() {
        float logoAnim = 0.5f;
        float buttonTime = 0.6f;
        float scaleTime = 0.25f;

        float canvasW = canvas.GetComponent<RectTransform>().sizeDelta.x;

        float logoStartPos = logo.GetComponent<RectTransform>().localPosition.y;

		soundButton.transform.localScale = new Vector3 (0, 0, 0);

		rateButton.transform.localScale = new Vector3 (0, 0, 0);

		// The logo starts from its mirrored y position and the play button starts one canvas width
		// off to the left. The tweens then move the logo back to the position saved above and the
		// play button to x 0.
		logo.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -logo.GetComponent<RectTransform> ().anchoredPosition.y);
		playButton.transform.localPosition = new Vector2(-canvasW, playButton.transform.localPosition.y);

        LeanTween.moveLocal(logo, new Vector2(0, logoStartPos), logoAnim).setEase(LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(logoAnim);

        LeanTween.moveLocalX(playButton, 0, buttonTime).setEase(LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(buttonTime);

		LeanTween.scale(rateButton, new Vector3 (1, 1, 1), scaleTime);
		LeanTween.scale(soundButton, new Vector3 (1, 1, 1), scaleTime);

        yield return new WaitForSeconds(scaleTime);

        playButton.GetComponent<Pulsate>().playAnim();

        // The config fetch and ad preloading wait until the intro has finished, so any review
        // popup appears over a fully shown menu.
        StartCoroutine(checkConfig());
        getAdsManager().prepareVideo();
        getAdsManager().prepareInterstitial();
    }

    public void clickPlay() {
		SoundManager.instance.playSound("Sounds/click");
        generationScreen.SetActive(true);
        generationScreen.GetComponent<GenerationManager>().playAnim();
    }

    private void checkSoundState() {
        // A missing key counts as sound on.
        if (PlayerPrefs.GetInt("soundEnabled", 1) == 1) {
            soundButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_sound_on");
        } else {
            soundButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_sound_off"); 
        }
    }

    /// <summary>
    /// Flips soundEnabled between 1 and 0 and shows the sprite for the new state. The click sound
    /// is played before the flip.
    /// </summary>
    public void updateSound() {
		SoundManager.instance.playSound ("Sounds/click");		
        if (PlayerPrefs.GetInt("soundEnabled", 1) == 1) {
            soundButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_sound_off");
            PlayerPrefs.SetInt("soundEnabled", 0);
            PlayerPrefs.Save();
        } else {
            soundButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_sound_on"); 
            PlayerPrefs.SetInt("soundEnabled", 1);
            PlayerPrefs.Save();
        }
    }

    public AdsManager getAdsManager()
    {
        // The object is looked up on every call, so the scene must contain an object tagged ads
        // with an AdsManager whenever this runs.
        return GameObject.FindGameObjectWithTag("ads").GetComponent<AdsManager>();
    }

    IEnumerator checkConfig() {
        string url = "http://api.gameconfig.example/getLGConfig.php";
        WWW www = new WWW(url);
        yield return www;

        // On a network error nothing is applied and no launch is counted, but the request is still
        // disposed.
        if (www.error == null) {
            JSONNode response = JSON.Parse(www.text);
            getAdsManager().setWonInterval(response["wonInterval"].AsInt);
            getAdsManager().setWrongAnswerInterval(response["wrongInterval"].AsInt);

            // Launches are counted only while the player can still be asked and the server has
            // askForReview set to 1.
            if (PlayerPrefs.GetInt("canReview", 1) == 1 && response["askForReview"].AsInt == 1) {
                int launchCount = PlayerPrefs.GetInt("launchCount", 0);
                launchCount++;

                // Example: a stored count of 2 becomes 3, so the popup is shown and 0 is saved. A
                // stored 0 becomes 1 and is saved without a popup. The offer therefore comes on
                // every third counted start.
                if (launchCount % 3 == 0) {
                    launchCount = 0;
                    PopupManager.instance.showMultiPopup("Get Free Coins", "Need more coins? Leave an honest review and get 150 free coins! We love 5-star reviews!", () => {
                        int coins = PlayerPrefs.GetInt("coins", 150);
                        coins += 150;
                        PlayerPrefs.SetInt("coins", coins);
                        PlayerPrefs.SetInt("canReview", 0);
                        PlayerPrefs.Save();
                        // open play store
                        Application.OpenURL(GameConstants.gPlayLink);
                    }, () => {
                        // Declining also sets canReview to 0, so either answer ends the offer for
                        // good.
                        PlayerPrefs.SetInt("canReview", 0);
                        PlayerPrefs.Save();
                    });
                }
                PlayerPrefs.SetInt("launchCount", launchCount);
                PlayerPrefs.Save();
            }
        }
        www.Dispose();
    }

    public void reviewUs() {
		SoundManager.instance.playSound("Sounds/click");
        Application.OpenURL(GameConstants.gPlayLink);
    }
}
