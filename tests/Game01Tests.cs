/*
 * Checks the rope-jumping game end to end. Each test opens scene 1, writes the fields it needs
 * into the game's save manager, then steps frames, taps buttons by handler name and waits. It then
 * asserts on label texts, sprite names, the save manager, the saved copy and the log. Rope reads
 * the front rope's frame from its sprite name, and Jump polls it to time each tap, so most runs
 * hang on the rope's speed and the frame window that counts as a good jump. Where a test changes
 * _adsRemoved, it sets it back to false before it ends.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Game01Tests
{
	static SaveManager Save { get { return Game._saveManager; } }

	static GameMenu Open(int weight = 400)
	{
		GameMenu menu = World.OpenGame(1);
		// Written after the scene has opened; the weight checks below read it only once a
		// countdown or a retry has run.
		Save._game01Weight = weight;
		return menu;
	}

	/// <summary>The rope frame shown in front of the character, or -1 while it is behind.</summary>
	static int Rope()
	{
		// The frame number follows a four-character prefix in the sprite name, so a name ending in
		// 15 gives 15; no FrontRope object means the rope is behind.
		return World.Find("FrontRope") == null ? -1 : int.Parse(World.Sprite("FrontRope").Substring(4));
	}

	/// <summary>Jumps when the rope shows that frame, and lets the rope pass under.</summary>
	static void Jump(int at)
	{
		// Polls one frame at a time until the wanted frame shows, and fails after 100 frames so a
		// rope that no longer turns cannot hang the test.
		for (int i = 0; Rope() != at; i++)
		{
			Assert.True(i < 100, "the rope stopped");
			Engine.Frame();
		}
		World.Tap("OnJumpButtonPressed");
		// The wait lets the rope pass under, so the next Jump starts polling on the following
		// turn.
		Engine.Wait(0.2f);
	}

	[Fact]
	public void CountdownShowsThreeTwoOneStartThenTheRopeTurns()
	{
		Open();
		// One frame lets the countdown appear before the loop reads its label.
		Engine.Frame();
		List<string> shown = new List<string>();
		int frames = 0;
		// Counts frames while GameCountdown exists and records each label once, when it changes.
		for (; World.Find("GameCountdown") != null; frames++)
		{
			if (shown.LastOrDefault() != World.Text("GameCountdown")) shown.Add(World.Text("GameCountdown"));
			Engine.Frame();
		}
		Assert.Equal(new[] { "3", "2", "1", "Start!" }, shown);
		// 144 to 150 frames is about 2.4 to 2.5 seconds at the default step of one sixtieth of a
		// second.
		Assert.InRange(frames, 144, 150);
		Assert.Equal(0, Rope());
		Engine.Wait(0.1f);
		// The rope starts on frame 0 when play begins and has reached frame 3 after 0.1 s.
		Assert.Equal(3, Rope());
	}

	[Fact]
	public void TenGoodJumpsTakeAPoundOffAndAMissIsLostAndUnlocksTheHulaGame()
	{
		// At 376 lbs, ten good jumps at frames 15 to 19 (i % 5 runs through them twice) take the
		// weight to 375 and play the lose-pound sound, while game 2 stays locked.
		Open(376);
		Save._unlockedGame02 = false;
		World.Countdown();
		Engine.TakeLog();
		for (int i = 0; i < 10; i++) Jump(15 + i % 5);
		Assert.True(int.Parse(World.Sprite("BackRope").Substring(4)) >= 20);
		Assert.Equal(("Taps: 10", "375 lbs"), (World.Text("TapsText"), World.Text("LbsText")));
		Assert.Contains("Sound: AudioLoseLbsClip", Engine.TakeLog());
		Assert.False(Save._unlockedGame02);

		// Zeroed so the range check below proves that losing wrote a fresh time.
		Save._lastGame01WeightTime = 0;
		// Frame 14 is one short of the window the good jumps used, so this tap loses; the rope
		// stays on 19 and game 2 unlocks.
		Jump(14);
		Assert.Equal("Lost", World.Text("TapsText"));
		Assert.Equal(19, Rope());
		Assert.InRange(Utils.GetTime() - Save._lastGame01WeightTime, 0, 5);
		Assert.True(Save._unlockedGame02);
	}

	[Fact]
	public void WeightGainsAPoundPerTwelveHoursAndTheLookFollowsIt()
	{
		Open(371);
		// 25 hours since the last weigh-in hold two whole 12-hour steps, so 371 becomes 373 once
		// the countdown starts.
		Save._lastGame01WeightTime = Utils.GetTime() - 25 * 3600;
		World.Countdown();
		Assert.Equal(373, Save._game01Weight);
		Assert.Equal("04a", World.Sprite("CharacterImage"));
		// A jump refreshes the look: 373 shows 04a, 372 shows 05a, and 364 after a retry shows
		// 06a.
		Save._game01Weight = 372;
		Jump(16);
		Assert.Equal("05a", World.Sprite("CharacterImage"));

		World.Lose();
		World.Tap("OnRetryButtonPressed");
		World.Countdown();
		Save._game01Weight = 364;
		Jump(16);
		Assert.Equal("06a", World.Sprite("CharacterImage"));
	}

	[Fact]
	public void AHealthyBarStopsTheGainAndOneIsUsedADayUpTo400()
	{
		Open(399);
		Save._barAmount = 3;
		// 2.5 days since the last bar hold two whole days, so two of the three bars are used and
		// the weight stays at 399 despite ten days of gain.
		Save._lastBarTime = Utils.GetTime() - 2.5 * 86400;
		Save._lastGame01WeightTime = Utils.GetTime() - 10 * 86400;
		World.Countdown();
		Assert.Equal((1, 399), (Save._barAmount, Save._game01Weight));
		Assert.InRange(Utils.GetTime() - Save._lastBarTime, 0, 5);

		World.Lose();
		// With no bars left, ten days of gain (twenty 12-hour steps) on retry end at 400, not at
		// 399 plus twenty.
		Save._barAmount = 0;
		Save._lastGame01WeightTime = Utils.GetTime() - 10 * 86400;
		World.Tap("OnRetryButtonPressed");
		Assert.Equal(400, Save._game01Weight);
	}

	[Fact]
	public void GameOverSpendsEnergySavesReportsFlashesThenShowsTheScreen()
	{
		GameMenu menu = Open(390);
		World.Countdown();
		Save._livesAmount = 1;
		Save._totalTaps = 199;
		// With 49.5 seconds gone the game-over timer is expected to read 1:10, twenty seconds less
		// than the 1:30 expected after 29.5 seconds.
		Save._lastRefillTime = Utils.GetTime() - 49.5;
		Social.Scores.Clear();
		// One good jump scores one tap and the missed pass after it ends the run: the boards get
		// 390 lbs and 1 tap, and 199 plus 1 reaches the 200-taps achievement.
		Jump(17);
		// Energy is already spent and saved and the scores sent when the flash shows, but the
		// game-over screen is not up yet.
		for (int i = 0; World.Find("GameFlash") == null; i++) Engine.Frame();
		Assert.Equal(0, World.Saved()._livesAmount);
		Assert.Equal(new[] { ("YOUR_SCORE_LEADERBOARD_ID", 390L), ("YOUR_TAPS_LEADERBOARD_ID", 1L) }, Social.Scores);
		Assert.Equal("YOUR_200_TAPS_ACHIEVEMENT_ID", Social.Achievements.Last());
		Assert.Null(World.Find("GameOverMenu"));

		// After 0.85 s the flash is gone and the screen shows the run's values and the character's
		// current sprite.
		Engine.Wait(0.85f);
		Assert.Null(World.Find("GameFlash"));
		Assert.Equal(("LBS: 390", "TAPS: 1", "POWER JUICES LEFT: 0", "1:10"), (World.Text("GameOverLbsText"), World.Text("GameOverTapsText"), World.Text("GameOverPowerJuicesLeftText"), World.Text("GameOverWatch2Text")));
		Assert.Same(menu._character.sprite, menu._characterImage.sprite);
	}

	[Fact]
	public void EveryFifthGameOverShowsAnInterstitialBehindTheLockScreenUnlessAdsAreRemoved()
	{
		GameMenu menu = Open();
		Save._adsRemoved = false;
		Engine.TakeLog();
		for (int run = 1; run <= 10; run++)
		{
			// From run 6 ads are removed, so of ten game overs only run 5 shows the interstitial
			// and the lock screen.
			if (run == 6) Save._adsRemoved = true;
			World.Lose();
			Assert.Equal(run == 5, menu._lockScreen.activeSelf);
			Assert.Equal(run == 5, Engine.TakeLog().Contains("Heyzap Interstitial: show"));
			// The lock screen is gone after the next frame.
			Engine.Frame();
			Assert.False(menu._lockScreen.activeSelf);
			// Refilled each run so Retry always starts a new run rather than opening the energy
			// panel.
			Save._livesAmount = 30;
			World.Tap("OnRetryButtonPressed");
		}
		Save._adsRemoved = false;
	}

	[Fact]
	public void RetryRefillsThenStartsANewRunOrShowsTheEnergyPanel()
	{
		Open();
		Save._candyAmount = 5;
		World.Countdown();
		// Candy is used once here, leaving 4; after the retry a second use leaves 3, so the
		// once-a-run limit resets with each run.
		World.Tap("OnItem1ButtonPressed");
		Jump(16);
		World.Lose();
		Save._livesAmount = 0;
		// 250 seconds give two energy, which fits one per 120 seconds, so Retry starts a run with
		// 2 instead of opening the energy panel.
		Save._lastRefillTime = Utils.GetTime() - 250;
		World.Tap("OnRetryButtonPressed");
		Assert.Equal((2, "Taps: 0", "3"), (Save._livesAmount, World.Text("TapsText"), World.Text("GameCountdown")));
		Assert.Null(World.Find("GameOverMenu"));
		World.Tap("OnItem1ButtonPressed");
		Assert.Equal(3, Save._candyAmount);

		World.Lose();
		Save._livesAmount = 0;
		// With 29.5 seconds gone no energy is due, so Retry opens the energy panel with 1:30 left
		// and the game-over screen stays.
		Save._lastRefillTime = Utils.GetTime() - 29.5;
		World.Tap("OnRetryButtonPressed");
		Assert.Equal("1:30", World.Text("EnergyWatch2Text"));
		Assert.NotNull(World.Find("GameOverMenu"));
	}

	[Fact]
	public void PauseStopsTheRopeAndContinueCountsDownAgain()
	{
		Open();
		World.Countdown();
		Engine.Wait(0.2f);
		World.Tap("OnPauseButtonPressed");
		int rope = Rope();
		// A second of frames does not move the paused rope.
		Engine.Wait(1);
		Assert.Equal(rope, Rope());
		Assert.NotNull(World.Find("PauseMenu"));

		// Continue restarts the countdown with the rope back on frame 0.
		World.Tap("OnContinueButtonPressed");
		Assert.Equal(("3", 0), (World.Text("GameCountdown"), Rope()));
		Assert.Null(World.Find("PauseMenu"));
		World.Countdown();
		// An app pause just after the countdown opens the pause menu and removes the countdown.
		Engine.Pause(true);
		Assert.NotNull(World.Find("PauseMenu"));
		Assert.Null(World.Find("GameCountdown"));
	}

	[Fact]
	public void CandySlowsTheRopeOnceARunAndTheOtherItemsOnlyLog()
	{
		Open();
		Save._candyAmount = 1;
		Save._spinachAmount = 0;
		Engine.Frame();
		// With no spinach its button is disabled; using the last candy disables the candy button
		// as well.
		Assert.False(World.Find("Item2Button").GetComponent<Button>().interactable);
		World.Tap("OnItem1ButtonPressed");
		Assert.Equal((0, "0"), (Save._candyAmount, World.Text("Item1AmountText")));
		Assert.False(World.Find("Item1Button").GetComponent<Button>().interactable);
		Save._candyAmount = 5;
		// A second candy in the same run is refused even with five in stock.
		World.Tap("OnItem1ButtonPressed");
		Assert.Equal(5, Save._candyAmount);

		World.Countdown();
		int frames = 0;
		for (; World.Text("TapsText") != "Lost"; frames++) Engine.Frame();
		// With no jump, the slowed rope ends the run after 36 to 38 frames.
		Assert.InRange(frames, 36, 38);
		Engine.TakeLog();
		// Items 3 and 4 only write their names to the log.
		World.Tap("OnItem3ButtonPressed");
		World.Tap("OnItem4ButtonPressed");
		Assert.Equal(new[] { "<color=cyan>Energy Drinks</color>", "<color=cyan>Healthy Bar</color>" }, Engine.TakeLog());
	}

	[Fact]
	public void SpinachTakesTwoPoundsOffOnceARunButNotBelow150()
	{
		Open(151);
		Save._spinachAmount = 2;
		World.Countdown();
		// Only the first tap in a run uses spinach, leaving 1 of 2.
		World.Tap("OnItem2ButtonPressed");
		World.Tap("OnItem2ButtonPressed");
		Assert.Equal("1", World.Text("Item2AmountText"));
		Engine.TakeLog();
		// 151 less 2 for spinach less 1 for ten taps would be 148, but the weight stops at 150 and
		// the reach-150 sound plays.
		for (int i = 0; i < 10; i++) Jump(16);
		Assert.Equal(150, Save._game01Weight);
		Assert.Contains("Sound: AudioReach150Clip", Engine.TakeLog());
	}

	[Fact]
	public void WatchInTheGamesEnergyPanelGivesFiveEnergyShownOnItsLabel()
	{
		Open();
		World.Countdown();
		Save._livesAmount = 1;
		World.Lose();
		World.Tap("OnRetryButtonPressed");
		Assert.NotNull(World.Find("EnergyMenu"));
		// The first two presses only bring up the popup; after one frame a third press gives five
		// energy, shown and saved.
		Engine.Tap("OnWatchButtonPressed");
		Engine.Tap("OnWatchButtonPressed");
		Assert.NotNull(World.Find("PopupMessage"));
		Engine.Frame();
		int before = Save._livesAmount;
		World.Tap("OnWatchButtonPressed");
		Assert.Equal((before + 5).ToString(), World.Text("Item3AmountText"));
		Assert.Equal(before + 5, World.Saved()._livesAmount);
	}

	[Fact]
	public void ShareTakesAScreenshotThenOpensTheChooserAndTheLinksCarryTheScore()
	{
		Open(390);
		World.Countdown();
		World.Lose();
		Engine.TakeLog();
		World.Tap("OnShareButtonPressed");
		Assert.NotNull(World.Find("ShareMenu"));
		// After 0.1 s the screenshot is on disk, the chooser has been started with it as
		// EXTRA_STREAM, and the share menu is closed.
		Engine.Wait(0.1f);
		string path = Path.Combine(Application.persistentDataPath, "ShareImage.png");
		Assert.True(File.Exists(path));
		string chooser = Engine.TakeLog().Single(l => l.StartsWith("startActivity: "));
		Assert.Contains("extra EXTRA_STREAM=android.net.Uri{path=" + path + "}", chooser);
		Assert.Contains("extra EXTRA_TEXT=Look at my ", chooser);
		Assert.Null(World.Find("ShareMenu"));

		World.Tap("OnTwitterButtonPressed");
		World.Tap("OnFacebookButtonPressed");
		string[] links = Engine.TakeLog();
		// EscapeURL goes through WebUtility.UrlEncode, so "LBS: 390 TAPS: 0 #" becomes
		// LBS%3A+390+TAPS%3A+0+%23, with spaces as plus, colon as %3A and hash as %23.
		Assert.Contains("LBS%3A+390+TAPS%3A+0+%23", links[0]);
		Assert.Contains("&description=LBS%3A+390+TAPS%3A+0&", links[1]);
	}

	[Fact]
	public void HomeAndQuitOpenTheMainMenuShopAndRefillTheShop()
	{
		// Each button leaves the game for the Menu scene and opens the named screen; Open runs
		// each round to get back into the game.
		foreach ((string button, string screen) in new[] { ("OnHomeButtonPressed", "MainMenu"), ("OnQuitButtonPressed", "MainMenu"), ("OnShopButtonPressed", "ShopMenu"), ("OnRefillButtonPressed", "ShopMenu") })
		{
			Open();
			World.Tap(button);
			Assert.Equal("Menu", Engine.SceneName);
			Assert.NotNull(World.Find(screen));
		}
	}

	[Fact]
	public void BackTogglesPauseInPlayThenClosesThePopupThenTheEnergyPanelThenRetriesOnTheGameOverScreen()
	{
		GameMenu menu = Open();
		World.Countdown();
		// In play, Back opens the pause menu, and a second Back continues by restarting the
		// countdown at 3.
		Engine.Back();
		Assert.NotNull(World.Find("PauseMenu"));
		Engine.Back();
		Assert.Equal("3", World.Text("GameCountdown"));
		Assert.Null(World.Find("PauseMenu"));
		World.Lose();
		menu._popupMessage.SetActive(true);
		menu._energyMenu.SetActive(true);
		// On the game-over screen, Back closes the popup before the energy panel, and a third Back
		// retries.
		Engine.Back();
		Assert.Equal((false, true), (menu._popupMessage.activeSelf, menu._energyMenu.activeSelf));
		Engine.Back();
		Assert.False(menu._energyMenu.activeSelf);
		Engine.Back();
		Assert.Null(World.Find("GameOverMenu"));
		Assert.Equal("3", World.Text("GameCountdown"));
	}
}
