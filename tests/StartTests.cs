/*
 * Adds the GameManager directly, with no claimed date saved, so the download screen comes first,
 * then the daily reward, then home with the saved coins and points.
 */
using System;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void DownloadScreenThenHomeWithSavedBalancesThenReward()
	{
		data.SetCoins(7);
		data.SetPoints(12);
		new GameObject("GameManager").AddComponent<GameManager>();
		Player.Frame();
		Assert.Equal("DownloadScreen", Top);
		Assert.Contains("Please wait, puzzles updating", Player.Texts());
		Player.Run(2);
		Assert.Equal("RewardScreen", Top);
		Player.PressKey(KeyCode.Escape);
		Assert.Equal("HomeScreen", Top);
		Assert.Equal(new Vector3(0, 0, 0), Player.TopScreen().transform.localPosition);
		Assert.Equal(new[] { "7", "12" }, Player.Buttons().GetRange(0, 2).ConvertAll(Player.Label));
	}
}
