using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Soomla.Store;

/// <summary>
/// The coin shop. The catalog in ShopAssets is registered with the store when the shop first opens;
/// a completed market purchase adds the pack's coins.
/// </summary>
public class ShopManager : MonoBehaviour {

	public Text coinsCounter;

	void Start () {
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		SoomlaStore.Initialize (new ShopAssets ());
	}

	void OnDestroy () {
		StoreEvents.OnMarketPurchase -= onMarketPurchase;
	}

	public void playAnim () {
		updateCounter ();
	}

	public void buyItem (string itemId) {
		SoundManager.instance.playSound ("Sounds/click");
		StoreInventory.BuyItem (itemId);
	}

	void onMarketPurchase (PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
		int coins = PlayerPrefs.GetInt ("coins", 150);
		coins += ((VirtualCurrencyPack) pvi).CurrencyAmount;
		PlayerPrefs.SetInt ("coins", coins);
		PlayerPrefs.Save ();
		updateCounter ();
		NotificationCenter.DefaultCenter.PostNotification (this, "OnCoinsUpdated");
	}

	public void goBack () {
		SoundManager.instance.playSound ("Sounds/click");
		gameObject.SetActive (false);
	}

	private void updateCounter () {
		coinsCounter.text = PlayerPrefs.GetInt ("coins", 150) + string.Empty;
	}
}
