/*
 * Declares the catalogue that PaymentsManager passes to SoomlaStore.Initialize. Each pack pairs a
 * Soomla item id, which PaymentsManager and ShopMenu switch on, with a market product id and price
 * given through PurchaseWithMarket. Sixteen consumable packs (four sizes of four kinds) are
 * SingleUseVG goods, and remove-ads is a LifetimeVG. The IStoreAssets getters return these goods,
 * one category, and empty currency and currency-pack arrays.
 */
using Soomla.Store;
using System.Collections.Generic;

public class StoreAssets : IStoreAssets
{
    #region IDS
    /// <summary>
    /// Each pack has two ids. *_PACK_ID is the product id in the market, and *_ITEM_ID is the
    /// Soomla item id carried by purchase events. The item ids must stay in step with the switch
    /// cases in PaymentsManager and ShopMenu.
    /// </summary>
    public const string CANDY_20_PACK_ID = "com.fitthefat.candy5";
    public const string CANDY_50_PACK_ID = "com.fitthefat.candy6";
    public const string CANDY_150_PACK_ID = "com.fitthefat.candy7";
    public const string CANDY_350_PACK_ID = "com.fitthefat.candy8";
    /// <summary>
    /// The pack sizes appear only in these names. The amount actually credited is hard-coded in
    /// PaymentsManager; for example, candy_50 adds 50.
    /// </summary>
    public const string CANDY_20_ITEM_ID = "candy_20";
    public const string CANDY_50_ITEM_ID = "candy_50";
    public const string CANDY_150_ITEM_ID = "candy_150";
    public const string CANDY_350_ITEM_ID = "candy_350";

    public const string SPINACH_20_PACK_ID = "com.fitthefat.spinach5";
    public const string SPINACH_50_PACK_ID = "com.fitthefat.spinach6";
    public const string SPINACH_150_PACK_ID = "com.fitthefat.spinach7";
    public const string SPINACH_350_PACK_ID = "com.fitthefat.spinach8";
    public const string SPINACH_20_ITEM_ID = "spinach_20";
    public const string SPINACH_50_ITEM_ID = "spinach_50";
    public const string SPINACH_150_ITEM_ID = "spinach_150";
    public const string SPINACH_350_ITEM_ID = "spinach_350";

    public const string ENERGY_20_PACK_ID = "com.fitthefat.drink5";
    public const string ENERGY_50_PACK_ID = "com.fitthefat.drink6";
    public const string ENERGY_150_PACK_ID = "com.fitthefat.drink7";
    public const string ENERGY_350_PACK_ID = "com.fitthefat.drink8";
    public const string ENERGY_20_ITEM_ID = "drink_20";
    public const string ENERGY_50_ITEM_ID = "drink_50";
    public const string ENERGY_150_ITEM_ID = "drink_150";
    public const string ENERGY_350_ITEM_ID = "drink_350";

    public const string BAR_1D_PACK_ID = "com.fitthefat.bar1";
    public const string BAR_3D_PACK_ID = "com.fitthefat.bar2";
    public const string BAR_5D_PACK_ID = "com.fitthefat.bar3";
    public const string BAR_12D_PACK_ID = "com.fitthefat.bar4";
    public const string BAR_1D_ITEM_ID = "bar_1d";
    public const string BAR_3D_ITEM_ID = "bar_3d";
    public const string BAR_5D_ITEM_ID = "bar_5d";
    public const string BAR_12D_ITEM_ID = "bar_12d";

    /// <summary>
    /// Remove-ads has its own product and item id, and it is the only lifetime good here.
    /// </summary>
    public const string REMOVE_ADS_ID = "com.fitthefat.removeads";
    public const string REMOVE_ADS_ITEM_ID = "removeads";
    #endregion

    /** Virtual Goods **/

    //Candy Packs
    public static VirtualGood CANDY_20_PACK = new SingleUseVG(
        "Candy x20",
        "20 Candy items",
        CANDY_20_ITEM_ID,
        new PurchaseWithMarket(CANDY_20_PACK_ID, 0.99));

    /// <summary>
    /// The SingleUseVG arguments are the name, description, item id and purchase type. The price
    /// passed to PurchaseWithMarket goes with the market product id; the tiers run 0.99, 1.99, 4.99
    /// and 9.99 for candy, spinach and energy.
    /// </summary>
    public static VirtualGood CANDY_50_PACK = new SingleUseVG(
        "Candy x50",
        "50 Candy items",
        CANDY_50_ITEM_ID,
        new PurchaseWithMarket(CANDY_50_PACK_ID, 1.99));

    public static VirtualGood CANDY_150_PACK = new SingleUseVG(
        "Candy x150",
        "150 Candy items",
        CANDY_150_ITEM_ID,
        new PurchaseWithMarket(CANDY_150_PACK_ID, 4.99));

    public static VirtualGood CANDY_350_PACK = new SingleUseVG(
        "Candy x350",
        "350 Candy items",
        CANDY_350_ITEM_ID,
        new PurchaseWithMarket(CANDY_350_PACK_ID, 9.99));

    //Spinach Packs
    public static VirtualGood SPINACH_20_PACK = new SingleUseVG(
        "Spinach x20",
        "20 Spinach cans items",
        SPINACH_20_ITEM_ID,
        new PurchaseWithMarket(SPINACH_20_PACK_ID, 0.99));

