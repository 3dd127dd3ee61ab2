/*
 * Drives the shop screen: four item buttons pick a category, four tier buttons buy a pack of that
 * category, and four counters show the player's stock. The chosen category is kept in
 * _selectedItem (1 candy, 2 spinach, 3 energy, 4 bar). The OnItemN handlers set it along with the
 * labels, icons and prices, and each OnTierN handler reads it to choose the item id passed to
 * StoreInventory.BuyItem. Goods are granted later, in PaymentsManager.onMarketPurchase, and this
 * menu listens to its OnItemBuyed while enabled to refresh the counters. The menu also registers
 * itself with Game._adsManager for its lifetime, and Escape closes the popup or returns to the
 * main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMenu : Menu
{
    /// <summary>
    /// Clip played by OnButtonDown through the shared sound manager.
    /// </summary>
    public AudioClip _click;

    /// <summary>
    /// Shown when the offerwall cannot open. While it is active, Escape closes it instead of
    /// leaving the menu.
    /// </summary>
    public GameObject _popupMessage;

    public Text _powerUpCategoryText;
    public Text _powerUpDescriptionText;

    /// <summary>
    /// Four tier slots; each slot's icon, amount and price are rewritten whenever a category is
    /// picked.
    /// </summary>
    public Image _tier1IconImage;
    public Image _tier2IconImage;
    public Image _tier3IconImage;
    public Image _tier4IconImage;
    public Text _tier1AmountText;
    public Text _tier2AmountText;
    public Text _tier3AmountText;
    public Text _tier4AmountText;
    public Text _tier1PriceText;
    public Text _tier2PriceText;
    public Text _tier3PriceText;
    public Text _tier4PriceText;

    /// <summary>
    /// Stock counters, one per category in the same order as _selectedItem, each displayed up to
    /// 99.
    /// </summary>
    public Text _item1AmountText;
    public Text _item2AmountText;
    public Text _item3AmountText;
    public Text _item4AmountText;

    /// <summary>
    /// Current category, from 1 to 4; with any other value the tier switches match no case and
    /// nothing is bought.
    /// </summary>
    private int _selectedItem;

    private void Awake()
    {
        Game._adsManager.SetShopMenu(this);

        // The menu starts with candy selected, index 1.
        _selectedItem = 1;
        // Counts are clamped to 0..99 for display only. For example, 350 candies show as 99 and a
        // negative count shows as 0; the saved value is not changed.
        _item1AmountText.text = Mathf.Clamp(Game._saveManager._candyAmount, 0, 99).ToString();
        _item2AmountText.text = Mathf.Clamp(Game._saveManager._spinachAmount, 0, 99).ToString();
        _item3AmountText.text = Mathf.Clamp(Game._saveManager._livesAmount, 0, 99).ToString();
        _item4AmountText.text = Mathf.Clamp(Game._saveManager._barAmount, 0, 99).ToString();
    }

    private void OnDestroy()
    {
        // Unregisters on destroy, so the ads manager does not keep a reference to this destroyed
        // menu.
        Game._adsManager.SetShopMenu(null);
    }

    private void OnEnable()
    {
        // Added here and removed in OnDisable, so a hidden menu does not redraw and re-enabling
        // the menu does not add the handler twice.
        Game._paymentsManager.OnItemBuyed += OnItemBuyed;
    }

    private void OnDisable()
    {
        Game._paymentsManager.OnItemBuyed -= OnItemBuyed;
    }

    private void Update()
    {
        // Escape is checked once per frame. While the popup is open it only closes the popup, so a
        // single press never also leaves the menu.
        if (_popupMessage.activeSelf)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                _popupMessage.SetActive(false);
            }
        }
        else
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                OnBackButtonPressed();
            }
        }
    }

    public void OnBackButtonPressed()
    {
        _menuManager.ShowMenu(MenuManager.MenuScreen.MAINMENU);
    }

    public void OnFreeStuffButtonPressed()
    {
        // showOfferwall reports whether the offerwall opened; when it returns false, the popup is
        // shown instead.
        if (!Game._adsManager.showOfferwall())
        {
            _popupMessage.SetActive(true);
        }
    }

    /// <summary>
    /// Buys the smallest pack of the selected category. BuyItem only starts the market flow; the
    /// counters change when PaymentsManager handles the purchase event. Unlike PaymentsManager,
    /// this handler replaces the debug panel text rather than appending to it.
    /// </summary>
    public void OnTier1ButtonPressed()
    {
        Debug.Log("Item tier1 pressed: " + _selectedItem);
        if (Game._debugPanel != null)
        {
            Game._debugPanel._text.text = "Item tier1 pressed: " + _selectedItem;
            Game._debugPanel.gameObject.SetActive(true);
        }
        switch (_selectedItem)
        {
            case 1:
                Soomla.Store.StoreInventory.BuyItem(StoreAssets.CANDY_20_ITEM_ID);
                break;
            case 2:
                Soomla.Store.StoreInventory.BuyItem(StoreAssets.SPINACH_20_ITEM_ID);
                break;
            case 3:
                Soomla.Store.StoreInventory.BuyItem(StoreAssets.ENERGY_20_ITEM_ID);
                break;
            case 4:
                // For bars, tier 1 is the 1d pack and not a count of 20; the other tier handlers
                // follow the same mapping with 3d, 5d and 12d.
                Soomla.Store.StoreInventory.BuyItem(StoreAssets.BAR_1D_ITEM_ID);
                break;
        }
    }

    public void OnTier2ButtonPressed()
    {
        Debug.Log("Item tier2 pressed: " + _selectedItem);
        if (Game._debugPanel != null)
        {
            Game._debugPanel._text.text = "Item tier2 pressed: " + _selectedItem;
            Game._debugPanel.gameObject.SetActive(true);
        }
        switch (_selectedItem)
        {
            case 1:
                Soomla.Store.StoreInventory.BuyItem(StoreAssets.CANDY_50_ITEM_ID);
                break;
            case 2:
                Soomla.Store.StoreInventory.BuyItem(StoreAssets.SPINACH_50_ITEM_ID);
                break;
            case 3:
                Soomla.Store.StoreInventory.BuyItem(StoreAssets.ENERGY_50_ITEM_ID);
                break;
            case 4:
                Soomla.Store.StoreInventory.BuyItem(StoreAssets.BAR_3D_ITEM_ID);
                break;
        }
    }

    public void OnTier3ButtonPressed()
    {
        Debug.Log("Item tier3 pressed: " + _selectedItem);
        if (Game._debugPanel != null)
        {
            Game._debugPanel._text.text = "Item tier3 pressed: " + _selectedItem;
            Game._debugPanel.gameObject.SetActive(true);
        }
        switch (_selectedItem)
        {
            case 1:
                Soomla.Store.StoreInventory.BuyItem(StoreAssets.CANDY_150_ITEM_ID);
                break;
            case 2:
                Soomla.Store.StoreInventory.BuyItem(StoreAssets.SPINACH_150_ITEM_ID);
                break;
            case 3:
                Soomla.Store.StoreInventory.BuyItem(StoreAssets.ENERGY_150_ITEM_ID);
                break;
            case 4:
                Soomla.Store.StoreInventory.BuyItem(StoreAssets.BAR_5D_ITEM_ID);
                break;
        }
    }

    public void OnTier4ButtonPressed()
    {
        Debug.Log("Item tier4 pressed: " + _selectedItem);
        if (Game._debugPanel != null)
        {
            Game._debugPanel._text.text = "Item tier4 pressed: " + _selectedItem;
            Game._debugPanel.gameObject.SetActive(true);
        }
        switch (_selectedItem)
        {
            case 1:
                Soomla.Store.StoreInventory.BuyItem(StoreAssets.CANDY_350_ITEM_ID);
                break;
            case 2:
                Soomla.Store.StoreInventory.BuyItem(StoreAssets.SPINACH_350_ITEM_ID);
                break;
            case 3:
                Soomla.Store.StoreInventory.BuyItem(StoreAssets.ENERGY_350_ITEM_ID);
                break;
            case 4:
                Soomla.Store.StoreInventory.BuyItem(StoreAssets.BAR_12D_ITEM_ID);
                break;
        }
    }

    /// <summary>
    /// Selects candy and redraws the tier row. The sprite is loaded once and shared by all four
    /// icons.
    /// </summary>
    public void OnItem1ButtonPressed()
    {
        _selectedItem = 1;
        _powerUpCategoryText.text = "Candy";
        _powerUpDescriptionText.text = "These will lower the speed of the rope.";
        _tier1IconImage.sprite = Resources.Load<Sprite>("Images/StoreMenu/Candy");
        _tier2IconImage.sprite = _tier1IconImage.sprite;
        _tier3IconImage.sprite = _tier1IconImage.sprite;
        _tier4IconImage.sprite = _tier1IconImage.sprite;
        _tier1AmountText.text = "x20";
        _tier2AmountText.text = "x50";
        _tier3AmountText.text = "x150";
        _tier4AmountText.text = "x350";
        // These prices are display strings only, set separately from the PurchaseWithMarket prices
        // in StoreAssets. Changing a price there requires the same change here.
        _tier1PriceText.text = "$0.99";
        _tier2PriceText.text = "$1.99";
        _tier3PriceText.text = "$4.99";
        _tier4PriceText.text = "$9.99";
    }

    public void OnItem2ButtonPressed()
    {
        _selectedItem = 2;
        _powerUpCategoryText.text = "Spinach Can";
        _powerUpDescriptionText.text = "These will help you burn fat 2X faster.";
        _tier1IconImage.sprite = Resources.Load<Sprite>("Images/StoreMenu/Spinach");
        _tier2IconImage.sprite = _tier1IconImage.sprite;
        _tier3IconImage.sprite = _tier1IconImage.sprite;
        _tier4IconImage.sprite = _tier1IconImage.sprite;
        _tier1AmountText.text = "x20";
        _tier2AmountText.text = "x50";
        _tier3AmountText.text = "x150";
        _tier4AmountText.text = "x350";
        _tier1PriceText.text = "$0.99";
        _tier2PriceText.text = "$1.99";
        _tier3PriceText.text = "$4.99";
        _tier4PriceText.text = "$9.99";
    }

    public void OnItem3ButtonPressed()
    {
        _selectedItem = 3;
        _powerUpCategoryText.text = "Energy Drinks";
        _powerUpDescriptionText.text = "Use these to avoid getting tired and keep on going!";
        _tier1IconImage.sprite = Resources.Load<Sprite>("Images/StoreMenu/Drink");
        _tier2IconImage.sprite = _tier1IconImage.sprite;
        _tier3IconImage.sprite = _tier1IconImage.sprite;
        _tier4IconImage.sprite = _tier1IconImage.sprite;
        _tier1AmountText.text = "x20";
        _tier2AmountText.text = "x50";
        _tier3AmountText.text = "x150";
        _tier4AmountText.text = "x350";
        _tier1PriceText.text = "$0.99";
        _tier2PriceText.text = "$1.99";
        _tier3PriceText.text = "$4.99";
        _tier4PriceText.text = "$9.99";
    }

    public void OnItem4ButtonPressed()
    {
        _selectedItem = 4;
        _powerUpCategoryText.text = "Healthy Bar";
        _powerUpDescriptionText.text = "Get these to avoid getting fatter if you can't play.";
        _tier1IconImage.sprite = Resources.Load<Sprite>("Images/StoreMenu/Bar");
        _tier2IconImage.sprite = _tier1IconImage.sprite;
        _tier3IconImage.sprite = _tier1IconImage.sprite;
        _tier4IconImage.sprite = _tier1IconImage.sprite;
        // Bar tiers show day counts and their own price steps, with the top tier at $4.99 instead
        // of $9.99.
        _tier1AmountText.text = "1d";
        _tier2AmountText.text = "3d";
        _tier3AmountText.text = "5d";
        _tier4AmountText.text = "12d";
        _tier1PriceText.text = "$0.99";
        _tier2PriceText.text = "$1.99";
        _tier3PriceText.text = "$2.99";
        _tier4PriceText.text = "$4.99";
    }

    public void OnButtonDown()
    {
        Game._soundManager.PlaySound(_click);
    }

    /// <summary>
    /// Adds credits to the energy counter, the same one that energy packs raise. Negative input
    /// counts as zero: -5 adds nothing and 7 adds 7. The result is saved right away, and only the
    /// third counter is redrawn.
    /// </summary>
    public void UpdateItem(int credits)
    {
        Game._saveManager._livesAmount += Mathf.Max(credits, 0);
        Game._saveManager.Save();
        _item3AmountText.text = Mathf.Clamp(Game._saveManager._livesAmount, 0, 99).ToString();
    }

    public void OnPopupCloseButtonPressed()
    {
        _popupMessage.SetActive(false);
    }

    /// <summary>
    /// Redraws all four counters from the save manager, because the event does not say which pack
    /// was bought.
    /// </summary>
    public void OnItemBuyed()
    {
        _item1AmountText.text = Mathf.Clamp(Game._saveManager._candyAmount, 0, 99).ToString();
        _item2AmountText.text = Mathf.Clamp(Game._saveManager._spinachAmount, 0, 99).ToString();
        _item3AmountText.text = Mathf.Clamp(Game._saveManager._livesAmount, 0, 99).ToString();
        _item4AmountText.text = Mathf.Clamp(Game._saveManager._barAmount, 0, 99).ToString();
    }
}
