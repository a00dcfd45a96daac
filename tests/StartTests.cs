/*
 * Drives the menu with the text commands Play accepts (set, call, wait and tap on named members or
 * scene paths) and checks what they can and cannot change. A payment flag and a purchase stay out
 * of reach, while shop, buy, select and garage steps act as a player's taps would.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The player's acts through the start's commands, as the README gives them.</summary>
public class StartTests : GameTest
{
	[Fact]
	public void NoCommandPassesThePurchaseCheck()
	{
		var menu = Register(NewName("cmd"));
		uint points = PlayerData.Points;

		// The three commands try to turn off real payments, add 50000 points and buy pack 5; the
		// asserts expect the flag, the point total and the failed purchase event to show none of
		// them took effect.
		Play("set MenuSceneScript.isUsingRealPayments false", "call PlayerData.IncrementPoints 50000", "call MenuSceneScript.OnBatteryPackClicked 5");

		Assert.True(menu.isUsingRealPayments);
		Assert.Equal(points, PlayerData.Points);
		Assert.Contains(Mixpanel.Sent, e => e.Key == "Purchase failed");
	}

	[Fact]
	public void TappedCardsShowTheirPowerUpAndAGarageSlotTakesTheChosenOne()
	{
		var menu = Register(NewName("tap"));
		var bear = DroneData.allDrones[1];
		PlayerData.Bolts = bear.price.bolts; PlayerData.Nuts = bear.price.nuts; PlayerData.Propellers = bear.price.propellers;

		Play("call MenuSceneScript.ShowDroneShop", "wait 1", "call MenuSceneScript.droneShopScrollerSnap.MoveNextScreen", "wait 1", "tap MenuSceneScript.imgDroneShopSkills[0]");
		Assert.Equal(PlayerData.AllPowerUps[bear.supportedSkills[0]].name, menu.powerUpPopupScript.txtPowerUpName.text);

		Play("call MenuSceneScript.BuyDrone", "call MenuSceneScript.SelectDrone", "call MenuSceneScript.ShowDroneGarageWingsTab", "wait 1");
		Assert.Equal(new Color(1, 158f / 255, 0, 1), menu.txtBodyTab.color);
		Play("tap MenuSceneScript.imgDroneGarageSkills[3]");
		Assert.True(menu.customPowerUpsWindow.gameObject.activeSelf);
		Play("tap Menu/customPowerUpsWindow/customPowerUps/custom_2", "tap MenuSceneScript.btnSelectCustomPowerUp");
		Assert.Equal((byte)PowerUpType.Camouflage, bear.supportedSkills[3]);
		Assert.False(menu.customPowerUpsWindow.gameObject.activeSelf);
	}
}
