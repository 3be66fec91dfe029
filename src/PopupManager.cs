/*
 * Provides a popup service that persists across scenes. It has a yes/no popup whose buttons run
 * actions given by the caller, and a single OK popup that only closes. The instance property finds
 * an existing PopupManager or creates a bare one. Awake registers the first instance to wake and
 * keeps it across scene loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PopupManager : MonoBehaviour {
	
	//instance:
	private static PopupManager mInstance = null;
	public static PopupManager instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance =  FindObjectOfType(typeof(PopupManager)) as PopupManager;
				
				if (mInstance == null)
				{
					mInstance = new GameObject("PopupManager").AddComponent<PopupManager>();
				}
			}
			
			return mInstance;
		}
	}
	void Awake () 
    {
		if (mInstance == null) 
        {
			mInstance = this;
			// DontDestroyOnLoad keeps this object and its popup references alive when scenes
			// change.
			DontDestroyOnLoad(mInstance);
		}
    }

    public GameObject multiPopup;
    public Text multiPopupText;
    public Button multiYes;
    public Button multiNo;

    public GameObject singlePopup;
    public Text singlePopupText;
    public Button singleOK;

    /// <summary>
    /// Listeners are cleared before new ones are added, so each button runs only the callbacks from
    /// the latest call. Both buttons hide the popup before running their action, which means an
    /// action can open another popup.
    /// </summary>
    public void showMultiPopup(string title, string text, System.Action yesButton, System.Action noButton) {
        multiPopup.SetActive(true);
        multiPopupText.text = text;
        multiYes.onClick.RemoveAllListeners();
        multiYes.onClick.AddListener(() => {
			SoundManager.instance.playSound("Sounds/click");
            multiPopup.SetActive(false);
            yesButton();
        });
        multiNo.onClick.RemoveAllListeners();
        multiNo.onClick.AddListener(() => {
			SoundManager.instance.playSound("Sounds/click");
            multiPopup.SetActive(false);
            noButton();
        });
    }

    public void showSinglePopup(string title, string text) {
        singlePopup.SetActive(true);
        singlePopupText.text = text;
        singleOK.onClick.RemoveAllListeners();
        singleOK.onClick.AddListener(() => {
			SoundManager.instance.playSound("Sounds/click");
            singlePopup.SetActive(false);
        });
    }

    IEnumerator fadeOutAnim(GameObject obj) {
        float time = 0.5f;
        yield return new WaitForSeconds(time);
    }

	void Start () {
	
	}
	

}
