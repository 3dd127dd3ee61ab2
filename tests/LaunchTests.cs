/*
 * Checks one launch of the menu scene: each manager exists once, music and three reminders start,
 * and the ad button follows the saved _adsRemoved flag.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void MenuOpensOnTheMainMenuWithMusicRemindersAndTheAdsButton()
	{
		World.MainMenu();
		Game._saveManager._adsRemoved = false;
		// Opened again after the flag changes, so the screen reflects it.
		World.MainMenu();

		// A call after launch returns false.
		Assert.False(Game.Initialize());
		foreach (string manager in new[] { "SoundManager", "SaveManager", "SocialManager", "AdsManager", "PaymentsManager" })
		{
			Assert.Single(Host.Engine.Objects, o => o.name == manager);
		}
		Assert.Equal(new[] { 0, 1, 2 }, NotificationManager.Scheduled.Keys);
		// Delays in seconds: 1, 5 and 15 days.
		Assert.Equal(new long[] { 86400, 432000, 1296000 }, NotificationManager.Scheduled.Values.Select(v => v.delay));
		AudioSource music = World.Find("SoundManager").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal("MainMenuMusic", music.clip.name);
		Assert.Equal("MainBackground16-9", World.Find("MainMenu").GetComponent<MainMenu>()._background.sprite.name);
		Assert.NotNull(World.Find("RemoveAdsButton"));
		Assert.Null(World.Find("OtherGamesButton"));

		Game._saveManager._adsRemoved = true;
		World.MainMenu();
		Assert.NotNull(World.Find("OtherGamesButton"));
		Assert.Null(World.Find("RemoveAdsButton"));
		Assert.DoesNotContain(Host.Engine.TakeLog(), line => line.StartsWith("Exception"));
	}
}
