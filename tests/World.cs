using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

// The game and the engine are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game's world for the tests: a data folder of their own, and the start's scenes.</summary>
static class World
{
	public static readonly string Data = Directory.CreateTempSubdirectory("game-data").FullName;

	static World()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Data);
		Scenes.Register();
		Scenes.MakeFPSCounter(false);
	}

	public static void Open(string scene)
	{
		Engine.LoadScene(scene);
		Engine.Frame();
	}

	/// <summary>The Menu scene on its main menu.</summary>
	public static void MainMenu()
	{
		Game._menuScreen = MenuManager.MenuScreen.MAINMENU;
		Open("Menu");
	}

	/// <summary>A tap on a button, then a frame, as the start does.</summary>
	public static void Tap(string handler)
	{
		Assert.True(Engine.Tap(handler), "No button " + handler);
		Engine.Frame();
	}

	/// <summary>Game01 or Game02, opened from the selection screen with energy, unlocked and learnt; its Start runs on the next frame.</summary>
	public static GameMenu OpenGame(int game)
	{
		MainMenu();
		SaveManager save = Game._saveManager;
		save._livesAmount = 30;
		save._barAmount = 0;
		save._tutorialGame01 = save._unlockedGame02 = save._tutorialGame02 = true;
		save._lastGame01WeightTime = save._lastBarTime = save._lastRefillTime = Utils.GetTime();
		Tap("OnPlayButtonPressed");
		Tap(game == 1 ? "OnPanelLeftButtonPressed" : "OnPanelRightButtonPressed");
		Tap("OnSelectButtonPressed");
		Assert.Equal("Game0" + game, Engine.SceneName);
		return Engine.Objects.Single(o => o.name == "GameMenu").GetComponent<GameMenu>();
	}

	/// <summary>Frames until the countdown is over.</summary>
	public static void Countdown()
	{
		Engine.Frame();
		while (Find("GameCountdown") != null) Engine.Frame();
	}

	/// <summary>Frames until the game-over screen shows.</summary>
	public static void Lose()
	{
		for (int i = 0; Find("GameOverMenu") == null; i++)
		{
			Assert.True(i < 400, "no game over");
			Engine.Frame();
		}
	}

	/// <summary>The progress saved on disk, read back by a new SaveManager.</summary>
	public static SaveManager Saved()
	{
		SaveManager saved = new GameObject("SaveManagerUnderTest").AddComponent<SaveManager>();
		UnityEngine.Object.Destroy(saved.gameObject);
		return saved;
	}

	public static string Text(string name)
	{
		return Find(name).GetComponent<UnityEngine.UI.Text>().text;
	}

	public static string Sprite(string name)
	{
		return Find(name).GetComponent<UnityEngine.UI.Image>().sprite.name;
	}

	/// <summary>The active object with that name, or null.</summary>
	public static GameObject Find(string name)
	{
		return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}
}
