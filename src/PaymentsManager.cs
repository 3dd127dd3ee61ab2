/*
 * Connects Soomla store events to the game's saved inventory. Awake keeps the object across scene
 * loads and attaches Soomla's StoreEvents component. Start then subscribes the handlers and
 * initializes SoomlaStore with StoreAssets, so the handlers are attached before the store starts.
 * When a market purchase completes, onMarketPurchase maps the item id to a counter or flag on
 * Game._saveManager, raises OnItemBuyed or OnAdsRemoved, saves, and reports the receipt to Tapjoy.
 * The other handlers only log and, when a debug panel is set, append the message to it and show
 * it.
 */
using UnityEngine;
using Soomla.Store;
using System.Collections.Generic;

public class PaymentsManager : MonoBehaviour
{
    // Signals
    public delegate void AdsRemoved();
    public AdsRemoved OnAdsRemoved;
    /// <summary>
    /// Raised after any consumable pack has been credited, and before Save() runs; ShopMenu
    /// subscribes while enabled to redraw its counters.
    /// </summary>
    public delegate void ItemBuyed();
    public ItemBuyed OnItemBuyed;

    private void Awake()
    {
        // Unity keeps this component's GameObject across scene loads, so purchase callbacks that
        // arrive after a scene change still reach these handlers.
        DontDestroyOnLoad(this);
        // Soomla's event component is attached here in Awake, so it already exists when Start
        // subscribes to its events and initializes the store.
        gameObject.AddComponent<StoreEvents>();
    }

    private void Start ()
    {
        // Soomla Events
        StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
        StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
        StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
        StoreEvents.OnMarketPurchase += onMarketPurchase;
        StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;

        // Soomla init
        SoomlaStore.Initialize(new StoreAssets());
    }

    /// <summary>
    /// Does nothing once the store is ready; purchases are started elsewhere, by ShopMenu calling
    /// StoreInventory.BuyItem.
    /// </summary>
    public void onSoomlaStoreInitialized()
    {
    }

    /// <summary>
    /// Logs the code, then appends it to the debug panel and makes the panel visible; when no panel
    /// is set, the null check skips that step.
    /// </summary>
    public void onUnexpectedStoreError(int errorCode)
    {
        SoomlaUtils.LogError("PaymentManager", "error with code: " + errorCode);
        if (Game._debugPanel != null)
        {
            Game._debugPanel._text.text += "\n\nShop Error with code: " + errorCode;
            Game._debugPanel.gameObject.SetActive(true);
        }
    }

