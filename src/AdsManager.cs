/*
 * Connects the game to Heyzap interstitial and rewarded ads and to a Tapjoy offerwall. Start
 * registers the ad listeners. A completed rewarded ad grants lives, saves them and refreshes the
 * game menu. After Tapjoy connects, offerwall content is requested so showOfferwall can display it
 * later, and earned currency is passed to the shop menu set through SetShopMenu.
 */
using System;
using Heyzap;
using TapjoyUnity;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	private GameMenu _gameMenu;

	private ShopMenu _shopMenu;

	private TJPlacement placement;

	private void Awake()
	{
		// Keeps this object and its registered callbacks alive across scene loads.
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	private void Start()
	{
		HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		HZInterstitialAd.SetDisplayListener(delegate(string adState, string adTag)
		{
			UnityEngine.Debug.Log("Heyzap Interstitial: " + adState);
			// When an interstitial becomes available, a rewarded ad is also fetched if none is
			// loaded, so both kinds get preloaded.
			if ("available" == adState && !HZIncentivizedAd.IsAvailable())
			{
				HZIncentivizedAd.Fetch();
			}
			if (("hide" == adState || "failed" == adState) && _gameMenu != null)
			{
				// Releases the game menu's lock screen once the interstitial closes or fails.
				_gameMenu._lockScreen.SetActive(false);
			}
		});
		HZIncentivizedAd.SetDisplayListener(delegate(string adState, string adTag)
		{
			UnityEngine.Debug.Log("Heyzap Intentived: " + adState);
			if ("incentivized_result_complete" == adState)
			{
				// For example, 3 lives become 8, and the new count is saved at once.
				Game._saveManager._livesAmount += 5;
				Game._saveManager.Save();
				if (_gameMenu != null)
				{
					_gameMenu.UpdateItem3(Game._saveManager._livesAmount);
				}
				// Fetching again after every finished or failed rewarded ad keeps the next one
				// ready.
				HZIncentivizedAd.Fetch();
			}
			if ("incentivized_result_incomplete" == adState || "failed" == adState)
			{
				HZIncentivizedAd.Fetch();
			}
		});
		Tapjoy.OnConnectSuccess += HandleConnectSuccess;
		Tapjoy.OnConnectFailure += HandleConnectFailure;
		// Creating the placement does not load it; content is requested in HandleConnectSuccess.
		placement = TJPlacement.CreatePlacement("ShopOfferwall");
		TJPlacement.OnRequestFailure += OnPlacementRequestFailure;
	}

	private void OnEnable()
	{
		// Pairing this with OnDisable means a disabled instance receives no currency events.
		Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;
	}

	private void OnDisable()
	{
		Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;
	}

	public void SetShopMenu(ShopMenu shopMenu)
	{
		_shopMenu = shopMenu;
	}

	public void SetGameMenu(GameMenu gameMenu)
	{
		_gameMenu = gameMenu;
	}

	public bool showOfferwall()
	{
		// Returns false without showing anything unless Tapjoy is connected and the content has
		// loaded.
		if (Tapjoy.IsConnected && placement.IsContentReady())
		{
			UnityEngine.Debug.Log("Showing Offerwall");
			placement.ShowContent();
			return true;
		}
		UnityEngine.Debug.Log("Can't show offerwall. Connected: " + Tapjoy.IsConnected + ", ContentReady: " + placement.IsContentReady() + ", ContentAvailable: " + placement.IsContentAvailable());
		return false;
	}

	private void HandleConnectSuccess()
	{
		UnityEngine.Debug.Log("Tapjoy connect success");
		placement.RequestContent();
	}

	private void HandleConnectFailure()
	{
		UnityEngine.Debug.Log("Tapjoy connection failure");
	}

	private void HandleEarnedCurrency(string currencyName, int amount)
	{
		UnityEngine.Debug.Log("C#: HandleEarnedCurrency: currencyName: " + currencyName + ", amount: " + amount);
		_shopMenu.UpdateItem(amount);
	}

	private void OnPlacementRequestFailure(TJPlacement placement, string error)
	{
		UnityEngine.Debug.Log("Placement request failure: " + error);
	}
}
