/*
 * Checks the hula-hoop game. Each test opens scene 2, writes save fields, then steps frames and
 * taps while reading the front hoop's horizontal position from the scene's GameManager02. The hoop
 * swings out to a turn point on each side of 0, and Turn taps shortly before it to keep the run
 * going. Most tests therefore rest on the hoop's speed and the tap window around each turn point.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class Game02Tests
{
	static SaveManager Save { get { return Game._saveManager; } }

	static GameManager02 Open(int weight = 400)
	{
		World.OpenGame(2);
		Save._game02Weight = weight;
		// The manager is found by object name among all engine objects; Single throws if there is
		// none or more than one.
		return Engine.Objects.Single(o => o.name == "GameManager02").GetComponent<GameManager02>();
	}

	static float X(GameManager02 game)
	{
		return game._frontHula.localPosition.x;
	}

	/// <summary>Taps when the hoop heads out and is 30 units short of its turn point, and lets it turn.</summary>
	static void Turn(GameManager02 game)
	{
		float last = X(game);
		// Leaves the loop once the hoop moves away from 0 and is at least 65 from it.
		for (int i = 0; !(Math.Abs(X(game)) > Math.Abs(last) && Math.Abs(X(game)) >= 65); i++)
		{
			Assert.True(i < 100, "the hoop stopped");
			last = X(game);
			Engine.Frame();
		}
		World.Tap("OnHulaButtonPressed");
		// The 0.15 s wait lets the hoop turn before the next call starts watching.
		Engine.Wait(0.15f);
	}

	[Fact]
	public void TimedTapsTurnTheHoopAndNoTapEndsTheRunOnTheSecondBoards()
	{
		GameManager02 game = Open();
		World.Countdown();
		Social.Scores.Clear();
		Turn(game);
		Assert.Equal(("01c", "Taps: 1"), (World.Sprite("Character"), World.Text("TapsText")));
		Assert.True(X(game) > -95);
		Turn(game);
		Assert.Equal(("01a", "Taps: 2"), (World.Sprite("Character"), World.Text("TapsText")));
		Engine.Wait(0.2f);
		// The 01a pose changes to 01b after 0.2 s.
		Assert.Equal("01b", World.Sprite("Character"));

		World.Lose();
		// With no tap the hoop runs past the turn point to -175 or beyond, and both score boards
		// get 400 lbs and 2 taps.
		Assert.True(X(game) <= -175);
		Assert.Equal(("LBS: 400", "TAPS: 2"), (World.Text("GameOverLbsText"), World.Text("GameOverTapsText")));
		Assert.Equal(new[] { ("YOUR_SCORE_LEADERBOARD_2_ID", 400L), ("YOUR_TAPS_LEADERBOARD_2_ID", 2L) }, Social.Scores);
	}

	[Fact]
	public void ATapTooEarlyOrPastTheTurnPointEndsTheRun()
	{
		GameManager02 game = Open();
		World.Countdown();
		Turn(game);
		while (X(game) < -30) Engine.Frame();
		// A tap while the hoop is still within 30 of centre is too early and ends the run; the
		// hoop then runs out to 175 or beyond.
		World.Tap("OnHulaButtonPressed");
		World.Lose();
		Assert.True(X(game) >= 175);

		World.Tap("OnRetryButtonPressed");
		World.Countdown();
		while (X(game) > -100) Engine.Frame();
		// Once the hoop is at -100 or beyond it is too late: the tap loses and the hoop shows at
		// -95.
		World.Tap("OnHulaButtonPressed");
		Assert.Equal(("Lost", -95f), (World.Text("TapsText"), X(game)));
	}

	[Fact]
	public void EveryTenthTurnTakesOffAPoundOrTwoWithSpinachNotBelow120()
	{
		GameManager02 game = Open(122);
		Save._spinachAmount = 1;
		World.Countdown();
		Assert.Equal("32b", World.Sprite("Character"));
		Engine.TakeLog();
		// Ten turns take 122 to 121; after spinach, ten more would give 119 but stop at 120, still
		// with the reach-150 sound.
		for (int i = 0; i < 10; i++) Turn(game);
		Assert.Equal(121, Save._game02Weight);
		Assert.Contains("Sound: AudioLoseLbsClip", Engine.TakeLog());

		World.Tap("OnItem2ButtonPressed");
		for (int i = 0; i < 10; i++) Turn(game);
		Assert.Equal((120, "120 lbs"), (Save._game02Weight, World.Text("LbsText")));
		Assert.Contains("Sound: AudioReach150Clip", Engine.TakeLog());
	}

	[Fact]
	public void TheHoopShrinksWithTheWeight()
	{
		// Weight and expected hoop scale: 373 gives 1, 372 down to 317 give 0.93, 316 gives 0.89,
		// and so on down to 148, which gives 0.61.
		foreach ((int weight, float scale) in new[] { (373, 1f), (372, 0.93f), (317, 0.93f), (316, 0.89f), (261, 0.85f), (233, 0.80f), (205, 0.77f), (177, 0.72f), (149, 0.67f), (148, 0.61f) })
		{
			GameManager02 game = Open(weight);
			Engine.Frame();
			// The front and back hoops get the same scale.
			Assert.Equal((scale, scale), (game._frontHula.localScale.x, game._backHula.localScale.x));
		}
	}

	[Fact]
	public void CandySlowsTheHoopAndEachItemIsUsedOnceARun()
	{
		GameManager02 game = Open();
		Save._candyAmount = 2;
		Save._spinachAmount = 2;
		Engine.Frame();
		// Each item is tapped twice, yet only one of each is used.
		foreach (string item in new[] { "OnItem1ButtonPressed", "OnItem1ButtonPressed", "OnItem2ButtonPressed", "OnItem2ButtonPressed" }) World.Tap(item);
		Assert.Equal(("1", "1"), (World.Text("Item1AmountText"), World.Text("Item2AmountText")));
		World.Countdown();
		Engine.Wait(0.5f);
		// With candy, 0.5 s of play leaves the hoop between -135.5 and -134.
		Assert.InRange(X(game), -135.5f, -134f);
	}

	[Fact]
	public void ContinueRecentresTheHoopAndRetryResetsTheRun()
	{
		GameManager02 game = Open();
		Save._candyAmount = 5;
		World.Countdown();
		Turn(game);
		World.Tap("OnItem1ButtonPressed");
		World.Tap("OnPauseButtonPressed");
		World.Tap("OnContinueButtonPressed");
		// Continue puts the hoop back at 0 and keeps the taps.
		Assert.Equal(0, X(game));
		World.Countdown();
		Engine.Wait(0.1f);
		Assert.InRange(X(game), -27.5f, -26.5f);
		Assert.Equal("Taps: 1", World.Text("TapsText"));

		World.Lose();
		World.Tap("OnRetryButtonPressed");
		Assert.Equal((0f, "Taps: 0"), (X(game), World.Text("TapsText")));
		World.Countdown();
		Engine.Wait(0.1f);
		// Without candy, 0.1 s reaches about -31 against about -27 with it; candy is usable again
		// in the new run, taking 4 down to 3.
		Assert.InRange(X(game), -31.5f, -30.5f);
		World.Tap("OnItem1ButtonPressed");
		Assert.Equal(3, Save._candyAmount);
	}
}
