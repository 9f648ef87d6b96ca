/*
 * Drives the daily reward through restarts whose saved dates are moved back, and covers the
 * rewarded video and the pack share, which both give coins. Sprite reads a day cell's picture, and
 * NextDay makes each restart fall on the following day.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class RewardTests : GameTest
{
	string Sprite(string day, string child = null)
	{
		Transform cell = Player.TopScreen().transform.FindChild("Base").FindChild(day);
		// The cell is found by name under Base on the top screen, and the sprite is read from the
		// cell or from its named child.
		return (child == null ? cell : cell.FindChild(child)).GetComponent<Image>().sprite.name;
	}

	void NextDay()
	{
		Player.Reset();
		foreach (string key in new[] { "installDate", "todayDate" })
			PlayerPrefs.SetString(key, DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(key))).AddDays(-1).ToBinary().ToString());
		Start(true);
	}

	[Fact]
	public void VideoOfferPaysAHintOrTellsOfNoAd()
	{
		Start();
		Play(40);
		Tap("HintBt");
		// The ad plays to its end, so the hint is paid and coins go from 0 to 1.
		Tap("Yes");
		Assert.Equal("MessageScreen", Top);
		Assert.Contains("You earned 1 hints.", Player.Texts());
		Assert.Equal(1, data.GetCoins());
		Tap("Back");
		Assert.Equal("GameScreen", Top);

		data.SetCoins(0);
		// With no fill, no ad is ready; the finally block restores the static switch.
		Advertisement.hasFill = false;
		try
		{
			Tap("HintBt");
			Tap("Yes");
			Assert.Contains("Network error, try again later.", Player.Texts());
			Assert.Equal(0, data.GetCoins());
		}
		finally { Advertisement.hasFill = true; }
	}

	[Fact]
	public void SharingAPackDoublesItsBonusThenOffersRating()
	{
		Start();
		Play(9);
		Solve();
		Tap("Share");
		Assert.Contains("CONGRATULATIONS!\nYour bonus is doubled.", Player.Texts());
		// Sharing doubles the one-coin pack bonus to two and removes the Share button.
		Assert.Equal(2, data.GetCoins());
		Assert.DoesNotContain("Share", Player.Buttons().Select(Player.Label));
		Tap("Rate Us");
		Assert.Contains(log, l => l.StartsWith("OpenURL https://play.google.com/store/apps/details?id="));
	}

	[Fact]
	public void FirstStartClaimsDayOneAndTheSameDayShowsNoReward()
	{
		Start(true);
		Assert.Equal("RewardScreen", Top);
		Assert.Equal("rewardClaimedBt", Sprite("Day_1"));
		Tap("CLAIM");
		Assert.Equal("HomeScreen", Top);
		Assert.Equal(5, data.GetCoins());
		Assert.Equal("5", Player.Label(Player.Buttons()[0]));

		Player.Reset();
		Start(true);
		Assert.Equal("HomeScreen", Top);
	}

	[Fact]
	public void NextDayGoesOnAndAfterDaySevenTheWeekStartsAgain()
	{
		Start(true);
		Tap("CLAIM");
		NextDay();
		Assert.Equal("rewardClaimedBt", Sprite("Day_2"));
		Assert.Equal("rewardClaimed", Sprite("Day_1", "Medal"));
		Tap("CLAIM");
		Assert.Equal(10, data.GetCoins());

		data.SetDays(6);
		NextDay();
		Assert.Equal("rewardClaimedBt", Sprite("Day_7"));
		Tap("CLAIM");
		// SetDays(6) makes the next claim day 7: day 2 took coins from 5 to 10, day 7 adds 8 for
		// 18, and the week then starts again at day 1, which adds 5 for 23.
		Assert.Equal(18, data.GetCoins());
		NextDay();
		Assert.Equal("rewardClaimedBt", Sprite("Day_1"));
		Tap("CLAIM");
		Assert.Equal(23, data.GetCoins());
	}
}
