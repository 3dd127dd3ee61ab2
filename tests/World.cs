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
	}

	public static void Open(string scene)
	{
		Engine.LoadScene(scene);
		Engine.Frame();
	}

	/// <summary>The active object with that name, or null.</summary>
	public static GameObject Find(string name)
	{
		return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}
}
