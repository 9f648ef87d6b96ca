/*
 * Starts at home and checks that its buttons open their screens or reach the social platform and
 * the store page. It also checks that the sound, music and notification switches flip and are kept
 * for the next start, and that Back and Escape step down to home.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeAndSettingsTests : GameTest
{
	[Fact]
	public void HomeButtonsReachTheirScreensAndServices()
	{
		data.SetPoints(12);
		Start();
		// While puzzles are downloading, Play leaves the home screen up.
		MyDatabase.downloading = true;
		Tap("Play");
		Assert.Equal("HomeScreen", Top);
		MyDatabase.downloading = false;

		Tap("achievementBt");
		Tap("leaderboardBt");
		Tap("RateButton");
		// The board named points holds the 12 that was saved before Start.
		Assert.Contains("Leaderboard: points 12", log);
		Assert.Contains(log, l => l.StartsWith("Achievements:"));
		Assert.Contains("OpenURL " + GameManager.storeLink, log);

		Tap("SettingButton");
		Assert.Equal("SettingScreen", Top);
	}

	[Fact]
	public void SwitchesFlipShowAndStayAfterARestart()
	{
		Start();
		// Sound is the first AudioSource and music is the second.
		AudioSource sound = game.GetComponents<AudioSource>()[0], music = game.GetComponents<AudioSource>()[1];
		Assert.True(music.isPlaying);
		// Running zero seconds means the click sound is still playing when it is checked.
		Tap("SettingButton", 0);
		Assert.True(sound.isPlaying);
		Tap("Music On");
		Tap("Audio On");
		Tap("Notification On");
		Assert.False(music.isPlaying);
		Assert.Contains("Audio Off", Player.Buttons().Select(Player.Label));

		Player.Reset();
		// Restarting reads the same saved settings, so both sources stay silent and the switches
		// show Off.
		Start();
		Tap("SettingButton", 0);
		Assert.False(game.GetComponents<AudioSource>()[0].isPlaying);
		Assert.False(game.GetComponents<AudioSource>()[1].isPlaying);
		Assert.Equal(new[] { "Music Off", "Audio Off", "Notification Off" }, Player.Buttons().Skip(1).Take(3).Select(Player.Label));
		Tap("Music Off");
		Assert.True(game.GetComponents<AudioSource>()[1].isPlaying);
	}

	[Fact]
	public void PolicyAndRateOpenTheirAddressesAndClose()
	{
		Start();
		Tap("SettingButton");
		Tap("Privacy Policy");
		Assert.Equal("HomeScreen", Top);
		Tap("SettingButton");
		Tap("RateButton");
		Assert.Equal("HomeScreen", Top);
		Assert.Contains(log, l => l.StartsWith("OpenURL http://www.privacy-host.example/"));
		Assert.Contains(log, l => l.StartsWith("OpenURL https://play.google.com/store/apps/details?id=com.example.wordgame"));
	}

	[Fact]
	public void BackHidesTheTopScreenAndKeepsHome()
	{
		Start();
		Tap("SettingButton");
		Tap("Back");
		Assert.Equal("HomeScreen", Top);
		Tap("Play");
		Player.PressKey(KeyCode.Escape);
		// The first Escape closes the tutorial that the first puzzle brings up; two more reach
		// home, which stays active.
		Assert.Equal("GameScreen", Top);
		Player.PressKey(KeyCode.Escape);
		Player.PressKey(KeyCode.Escape);
		Assert.Equal("HomeScreen", Top);
		Assert.True(Player.TopScreen().activeSelf);
	}
}
