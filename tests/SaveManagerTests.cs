/*
 * Tests that SaveManager writes its progress as one JSON line and reads it back, falling back to
 * defaults when the file is missing or unparsable, and to an older copy under app_data when the
 * main file is absent. Every test goes through Load, which rewrites both files under World.Data
 * and then adds a new SaveManager component. The tests read its fields right after AddComponent,
 * so the load has already happened by then.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveManagerTests
{
	static readonly string MainFile = Path.Combine(World.Data, "files", "GameData.json");
	static readonly string OldCopy = Path.Combine(World.Data, "app_data", "GameData.json");

	static SaveManager Load(string mainFile, string oldCopy = null)
	{
		// Both files are deleted first so nothing left by an earlier test is read. A null argument
		// leaves that file absent.
		Directory.CreateDirectory(Path.GetDirectoryName(MainFile));
		Directory.CreateDirectory(Path.GetDirectoryName(OldCopy));
		File.Delete(MainFile);
		File.Delete(OldCopy);
		if (mainFile != null) File.WriteAllText(MainFile, mainFile);
		if (oldCopy != null) File.WriteAllText(OldCopy, oldCopy);
		return new GameObject("SaveManagerUnderTest").AddComponent<SaveManager>();
	}

	static void AssertDefaults(SaveManager save)
	{
		Assert.Equal((30, 0, 0, 0, 400, 400, 0), (save._livesAmount, save._candyAmount, save._spinachAmount, save._barAmount, save._game01Weight, save._game02Weight, save._totalTaps));
		Assert.False(save._tutorialGame01 || save._unlockedGame02 || save._tutorialGame02 || save._adsRemoved);
		// The refill time defaults to the current time, with up to 5 seconds allowed for the test
		// to run.
		Assert.InRange(Utils.GetTime() - save._lastRefillTime, 0, 5);
	}

	[Fact]
	public void SaveIsOneLineOfFourteenKeysReadBackByANewSaveManager()
	{
		SaveManager save = Load(null);
		save._livesAmount = 7; save._candyAmount = 3; save._spinachAmount = 4; save._barAmount = 2;
		save._tutorialGame01 = true; save._unlockedGame02 = true; save._tutorialGame02 = true;
		save._game01Weight = 371; save._game02Weight = 299;
		// Fractional times check that doubles survive the round trip exactly.
		save._lastRefillTime = 1000.5; save._lastGame01WeightTime = 2000.25; save._lastBarTime = 3000.125;
		save._totalTaps = 612; save._adsRemoved = true;
		save.Save();

		string[] lines = File.ReadAllLines(MainFile);
		Assert.Single(lines);
		Assert.Equal(14, System.Text.Json.JsonDocument.Parse(lines[0]).RootElement.EnumerateObject().Count());

		SaveManager read = World.Saved();
		Assert.Equal((7, 3, 4, 2, 371, 299, 612), (read._livesAmount, read._candyAmount, read._spinachAmount, read._barAmount, read._game01Weight, read._game02Weight, read._totalTaps));
		Assert.True(read._tutorialGame01 && read._unlockedGame02 && read._tutorialGame02 && read._adsRemoved);
		Assert.Equal((1000.5, 2000.25, 3000.125), (read._lastRefillTime, read._lastGame01WeightTime, read._lastBarTime));
	}

	[Fact]
	public void NoFileGivesTheDefaults()
	{
		AssertDefaults(Load(null));
	}

	[Fact]
	public void AnUnparsableFileGivesTheDefaults()
	{
		AssertDefaults(Load("{not json"));
	}

	[Fact]
	public void AMissingKeyTakesItsDefault()
	{
		// Key names differ from field names: "Lives" fills _livesAmount and "HulaUnlocked" fills
		// _unlockedGame02.
		SaveManager save = Load("{\"Lives\":12,\"HulaUnlocked\":true}");
		Assert.Equal(12, save._livesAmount);
		Assert.True(save._unlockedGame02);
		Assert.Equal(400, save._game01Weight);
		Assert.False(save._adsRemoved);
	}

	[Fact]
	public void TheOldCopyInAppDataIsReadWhenTheMainFileIsAbsent()
	{
		Assert.Equal(9, Load(null, "{\"Lives\":9}")._livesAmount);
		// With both files present, the main file wins, so this gives 5, not 9.
		Assert.Equal(5, Load("{\"Lives\":5}", "{\"Lives\":9}")._livesAmount);
	}
}