    public static VirtualGood SPINACH_50_PACK = new SingleUseVG(
        "Spinach x50",
        "50 Spinach cans items",
        SPINACH_50_ITEM_ID,
        new PurchaseWithMarket(SPINACH_50_PACK_ID, 1.99));

    public static VirtualGood SPINACH_150_PACK = new SingleUseVG(
        "Spinach x150",
        "150 Spinach cans items",
        SPINACH_150_ITEM_ID,
        new PurchaseWithMarket(SPINACH_150_PACK_ID, 4.99));

    public static VirtualGood SPINACH_350_PACK = new SingleUseVG(
        "Spinach x350",
        "350 Spinach cans items",
        SPINACH_350_ITEM_ID,
        new PurchaseWithMarket(SPINACH_350_PACK_ID, 9.99));

    //Energy Packs
    public static VirtualGood ENERGY_20_PACK = new SingleUseVG(
        "Energy x20",
        "20 Energy drinks items",
        ENERGY_20_ITEM_ID,
        new PurchaseWithMarket(ENERGY_20_PACK_ID, 0.99));

    public static VirtualGood ENERGY_50_PACK = new SingleUseVG(
        "Energy x50",
        "50 Energy drinks items",
        ENERGY_50_ITEM_ID,
        new PurchaseWithMarket(ENERGY_50_PACK_ID, 1.99));

    public static VirtualGood ENERGY_150_PACK = new SingleUseVG(
        "Energy x150",
        "150 Energy drinks items",
        ENERGY_150_ITEM_ID,
        new PurchaseWithMarket(ENERGY_150_PACK_ID, 4.99));

    public static VirtualGood ENERGY_350_PACK = new SingleUseVG(
        "Energy x350",
        "350 Energy drinks items",
        ENERGY_350_ITEM_ID,
        new PurchaseWithMarket(ENERGY_350_PACK_ID, 9.99));

    //Bars packs
    public static VirtualGood BAR_1D_PACK = new SingleUseVG(
        "Bar 1d",
        "1d Healthy bars",
        BAR_1D_ITEM_ID,
        new PurchaseWithMarket(BAR_1D_PACK_ID, 0.99));

    public static VirtualGood BAR_3D_PACK = new SingleUseVG(
        "Bar 3d",
        "3d Healthy bars",
        BAR_3D_ITEM_ID,
        new PurchaseWithMarket(BAR_3D_PACK_ID, 1.99));

    public static VirtualGood BAR_5D_PACK = new SingleUseVG(
        "Bar 5d",
        "5d Healthy bars",
        BAR_5D_ITEM_ID,
        new PurchaseWithMarket(BAR_5D_PACK_ID, 2.99));

    /// <summary>
    /// Bars use a shorter price ladder, 0.99 to 4.99, and the top pack is 12d.
    /// </summary>
    public static VirtualGood BAR_12D_PACK = new SingleUseVG(
        "Bar 12d",
        "12d Healthy bars",
        BAR_12D_ITEM_ID,
        new PurchaseWithMarket(BAR_12D_PACK_ID, 4.99));

    // Remove Ads
    public static VirtualGood REMOVE_ADS_LTVG = new LifetimeVG(
        "Remove Ads",
        "Remove the ads from the game",
        REMOVE_ADS_ITEM_ID,
        new PurchaseWithMarket(REMOVE_ADS_ID, 1.99));

    /** Virtual Categories **/
    public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
        "General", new List<string>(new string[]{
            CANDY_20_PACK_ID,
            CANDY_50_PACK_ID,
            CANDY_150_PACK_ID,
            CANDY_350_PACK_ID,
            SPINACH_20_PACK_ID,
            SPINACH_50_PACK_ID,
            SPINACH_150_PACK_ID,
            SPINACH_350_PACK_ID,
            ENERGY_20_PACK_ID,
            ENERGY_50_PACK_ID,
            ENERGY_150_PACK_ID,
            ENERGY_350_PACK_ID,
            BAR_1D_PACK_ID,
            BAR_3D_PACK_ID,
            BAR_5D_PACK_ID,
            BAR_12D_PACK_ID
        }));

    // see IStoreAssets

    public int GetVersion()
    {
        // Soomla reads this as the version of the asset set; it is 0 here.
        return 0;
    }

    public VirtualCurrency[] GetCurrencies()
    {
        // There are no virtual currencies, since every pack is bought with real money; this method
        // and GetCurrencyPacks both return empty arrays.
        return new VirtualCurrency[]{};
    }

    public VirtualGood[] GetGoods()
    {
        // Lists all seventeen goods, including REMOVE_ADS_LTVG. StoreInventory.BuyItem resolves
        // item ids against the goods registered here.
        return new [] {		
            CANDY_20_PACK, CANDY_50_PACK, CANDY_150_PACK, CANDY_350_PACK,
            SPINACH_20_PACK, SPINACH_50_PACK, SPINACH_150_PACK, SPINACH_350_PACK,
            ENERGY_20_PACK, ENERGY_50_PACK, ENERGY_150_PACK, ENERGY_350_PACK,
            BAR_1D_PACK, BAR_3D_PACK, BAR_5D_PACK, BAR_12D_PACK,
            REMOVE_ADS_LTVG 
        };
    }

	public VirtualCurrencyPack[] GetCurrencyPacks()
	{
		return new VirtualCurrencyPack[]{};
	}
    
    public VirtualCategory[] GetCategories()
    {
        // Returns the single category built above.
        return new[] { GENERAL_CATEGORY };
    }
}
