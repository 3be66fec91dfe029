/*
 * Defines the in-app store catalog for the Soomla store library: one coin currency and four coin
 * packs bought through the platform market. It defines no goods and no categories. The packs and
 * the currency share one item id, which ties each pack's credit to the coin balance.
 */
using UnityEngine;
using Soomla.Store;

public class ShopAssets : IStoreAssets {
    public int GetVersion() {
        return 0;
    }

    public VirtualCurrency[] GetCurrencies() {
        return new VirtualCurrency[]{COIN_CURRENCY};
    }

    /// <summary>
    /// The currency is built with this id, and every pack names it as the currency it credits.
    /// </summary>
    public const string CREDITS_CURRENCY_ITEM_ID = "coins_id";

    /// <summary>
    /// Static and created once; GetCurrencies returns this same instance.
    /// </summary>
    public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
    	"Coins",
        string.Empty,
        CREDITS_CURRENCY_ITEM_ID
    );

    

    public VirtualCurrencyPack[] GetCurrencyPacks() {
        return new VirtualCurrencyPack[]{COINS250, COINS600, COINS2000, COINS6000};
    }

    /// <summary>
    /// Arguments are name, description, item id, coins credited, currency id, and market product id
    /// with price. Larger packs give more per unit: 250/0.99 is about 253 coins, while 6000/9.99 is
    /// about 601.
    /// </summary>
    public static VirtualCurrencyPack COINS250 = new VirtualCurrencyPack(
        "250 Coins",
        "250 Coins currency units",
        "coins250",
        250,
        CREDITS_CURRENCY_ITEM_ID,
        new PurchaseWithMarket("com.wellevex.logosguru.250coins", 0.99)
    );
    public static VirtualCurrencyPack COINS600 = new VirtualCurrencyPack(
        "600 Coins",
        "600 Coins currency units",
        "coins600",
        600,
        CREDITS_CURRENCY_ITEM_ID,
        new PurchaseWithMarket("com.wellevex.logosguru.600coins", 1.99)
    );
    public static VirtualCurrencyPack COINS2000 = new VirtualCurrencyPack(
        "2000 Coins",
        "2000 Coins currency units",
        "coins2000",
        2000,
        CREDITS_CURRENCY_ITEM_ID,
        new PurchaseWithMarket("com.wellevex.logosguru.2000coins", 4.99)
    );
    public static VirtualCurrencyPack COINS6000 = new VirtualCurrencyPack(
        "6000 Coins",
        "6000 Coins currency units",
        "coins6000",
        6000,
        CREDITS_CURRENCY_ITEM_ID,
        new PurchaseWithMarket("com.wellevex.logosguru.6000coins", 9.99)
    );

    
    /// <summary>
    /// Returns empty arrays rather than null, so the store gets no goods or categories.
    /// </summary>
    public VirtualGood[] GetGoods() {
        return new VirtualGood[0];
    }

    public VirtualCategory[] GetCategories() {
        return new VirtualCategory[0];
    }
}
