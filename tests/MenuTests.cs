/*
 * Checks the menu scene's screens (main menu, selection, shop, debug panel and FPS counter),
 * driven by taps on handler names and by Back presses. A purchase never completes on its own,
 * because the Soomla stub cancels each one it starts, so tests complete one with
 * SoomlaStore.CompletePurchase, and offerwall currency comes from Tapjoy.EarnCurrency. Assertions
 * read the save manager, the saved copy from World.Saved and the log.
 */
using System.IO;
using System.Linq;
using Host;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static SaveManager Save { get { return Game._saveManager; } }

	[Fact]
	public void PlayRefillsThenOpensTheSelectionScreen()
	{
		World.MainMenu();
		Save._livesAmount = 5;
		Save._lastRefillTime = Utils.GetTime() - 250;
		World.Tap("OnPlayButtonPressed");
		// 250 seconds since the last refill add 2 to 5, which fits one energy per 120 seconds.
		Assert.Equal(7, Save._livesAmount);
		Assert.NotNull(World.Find("SelectionMenu"));
	}

	[Fact]
	public void RefillGivesAtMostTenAndOnlyBelowTwenty()
	{
		World.MainMenu();
		Save._livesAmount = 5;
		Save._lastRefillTime = Utils.GetTime() - 100000;
		World.Tap("OnPlayButtonPressed");
		// 100000 seconds would give far more, but a refill adds at most 10, so 5 becomes 15.
		Assert.Equal(15, Save._livesAmount);

		World.MainMenu();
		Save._livesAmount = 20;
		Save._lastRefillTime = Utils.GetTime() - 1000;
		World.Tap("OnPlayButtonPressed");
		Assert.Equal(20, Save._livesAmount);
		// At 20 nothing is added, yet the refill time is reset to now.
		Assert.InRange(Utils.GetTime() - Save._lastRefillTime, 0, 5);
	}

	[Fact]
	public void PlayWithNoEnergyShowsTheEnergyPanelWithTheWait()
	{
		World.MainMenu();
		Save._livesAmount = 0;
		Save._lastRefillTime = Utils.GetTime() - 29.5;
		World.Tap("OnPlayButtonPressed");
		// With 29.5 seconds gone the panel shows 1:30 left and the selection screen does not open.
		Assert.Equal("1:30", World.Text("EnergyWatch2Text"));
		Assert.Null(World.Find("SelectionMenu"));
	}

	[Fact]
	public void SelectionShowsTheLockedPopupAndTheTutorialThatLoadsTheGame()
	{
		World.MainMenu();
		Save._unlockedGame02 = false;
		Save._tutorialGame01 = false;
		Save._livesAmount = 30;
		World.Tap("OnPlayButtonPressed");
		World.Tap("OnPanelRightButtonPressed");
		Assert.Equal("Game02Locked", World.Sprite("SelectionImage"));
		// Game 2 is locked, so selecting it opens the popup instead of loading the game.
		World.Tap("OnSelectButtonPressed");
		Assert.NotNull(World.Find("PopupMessage"));
		World.Tap("OnPopupCloseButtonPressed");

		World.Tap("OnPanelLeftButtonPressed");
		World.Tap("OnSelectButtonPressed");
		Assert.Equal("Game01Tutorial", World.Sprite("TutorialImage"));
		// Closing the tutorial marks it seen and loads Game01.
		World.Tap("OnTutorialButtonPressed");
		Assert.True(Save._tutorialGame01);
		Assert.Equal("Game01", Engine.SceneName);
	}

	[Fact]
	public void ALearntGameLoadsAtOnceAndBackReturnsToTheMainMenu()
	{
		World.MainMenu();
		Save._unlockedGame02 = true;
		Save._tutorialGame02 = true;
		Save._livesAmount = 30;
		World.Tap("OnPlayButtonPressed");
		World.Tap("OnBackButtonPressed");
		Assert.NotNull(World.Find("MainMenu"));
		World.Tap("OnPlayButtonPressed");
		World.Tap("OnPanelRightButtonPressed");
		Assert.Equal("Game02", World.Sprite("SelectionImage"));
		// With game 2 unlocked and its tutorial seen, Select loads the scene at once.
		World.Tap("OnSelectButtonPressed");
		Assert.Equal("Game02", Engine.SceneName);
	}

	[Fact]
	public void ShopShowsEachItemAndItsTierButtonsBuyTheMatchingGood()
	{
		World.MainMenu();
		Save._candyAmount = 150;
		Save._barAmount = 2;
		World.Tap("OnShopButtonPressed");
		// 150 candies show as 99.
		Assert.Equal(("Candy", "99", "2"), (World.Text("PowerUpCategoryText"), World.Text("Item1AmountText"), World.Text("Item4AmountText")));

		string[] goods = { "candy", "spinach", "drink", "bar" };
		string[] amounts = { "20", "50", "150", "350" }, days = { "1d", "3d", "5d", "12d" };
		for (int item = 1; item <= 4; item++)
		{
			World.Tap("OnItem" + item + "ButtonPressed");
			for (int tier = 1; tier <= 4; tier++)
			{
				Engine.TakeLog();
				World.Tap("OnTier" + tier + "ButtonPressed");
				// The id joins the good's name and the tier amount, using days for the bar: item 1
				// tier 3 is candy_150 and item 4 tier 4 is bar_12d.
				string id = goods[item - 1] + "_" + (item == 4 ? days : amounts)[tier - 1];
				Assert.Contains("PaymentManager: Shop purchase Started: " + id, Engine.TakeLog());
			}
		}
		Assert.Equal(("Healthy Bar", "Bar", "12d", "$4.99"), (World.Text("PowerUpCategoryText"), World.Sprite("Tier4IconImage"), World.Text("Tier4AmountText"), World.Text("Tier4PriceText")));
		Assert.StartsWith("Get these", World.Text("PowerUpDescriptionText"));
		World.Tap("OnBackButtonPressed");
		Assert.NotNull(World.Find("MainMenu"));
	}

	[Fact]
	public void ACompletedPurchaseAddsSavesRefreshesTheShopAndIsTracked()
	{
		World.MainMenu();
		Save._spinachAmount = 0;
		World.Tap("OnShopButtonPressed");
		World.Tap("OnItem2ButtonPressed");
		// A tier tap only starts a purchase, which the stub cancels, so nothing is added.
		World.Tap("OnTier2ButtonPressed");
		Assert.Equal(0, Save._spinachAmount);

		Engine.TakeLog();
		// Completing it adds 50 spinach, saves, refreshes the shop label and passes the purchase
		// to Tapjoy tracking.
		SoomlaStore.CompletePurchase("spinach_50");
		Assert.Equal(50, Save._spinachAmount);
		Assert.Equal("50", World.Text("Item2AmountText"));
		Assert.Equal(50, World.Saved()._spinachAmount);
		Assert.Contains("Tapjoy tracked purchase: spinach_50", Engine.TakeLog());
	}

	[Fact]
	public void EachGoodAddsItsAmount()
	{
		World.MainMenu();
		System.Func<int>[] counts = { () => Save._candyAmount, () => Save._spinachAmount, () => Save._livesAmount, () => Save._barAmount };
		string[] goods = { "candy", "spinach", "drink", "bar" };
		int[] amounts = { 20, 50, 150, 350 }, days = { 1, 3, 5, 12 };
		for (int good = 0; good < 4; good++)
		{
			for (int tier = 0; tier < 4; tier++)
			{
				// Drink packs add to _livesAmount, and bar packs add their day count as bars, so
				// bar_12d adds 12.
				int before = counts[good](), amount = (good == 3 ? days : amounts)[tier];
				SoomlaStore.CompletePurchase(goods[good] + "_" + amount + (good == 3 ? "d" : ""));
				Assert.Equal(before + amount, counts[good]());
			}
		}
	}

	[Fact]
	public void RemovingAdsSwapsTheMainMenuButtons()
	{
		World.MainMenu();
		Save._adsRemoved = false;
		World.MainMenu();
		// The tap starts a purchase that the stub cancels, so ads stay.
		World.Tap("OnRemoveAdsButtonPressed");
		Assert.False(Save._adsRemoved);

		SoomlaStore.CompletePurchase("removeads");
		Assert.True(World.Saved()._adsRemoved);
		Assert.NotNull(World.Find("OtherGamesButton"));
		Assert.Null(World.Find("RemoveAdsButton"));
		Save._adsRemoved = false;
	}

	[Fact]
	public void FreeStuffOpensTheOfferwallAndEarnedCurrencyAddsEnergy()
	{
		World.MainMenu();
		World.Tap("OnShopButtonPressed");
		Engine.TakeLog();
		World.Tap("OnFreeStuffButtonPressed");
		Assert.Contains("Offerwall ShopOfferwall opened", Engine.TakeLog());
		Assert.Null(World.Find("PopupMessage"));

		Save._livesAmount = 10;
		// 7 earned Power Juice add 7 energy: 10 becomes 17, shown and saved.
		TapjoyUnity.Tapjoy.EarnCurrency("Power Juice", 7);
		Assert.Equal("17", World.Text("Item3AmountText"));
		Assert.Equal(17, World.Saved()._livesAmount);
	}

	[Fact]
	public void WatchFetchesAVideoThenAWatchedOneGivesFiveEnergy()
	{
		World.MainMenu();
		// The first two presses only bring up the popup; after one frame the next press adds 5.
		Engine.Tap("OnWatchButtonPressed");
		Engine.Tap("OnWatchButtonPressed");
		Assert.NotNull(World.Find("PopupMessage"));
		Engine.Frame();

		Save._livesAmount = 3;
		World.Tap("OnWatchButtonPressed");
		Assert.Equal(8, Save._livesAmount);
		Assert.Equal(8, World.Saved()._livesAmount);
	}

	[Fact]
	public void LeaderboardRateAndOtherGamesOpenTheirScreens()
	{
		World.MainMenu();
		Engine.TakeLog();
		World.Tap("OnLeaderboardButtonPressed");
		World.Tap("OnRateButtonPressed");
		World.Tap("OnOtherGamesButtonPressed");
		string[] log = Engine.TakeLog();
		Assert.Contains(log, line => line.StartsWith("Leaderboards:"));
		Assert.Contains(log, line => line.StartsWith("OpenURL: market://details?id="));
		// The other-games link is the store's developer page, with the name plus-encoded.
		Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=Sample+Studio", log);
	}

	[Fact]
	public void TotalTapsUnlockEachAchievementOnce()
	{
		World.MainMenu();
		Save._totalTaps = 150;
		Social.Achievements.Clear();
		// 150 plus 500 is 650, which passes 200, 400 and 600.
		Game._socialManager.UpdateAchievements(500);
		Assert.Equal(new[] { "YOUR_200_TAPS_ACHIEVEMENT_ID", "YOUR_400_TAPS_ACHIEVEMENT_ID", "YOUR_600_TAPS_ACHIEVEMENT_ID" }, Social.Achievements);
		// After two more calls of 1000 the total is 1000 and only 800 and 1000 are added, so no
		// achievement is unlocked twice.
		Game._socialManager.UpdateAchievements(1000);
		Game._socialManager.UpdateAchievements(1000);
		Assert.Equal(5, Social.Achievements.Count);
		Assert.Equal("YOUR_1000_TAPS_ACHIEVEMENT_ID", Social.Achievements.Last());
		Assert.Equal(1000, Save._totalTaps);
	}

	[Fact]
	public void RemindersAreScheduledAgainWhenTheAppComesBack()
	{
		World.MainMenu();
		NotificationManager.Scheduled.Clear();
		// Pausing leaves nothing scheduled; resuming schedules the three reminders again.
		Engine.Pause(true);
		Assert.Empty(NotificationManager.Scheduled);
		Engine.Pause(false);
		Assert.Equal(new[] { 0, 1, 2 }, NotificationManager.Scheduled.Keys);
	}

	[Fact]
	public void DebugPanelListsTheDataFolderThenShowsStoreStepsAndHides()
	{
		World.MainMenu();
		Save.Save();
		World.Tap("ShowDebugPanel");
		string text = Game._debugPanel._text.text;
		Assert.StartsWith("DIRECTORIES:\n", text);
		// The files line counts the entries in the data folder's files directory.
		Assert.Contains("\nfiles - " + Directory.GetFiles(Path.Combine(World.Data, "files")).Length + "\n", text);
		Assert.EndsWith("FILES:\n\nSave file:\n\n" + Save._savePath + "\n\n" + Save._gameDataJson, text);

		World.Tap("OnShopButtonPressed");
		World.Tap("OnTier1ButtonPressed");
		// An unknown id makes the stub raise a store error with code 0, which the panel lists
		// after the cancelled candy_20 purchase.
		StoreInventory.BuyItem("unknown");
		Assert.Equal("Item tier1 pressed: 1\n\nShop purchase Started: candy_20\n\nShop purchase cancelled: candy_20\n\nShop Error with code: 0", World.Text("Text"));
		World.Tap("OnButtonPressed");
		Assert.Null(World.Find("DebugPanel"));
	}

	[Fact]
	public void FPSCounterShowsTheMeanColouredBySpeedAndLivesOnAcrossScenes()
	{
		World.MainMenu();
		GameObject counter = Engine.Objects.Single(o => o.name == "FPSCounter");
		// The counter is switched on only here; the finally block turns it off and restores 60
		// fps.
		counter.GetComponent<FPSCounter>().showFPS = true;
		try
		{
			Engine.Wait(0.5f);
			// At 60 fps the label is tinted green, at 20 yellow and at 5 red.
			Assert.Contains("label: 60.00 RGBA(0.5, 1, 0.5, 1)\n", Engine.Screen());
			World.OpenGame(1);
			Application.targetFrameRate = 20;
			Engine.Wait(1);
			Assert.Contains("label: 20.00 RGBA(1, 1, 0.5, 1)\n", Engine.Screen());
			World.MainMenu();
			// The same counter object survives the trip through the game scene.
			Assert.Same(counter, Engine.Objects.Single(o => o.name == "FPSCounter"));
			Application.targetFrameRate = 5;
			Engine.Wait(1);
			Assert.Contains("label: 5.00 RGBA(1, 0.5, 0.5, 1)\n", Engine.Screen());
		}
		finally
		{
			counter.GetComponent<FPSCounter>().showFPS = false;
			Application.targetFrameRate = 60;
		}
	}

	[Fact]
	public void BackClosesThePopupThenThePanelThenLeavesEachScreen()
	{
		World.MainMenu();
		MainMenu main = World.Find("MainMenu").GetComponent<MainMenu>();
		main._popupMessage.SetActive(true);
		main._energyMenu.SetActive(true);
		// Back closes the popup first, then the energy panel, and then requests quit.
		Engine.Back();
		Assert.Equal((false, true), (main._popupMessage.activeSelf, main._energyMenu.activeSelf));
		Engine.Back();
		Assert.False(main._energyMenu.activeSelf);
		Engine.Back();
		Assert.True(Engine.QuitRequested);
		// Cleared so later tests start without a quit request.
		Engine.QuitRequested = false;

		Save._livesAmount = 30;
		World.Tap("OnPlayButtonPressed");
		SelectionMenu selection = World.Find("SelectionMenu").GetComponent<SelectionMenu>();
		selection._popupMessage.SetActive(true);
		selection._tutorial.SetActive(true);
		// On the selection screen Back closes the popup, then the tutorial, then returns to the
		// main menu.
		Engine.Back();
		Assert.Equal((false, true), (selection._popupMessage.activeSelf, selection._tutorial.activeSelf));
		Engine.Back();
		Engine.Back();
		Assert.NotNull(World.Find("MainMenu"));

		World.Tap("OnShopButtonPressed");
		World.Find("ShopMenu").GetComponent<ShopMenu>()._popupMessage.SetActive(true);
		// On the shop screen Back first closes the popup, then returns to the main menu.
		Engine.Back();
		Assert.NotNull(World.Find("ShopMenu"));
		Engine.Back();
		Assert.NotNull(World.Find("MainMenu"));
	}
}
