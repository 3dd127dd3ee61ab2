/*
 * Main menu screen built by MenuManager. It picks a background for tall screens and shows either
 * the remove-ads or the other-games button based on the saved ads flag, swapping them when the
 * purchase event fires. It also gates Play on lives: it repeats the time-based refill of one life
 * per 120 seconds, then opens either the energy panel with a countdown or the selection screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MainMenu : Menu
{
	public AudioClip _click;
	
	public Image _background;
	public GameObject _removeAdsButton;
	public GameObject _otherGamesButton;
	public GameObject _energyMenu;
	public GameObject _popupMessage;
	public Text _energyWatch2Text;

	#region Default MonoBehaviour methods

	void Awake() 
	{
		// A height-to-width ratio of at least 1.7 (for example 1920/1080 ≈ 1.78) loads the taller
		// background; other screens keep the prefab's sprite.
		if ((float)Screen.height / (float)Screen.width >= 1.7f)
		{
			_background.sprite = Resources.Load<Sprite>("Images/Background/MainBackground16-9");
		}
		
		if (Game._saveManager._adsRemoved == true)
		{
			_removeAdsButton.SetActive(false);
			_otherGamesButton.SetActive(true);
		}
		else
		{
			_removeAdsButton.SetActive(true);
			_otherGamesButton.SetActive(false);
		}
	}

	void OnEnable()
	{
		// Subscribed while enabled and removed in OnDisable, so the payments manager never calls a
		// disabled or destroyed menu.
		Game._paymentsManager.OnAdsRemoved += OnAdsRemoved;
	}
	
	void OnDisable()
	{
		Game._paymentsManager.OnAdsRemoved -= OnAdsRemoved;
	}

	void Update()
	{
		// Back closes the popup, then the energy panel, and quits the app only when neither is
		// open.
		if (Input.GetKeyUp(KeyCode.Escape) == true)
		{
			if (_popupMessage.activeSelf == true)
			{
				_popupMessage.SetActive(false);
			}
			else if (_energyMenu.activeSelf == true)
			{
				_energyMenu.SetActive(false);
			}
			else
			{
				Application.Quit();
			}
		}
	}

	#endregion
	
	#region Buttons methods
	
	public void OnPlayButtonPressed()
	{
		float timePast = Convert.ToSingle(Utils.GetTime() - Game._saveManager._lastRefillTime);
		if (timePast >= 120)
		{
			if (Game._saveManager._livesAmount < 20)
			{
				// Adds floor(timePast/120), capped at 10; timePast is at least 120 here, so at
				// least one life is added. For example, 250 seconds adds 2, and the refill time
				// resets to now.
				Game._saveManager._livesAmount += Mathf.Min(Mathf.FloorToInt(timePast / 120.0f), 10);
			}
			
			Game._saveManager._lastRefillTime = Utils.GetTime();
		}

		if (Game._saveManager._livesAmount <= 0)
		{
			// Recomputed after a possible reset, so the panel shows the time left until the next
			// life; for example, 100 seconds past shows 0:20.
			timePast = Convert.ToSingle(Utils.GetTime() - Game._saveManager._lastRefillTime);
			TimeSpan ts = TimeSpan.FromSeconds(Mathf.Max(120 - timePast, 0));

			_energyWatch2Text.text = string.Format("{0:0}:{1:00}", ts.Minutes, ts.Seconds);

			_energyMenu.SetActive(true);
		}
		else
		{
			_menuManager.ShowMenu(MenuManager.MenuScreen.SELETIONMENU);
		}
	}
	
	public void OnRemoveAdsButtonPressed()
	{
		Soomla.Store.StoreInventory.BuyItem(StoreAssets.REMOVE_ADS_ITEM_ID);
	}
	
	public void OnOtherGamesButtonPressed()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
	}
	
	public void OnRateButtonPressed()
	{
		Application.OpenURL("market://details?id=com.beldavel.fitthefat");
	}
	
	public void OnLeaderboardButtonPressed()
	{
		Game._socialManager.ShowLeaderboard();
	}
	
	public void OnShopButtonPressed()
	{
		_menuManager.ShowMenu(MenuManager.MenuScreen.SHOPMENU);
	}

	public void OnButtonDown()
	{
		Game._soundManager.PlaySound(_click);
	}

	public void OnCloseEnergyButtonPressed()
	{
		_energyMenu.SetActive(false);
	}

	public void OnRefillButtonPressed()
	{
		_menuManager.ShowMenu(MenuManager.MenuScreen.SHOPMENU);
	}

	public void OnWatchButtonPressed()
	{
		if (Heyzap.HZIncentivizedAd.IsAvailable())
		{
			Heyzap.HZIncentivizedAd.Show();
		}
		else
		{
			_popupMessage.SetActive(true);

			Heyzap.HZIncentivizedAd.Fetch();
		}
	}

	public void OnPopupCloseButtonPressed()
	{
		_popupMessage.SetActive(false);
	}

	#endregion

	#region Delegates

	/// <summary>
	/// Handler for the payments event; it mirrors the ads-removed branch of Awake.
	/// </summary>
	public void OnAdsRemoved()
	{
		_removeAdsButton.SetActive(false);
		_otherGamesButton.SetActive(true);
	}

	#endregion
}
