/*
 * Opens the hint shop from the home coin bar and buys hint packs: an unpaid answer leaves the
 * coins unchanged and shows an error message, and a paid one adds the pack's hints.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : GameTest
{
	[Fact]
	public void UnpaidPurchaseFailsAndKeepsTheCoins()
	{
		data.SetCoins(3);
		Start();
		Tap("HintBar");
		Assert.Equal("IAPScreen", Top);
		Assert.Equal(new[] { "HINT SHOP", "10 Hints", "30 Hints", "100 Hints" }, Player.Texts());
		Tap("Buy0");
		Assert.Equal("MessageScreen", Top);
		Assert.Equal(new[] { "PURCHASE!", "Network error, try again later." }, Player.Texts());
		Assert.Equal(3, data.GetCoins());
		Tap("Ok");
		Assert.Equal("IAPScreen", Top);
		Tap("Back");
		Assert.Equal("HomeScreen", Top);
	}

	[Fact]
	public void PaidPurchaseAddsThePacksHintsAndHomeCountsUp()
	{
		Start();
		Tap("HintBar");
		UnityPurchasing.answersPaid = true;
		// The store reads answersPaid when the purchase starts, and the finally block clears it
		// again.
		try { Tap("Buy1"); }
		finally { UnityPurchasing.answersPaid = false; }
		Assert.Contains("Your purchase is successful.", Player.Texts());
		// Buy1 is the 30-hint pack, bought starting from 0 coins.
		Assert.Equal(30, data.GetCoins());
		Tap("Ok");
		Tap("Back");
		Assert.Equal("30", Player.Label(Player.Buttons()[0]));
	}
}
