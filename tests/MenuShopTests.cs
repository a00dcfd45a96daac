/*
 * Exercises the menu's shops: power-up upgrades, drone purchase, selection and sale, locked
 * drones, and the garage's body parts and power. Purchases take effect locally at once:
 * currencies, levels and ownership are asserted right after the call. The server copy of the
 * player only catches up later, so those checks wait until the matching field of the server record
 * changes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuShopTests : GameTest
{
	[Fact]
	public void APowerUpUpgradeSpendsItsPriceSavesItAndShowsTheNextPrice()
	{
		var menu = Register(NewName("upg"));
		menu.ShowPowerUps();
		var card = menu.powerUpItems.First(i => i.powerUp.type == PowerUpType.Rocket);
		uint price = (uint)card.powerUp.CurrentUpgradePrice;
		// A freshly registered player is expected not to afford the first Rocket upgrade, so the
		// level stays at 0.
		card.Upgrade();
		Assert.Equal(0, PlayerData.RocketPowerUp.currentLevel);

		// Giving exactly the price plus 10 shows that an upgrade takes the exact price: 10 points
		// are left afterwards.
		PlayerData.Points = price + 10;
		card.Upgrade();
		Assert.Equal(1, PlayerData.RocketPowerUp.currentLevel);
		Assert.Equal(10u, PlayerData.Points);
		// The saved power-up string holds 16 underscore-separated levels; the Rocket's level 1 is
		// in the tenth place.
		Assert.Equal("0_0_0_0_0_0_0_0_0_1_0_0_0_0_0_0", PlayerPrefs.GetString("PowerUps"));
		// RefreshItem is called so that the price label shows the price of the next level.
		card.RefreshItem();
		Assert.Equal(card.powerUp.CurrentUpgradePrice.ToString(), card.txtPriceNextUpgrade.text);
		var me = Server.Players.ByName(PlayerData.MyName);
		Until(() => me.PowerUps == "0_0_0_0_0_0_0_0_0_1_0_0_0_0_0_0");
	}

	[Fact]
	public void APortalJumpBoughtToItsTopLevelsGivesFiveAndSixJumps()
	{
		var menu = Register(NewName("portal"));
		PlayerData.Points = 100000;
		menu.ShowPowerUps();
		var card = menu.powerUpItems.First(i => i.powerUp.type == PowerUpType.PortalJump);
		// Four upgrades lead to 5 jumps and a fifth to 6, which the power-up's info text also
		// lists.
		for (int i = 0; i < 4; i++) card.Upgrade();
		Assert.Equal(5, card.powerUp.CurrentInitialValue);
		card.Upgrade();
		Assert.Equal(6, card.powerUp.CurrentInitialValue);
		Assert.Contains("Level 6 : 6 times", card.powerUp.powerUpInfo);
	}

	[Fact]
	public void ADroneIsBoughtWithItsPriceSelectedAndSoldForHalfButNeverTheLast()
	{
		var menu = Register(NewName("drone"));
		var drone = DroneData.allDrones[1];
		// The currencies are set to exactly the second drone's price, with 5 extra propellers, so
		// that a purchase leaves 0 bolts and 5 propellers.
		PlayerData.Bolts = drone.price.bolts; PlayerData.Nuts = drone.price.nuts; PlayerData.Propellers = drone.price.propellers + 5;
		menu.ShowDroneShop();
		// The pager's screen is the drone index plus one, so screen 2 shows the drone at index 1.
		menu.droneShopScrollerSnap.SetScreen(2);
		Until(() => !menu.droneShopScrollerSnap.isAutosliding);

		menu.BuyDrone();
		Assert.True(drone.isBought);
		Assert.Equal(0u, PlayerData.Bolts);
		Assert.Equal(5u, PlayerData.Propellers);
		var me = Server.Players.ByName(PlayerData.MyName);
		// The server's drone list is comma-separated; its second entry must begin with "1-" once
		// the purchase has reached it.
		Until(() => me.Drones.Split(',').ElementAtOrDefault(1)?.StartsWith("1-") == true);

		menu.SelectDrone();
		Assert.Equal(1, PlayerData.SelectedDroneIndex);
		menu.OpenSellDroneDialog();
		menu.OnSellDroneClicked();
		Assert.False(drone.isBought);
		// A sale refunds half the bolt price, using integer division, and switches the selection
		// back to drone 0.
		Assert.Equal(drone.price.bolts / 2, PlayerData.Bolts);
		Assert.Equal(0, PlayerData.SelectedDroneIndex);

		menu.droneShopScrollerSnap.SetScreen(1);
		Until(() => !menu.droneShopScrollerSnap.isAutosliding);
		// Screen 1 shows drone 0, the player's last drone, and selling it must do nothing.
		menu.OnSellDroneClicked();
		Assert.True(DroneData.allDrones[0].isBought);
	}

	[Fact]
	public void ADroneOfALockedArenaOrBeyondThePurseIsNotForSale()
	{
		var menu = Register(NewName("locked"));
		menu.ShowDroneShop();
		var locked = DroneData.allDrones.First(d => d.map_id > PlayerData.UnlockedMapId);
		menu.droneShopScrollerSnap.SetScreen(locked.droneIndex + 1);
		Until(() => !menu.droneShopScrollerSnap.isAutosliding);
		// The buy button may be shown disabled or not be shown at all; either case passes.
		Assert.False(menu.btnDroneShopBuy.interactable && menu.btnDroneShopBuy.gameObject.activeInHierarchy);

		menu.droneShopScrollerSnap.SetScreen(2);
		Until(() => !menu.droneShopScrollerSnap.isAutosliding);
		// The drone at index 1 is not bought here, because the new player's currencies are not set
		// to its price.
		menu.BuyDrone();
		Assert.False(DroneData.allDrones[1].isBought);
	}

	[Fact]
	public void TheGarageBuysAndFitsPartsAndUpgradesPower()
	{
		var menu = Register(NewName("garage"));
		PlayerData.Points = 100000;
		menu.ShowDroneGarage();
		Until(() => !menu.droneGarageScrollerSnap.isAutosliding);
		var drone = DroneData.allDrones[0];

		menu.OnDroneGarageChangeTab(1);
		// Tab 1 is the bodies tab; screen 2 there is a body the new player does not own.
		menu.smallBodiesScrollerSnap.SetScreen(2);
		Until(() => !menu.smallBodiesScrollerSnap.isAutosliding);
		int before = (int)PlayerData.Points;
		menu.OnBuyDroneBodyPart();
		Assert.True(PlayerData.Points < before);
		Until(() => !menu.smallBodiesScrollerSnap.isAutosliding);
		menu.InstallBodyPart();
		// If the body was not installed, the message lists each error that Engine recorded, with
		// the first line of its stack trace.
		Assert.True(drone.defaultBodyIndex != drone.currentBodyIndex, string.Join(" | ", Engine.Errors.Select(e => e.Message + " " + e.StackTrace?.Split('\n')[0].Trim())));
		Assert.True(DroneData.allDroneBodies[drone.currentBodyIndex].isBought);

		int power = drone.powerLevel;
		menu.OnDroneGarageChangeTab(3);
		menu.OnUpgradePower();
		Assert.Equal(power + 1, drone.powerLevel);
		var me = Server.Players.ByName(PlayerData.MyName);
		// The server record must show both changes: its first drone entry includes the new body
		// index, and its body list holds that index as two digits.
		Until(() => me.Drones.StartsWith("1-" + drone.currentBodyIndex + "-") && me.Bodies.Contains(drone.currentBodyIndex.ToString("00")));
	}
}
