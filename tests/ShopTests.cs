/*
 * Checks that buying a battery pack from MenuSceneScript adds no points in the test world. One
 * purchase fails at the store; the other gets past the store but fails receipt validation. In both
 * cases Purchaser's loading screen ends up hidden and the matching failure event is recorded in
 * Mixpanel.Sent.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

public class ShopTests : GameTest
{
	[Fact]
	public void ABatteryPackEndsUnpaidWithTheLoadingScreenClearedAndNoBatteries()
	{
		var menu = Register(NewName("pack"));
		var purchaser = Object.FindObjectOfType<Purchaser>();
		uint points = PlayerData.Points;
		menu.ShowShopWindow();

		menu.OnBatteryPackClicked(2);

		Assert.False(purchaser.loadingScreen.activeSelf);
		Assert.Equal(points, PlayerData.Points);
		Assert.Contains(Mixpanel.Sent, e => e.Key == "Purchase failed");
	}

	[Fact]
	public void APurchaseThatGoesThroughStillGrantsNothingWithoutAValidReceipt()
	{
		var menu = Register(NewName("receipt"));
		uint points = PlayerData.Points;

		StandInStore.LetNextPurchaseThrough();
		menu.OnBatteryPackClicked(0);

		Assert.Equal(points, PlayerData.Points);
		Assert.False(Object.FindObjectOfType<Purchaser>().loadingScreen.activeSelf);
		Assert.Contains(Mixpanel.Sent, e => e.Key == "Validation of receipt failed");
	}
}