    public void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {
        SoomlaUtils.LogError("PaymentManager", "Shop purchase Started: " + pvi.ItemId);
        if (Game._debugPanel != null)
        {
            Game._debugPanel._text.text += "\n\nShop purchase Started: " + pvi.ItemId;
            Game._debugPanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Credits the purchased pack. The Soomla item id selects the case, not the market product id;
    /// for example "candy_50" adds 50 to _candyAmount and raises OnItemBuyed. An id that matches no
    /// case changes no counter, but it is still saved and tracked below.
    /// </summary>
    public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
        SoomlaUtils.LogError("PaymentManager", "Shop purchase finished: " + pvi.ItemId);
        if (Game._debugPanel != null)
        {
            Game._debugPanel._text.text += "\n\nShop purchase finished: " + pvi.ItemId;
            Game._debugPanel.gameObject.SetActive(true);
        }
        switch (pvi.ItemId)
        {
            // Candys
            case StoreAssets.CANDY_20_ITEM_ID:
                Game._saveManager._candyAmount += 20;
                if (OnItemBuyed != null)
                {
                    OnItemBuyed();
                }
                break;
            case StoreAssets.CANDY_50_ITEM_ID:
                Game._saveManager._candyAmount += 50;
                if (OnItemBuyed != null)
                {
                    OnItemBuyed();
                }
                break;
            case StoreAssets.CANDY_150_ITEM_ID:
                Game._saveManager._candyAmount += 150;
                if (OnItemBuyed != null)
                {
                    OnItemBuyed();
                }
                break;
            case StoreAssets.CANDY_350_ITEM_ID:
                Game._saveManager._candyAmount += 350;
                if (OnItemBuyed != null)
                {
                    OnItemBuyed();
                }
                break;
            // Spinach
            case StoreAssets.SPINACH_20_ITEM_ID:
                Game._saveManager._spinachAmount += 20;
                if (OnItemBuyed != null)
                {
                    OnItemBuyed();
                }
                break;
            case StoreAssets.SPINACH_50_ITEM_ID:
                Game._saveManager._spinachAmount += 50;
                if (OnItemBuyed != null)
                {
                    OnItemBuyed();
                }
                break;
            case StoreAssets.SPINACH_150_ITEM_ID:
                Game._saveManager._spinachAmount += 150;
                if (OnItemBuyed != null)
                {
                    OnItemBuyed();
                }
                break;
            case StoreAssets.SPINACH_350_ITEM_ID:
                Game._saveManager._spinachAmount += 350;
                if (OnItemBuyed != null)
                {
                    OnItemBuyed();
                }
                break;
            // Drinks
            case StoreAssets.ENERGY_20_ITEM_ID:
                Game._saveManager._livesAmount += 20;
                if (OnItemBuyed != null)
                {
                    OnItemBuyed();
                }
                break;
            case StoreAssets.ENERGY_50_ITEM_ID:
                Game._saveManager._livesAmount += 50;
                if (OnItemBuyed != null)
                {
                    OnItemBuyed();
                }
                break;
            case StoreAssets.ENERGY_150_ITEM_ID:
                Game._saveManager._livesAmount += 150;
                if (OnItemBuyed != null)
                {
                    OnItemBuyed();
                }
                break;
            case StoreAssets.ENERGY_350_ITEM_ID:
                Game._saveManager._livesAmount += 350;
                if (OnItemBuyed != null)
                {
                    OnItemBuyed();
                }
                break;
            // Bars
            case StoreAssets.BAR_1D_ITEM_ID:
                Game._saveManager._barAmount += 1;
                if (OnItemBuyed != null)
                {
                    OnItemBuyed();
                }
                break;
            case StoreAssets.BAR_3D_ITEM_ID:
                Game._saveManager._barAmount += 3;
                if (OnItemBuyed != null)
                {
                    OnItemBuyed();
                }
                break;
            case StoreAssets.BAR_5D_ITEM_ID:
                Game._saveManager._barAmount += 5;
                if (OnItemBuyed != null)
                {
                    OnItemBuyed();
                }
                break;
            case StoreAssets.BAR_12D_ITEM_ID:
                Game._saveManager._barAmount += 12;
                if (OnItemBuyed != null)
                {
                    OnItemBuyed();
                }
                break;
            // Remove-ads sets a flag instead of adding to a count, so a repeated event leaves it
            // true. It raises OnAdsRemoved rather than OnItemBuyed.
            case StoreAssets.REMOVE_ADS_ITEM_ID:
                Game._saveManager._adsRemoved = true;
                if (OnAdsRemoved != null)
                {
                    OnAdsRemoved();
                }
                break;
        }
        // A single save after the switch persists whichever counter changed; subscribers to the
        // events above run before this write.
        Game._saveManager.Save();
        // Reports the purchase to Tapjoy with the Google Play receipt JSON and signature, read
        // from Soomla's extra dictionary under the keys originalJson and signature.
        TapjoyUnity.Tapjoy.TrackPurchaseInGooglePlayStore(pvi.ID, extra["originalJson"], extra["signature"], null);

    }

    /// <summary>
    /// A cancellation only logs; no counter changes and nothing is saved.
    /// </summary>
    public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
        SoomlaUtils.LogError("PaymentManager", "Shop purchase cancelled: " + pvi.ItemId);
        if (Game._debugPanel != null)
        {
            Game._debugPanel._text.text += "\n\nShop purchase cancelled: " + pvi.ItemId;
            Game._debugPanel.gameObject.SetActive(true);
        }
    }
}
