/*
 * Drives the in-game UI: it mirrors the score and item counts pushed in by the game manager,
 * switches the pause, game-over, energy, share and popup overlays, and routes the back key to
 * whichever overlay is on top. Lives refill from time elapsed in the shared save manager, one per
 * 120 seconds, checked on load and on each retry. With no lives, retry opens the energy panel with
 * a countdown instead of restarting. Leaving the scene sets the shared menu-screen value first so
 * the menu scene opens on the right screen. Unless ads are removed, every fifth game over shows an
 * interstitial behind a lock screen.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour 
{
	public AudioClip _click;

	public GameManager _gameManager;
	public GameObject _pauseMenu;
	public GameObject _gameOverMenu;
	public GameObject _shareMenu;
	public GameObject _energyMenu;
	public GameObject _popupMessage;
	public GameObject _lockScreen;
	public Text _item1AmountText;
	public Text _item2AmountText;
	public Text _item3AmountText;
	public Text _item4AmountText;
	public Text _lbsText;
	public Text _tapsText;
	public Text _gameOverLbsText;
	public Text _gameOverTapsText;
	public Text _gameOverPowerJuicesLeftText;
	public Text _gameOverWatch2Text;
	public Text _energyWatch2Text;
	public Image _character;
	public Image _characterImage;

	private int _weight;
	private int _taps;
	/// <summary>
	/// Game overs left before the next interstitial; it starts at 5 and is reset to 5 after each
	/// one.
	/// </summary>
	private int _retries;
	
	#region Default MonoBehaviour methods

	void Awake() 
	{
		Game._soundManager.StopMusic();
		// Registered here and cleared in OnDestroy, so the ads manager can reach this menu only
		// while it exists.
		Game._adsManager.SetGameMenu(this);

		_retries = 5;

		// Credits lives earned while away before the first round starts.
		CheckRefill();
	}

	void OnDestroy()
	{
		Game._adsManager.SetGameMenu(null);
	}

	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyUp(KeyCode.Escape) == true)
		{
			// The ads SDK may consume the back key first, for example to close an ad it is
			// showing.
			if (Heyzap.HeyzapAds.OnBackPressed() == true)
			{
				return;
			}

			// Overlays are checked from the top down: popup, energy panel, game over, pause; with
			// none open, back pauses play.
			if (_popupMessage.activeSelf == true)
			{
				OnPopupCloseButtonPressed();
			}
			else if (_energyMenu.activeSelf == true)
			{
				OnCloseEnergyButtonPressed();
			}
			else if (_gameOverMenu.activeSelf == true)
			{
				// Back on game over retries only when no share or lock screen covers it; in play,
				// below, it toggles pause.
				if (_shareMenu.activeSelf == false && _lockScreen.activeSelf == false)
				{
					OnRetryButtonPressed();
				}
			}
			else if (_pauseMenu.activeSelf == true)
			{
				OnContinueButtonPressed();
			}
			else
			{
				OnPauseButtonPressed();
			}
		}
	}

	#endregion

	#region Buttons methods

	public void OnPauseButtonPressed()
	{
		_gameManager.Pause();
		
		_pauseMenu.SetActive(true);
	}

	public void OnItem1ButtonPressed()
	{
		_gameManager.UseItem1();
	}

	public void OnItem2ButtonPressed()
	{
		_gameManager.UseItem2();
	}

	public void OnItem3ButtonPressed()
	{
		Debug.Log ("<color=cyan>Energy Drinks</color>");
	}

	public void OnItem4ButtonPressed()
	{
		Debug.Log ("<color=cyan>Healthy Bar</color>");
	}
	
	public void OnContinueButtonPressed()
	{	
		_pauseMenu.SetActive(false);
		_gameManager.Resume();
	}
	
	public void OnQuitButtonPressed()
	{
		// MenuManager.Awake in the Menu scene reads Game._menuScreen to choose which screen to
		// build.
		Game._menuScreen = MenuManager.MenuScreen.MAINMENU;
		Application.LoadLevel("Menu");
	}
	
	public void OnRetryButtonPressed()
	{
		// Refilling first lets a retry succeed as soon as 120 seconds have passed.
		CheckRefill();

		if (Game._saveManager._livesAmount <= 0)
		{
			// Seconds until the next refill, floored at zero; for example, 45 seconds past gives
			// 75 seconds, shown as 1:15.
			float timePast = Convert.ToSingle(Utils.GetTime() - Game._saveManager._lastRefillTime);
			TimeSpan ts = TimeSpan.FromSeconds(Mathf.Max(120 - timePast, 0));
			
			_energyWatch2Text.text = string.Format("{0:0}:{1:00}", ts.Minutes, ts.Seconds);
			
			_energyMenu.SetActive(true);
		}
		else
		{
			_gameOverMenu.SetActive(false);
			_gameManager.Retry();
		}
	}

	public void OnRefillButtonPressed()
	{
		Game._menuScreen = MenuManager.MenuScreen.SHOPMENU;
		Application.LoadLevel("Menu");
	}

	public void OnWatchButtonPressed()
	{
		// When no ad is ready, the popup tells the player, and a fetch is requested so a later
		// press can show one.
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

	public void OnShareButtonPressed()
	{
		_shareMenu.SetActive(true);

		StartCoroutine(ShareScreenshot());
	}

	private IEnumerator ShareScreenshot()
	{
		string shareMessage = "Look at my Fit the Fat score! Beat me if you can. #FittheFat #Android #iOS";
		string imgName = "ShareImage.png";
		
		string path = Application.persistentDataPath + "/" + imgName;
		// Deleting the old image first means the wait below ends only once the new capture exists
		// at this path.
		System.IO.File.Delete (path);
		Application.CaptureScreenshot(imgName);
		
		// Polls once per frame until the capture file appears.
		while (System.IO.File.Exists(path) == false)
		{
			yield return null;
		}
		
		yield return null;
		
		Utils.ShareImage(path, shareMessage);
		
		// Hides the overlay that OnShareButtonPressed opened.
		_shareMenu.SetActive(false);
	}
	
	public void OnAchievementsButtonPressed()
	{
		Game._socialManager.ShowLeaderboard();
	}
	
	public void OnShopButtonPressed()
	{
		Game._menuScreen = MenuManager.MenuScreen.SHOPMENU;
		Application.LoadLevel("Menu");
	}

	public void OnHomeButtonPressed()
	{
		Game._menuScreen = MenuManager.MenuScreen.MAINMENU;
		Application.LoadLevel("Menu");
	}
	
	public void OnCloseShareButtonPressed()
	{
		_shareMenu.SetActive(false);
	}
	
	public void OnTwitterButtonPressed()
	{
		// The text carries the last values passed to UpdateWeight and UpdateTaps.
		Application.OpenURL("http://twitter.com/intent/tweet?text=" +
		                    WWW.EscapeURL("Look at my Fit the Fat score! Beat me if you can. LBS: " + _weight + " TAPS: " + _taps + " #Fitthefat #Android #iOS") +
		                    "&lang=" + WWW.EscapeURL("en")
		                    );
	}
	
	public void OnFacebookButtonPressed()
	{
		Application.OpenURL("http://www.facebook.com/dialog/feed?app_id=" + "YOUR_FACEBOOK_APP_ID" +
		                    "&link=" + WWW.EscapeURL("https://play.google.com/store/apps/details?id=com.beldavel.fitthefat") +
		                    "&name=" + WWW.EscapeURL("Fit the Fat") +
		                    "&caption=" + WWW.EscapeURL("Look at my score! Beat me if you can.") +
		                    "&description=" + WWW.EscapeURL("LBS: " + _weight + " TAPS: " + _taps) +
		                    "&redirect_uri=" + WWW.EscapeURL("http://www.facebook.com/")
		                    );
	}

	public void OnPopupCloseButtonPressed()
	{
		_popupMessage.SetActive(false);
	}

	public void OnCloseEnergyButtonPressed()
	{
		_energyMenu.SetActive(false);
	}

	#endregion

	#region Private methods

	/// <summary>
	/// Credits one life per full 120 seconds since the last refill, at most 10 at once, and only
	/// when the amount is under 20 before adding; for example, 390 seconds adds 3. Resetting the
	/// refill time to now drops the leftover 30 seconds.
	/// </summary>
	private void CheckRefill()
	{
		float timePast = Convert.ToSingle(Utils.GetTime() - Game._saveManager._lastRefillTime);
		if (timePast >= 120)
		{
			if (Game._saveManager._livesAmount < 20)
			{
				Game._saveManager._livesAmount += Mathf.Clamp(Mathf.FloorToInt(timePast / 120.0f), 0, 10);

				UpdateItem3(Game._saveManager._livesAmount);
			}
			
			Game._saveManager._lastRefillTime = Utils.GetTime();
		}
	}
	
	#endregion

	#region Buttons

	public void OnButtonDown()
	{
		Game._soundManager.PlaySound(_click);
	}

	#endregion

	#region Public accessible methods

	public void ShowGameOver()
	{
		_gameOverLbsText.text = "LBS: " + _weight;
		_gameOverTapsText.text = "TAPS: " + _taps;
		_gameOverPowerJuicesLeftText.text = "POWER JUICES LEFT: " + Game._saveManager._livesAmount;

		// Copies the in-game character's current sprite and resizes the image to that sprite's
		// pixel size.
		_characterImage.sprite = _character.sprite;
		_characterImage.SetNativeSize();

		_gameOverMenu.SetActive(true);

		float timePast = Convert.ToSingle(Utils.GetTime() - Game._saveManager._lastRefillTime);
		// Countdown to the next refill; it shows 0:00 once 120 seconds have passed or lives are at
		// 20 or more.
		if (timePast < 120.0f && Game._saveManager._livesAmount < 20)
		{
			TimeSpan ts = TimeSpan.FromSeconds(120 - timePast);
			_gameOverWatch2Text.text = string.Format("{0:0}:{1:00}", ts.Minutes, ts.Seconds);
		}
		else
		{
			_gameOverWatch2Text.text = "0:00";
		}

		// Players who removed ads skip the interstitial counter entirely.
		if (Game._saveManager._adsRemoved == true)
		{
			return;
		}

		_retries --;

		if (_retries == 0)
		{
			// While the lock screen is active, the back key cannot trigger a retry.
			_lockScreen.SetActive(true);
			Heyzap.HZInterstitialAd.Show();
			_retries = 5;
		}
	}

	public void UpdateWeight(int newWeight)
	{
		_weight = newWeight;
		_lbsText.text = newWeight.ToString() + " lbs";
	}

	public void UpdateTaps(int newTaps)
	{
		_taps = newTaps;
		_tapsText.text = "Taps: " + newTaps;
	}
	
	public void UpdateTapsOnLost()
	{
		_tapsText.text = "Lost";
	}

	/// <summary>
	/// The display caps at 99. The Button on the text's parent is disabled when the amount is zero
	/// or less, so that parent must carry a Button.
	/// </summary>
	public void UpdateItem1(int amount)
	{
		_item1AmountText.text = Mathf.Min(amount, 99).ToString();
		_item1AmountText.transform.parent.GetComponent<Button>().interactable = (amount > 0);
	}

	public void UpdateItem2(int amount)
	{
		_item2AmountText.text = Mathf.Min(amount, 99).ToString();
		_item2AmountText.transform.parent.GetComponent<Button>().interactable = (amount > 0);
	}

	/// <summary>
	/// The game-over line reads the saved lives amount, not the argument.
	/// </summary>
	public void UpdateItem3(int amount)
	{
		_item3AmountText.text = Mathf.Min(amount, 99).ToString();
		_gameOverPowerJuicesLeftText.text = "POWER JUICES LEFT: " + Game._saveManager._livesAmount;
	}
	
	public void UpdateItem4(int amount)
	{
		_item4AmountText.text = Mathf.Min(amount, 99).ToString();
	}

	#endregion
}
