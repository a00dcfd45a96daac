/*
 * Checks menu widgets that animate over time: the screen fade, the drone-shop pager moved by
 * button and by drag, and the header's points counting up. The test samples each widget partway
 * through and again at its end. Timing therefore matters: the short waits are meant to land inside
 * a transition.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MenuWidgetTests : GameTest
{
	[Fact]
	public void TheMenusFadePagersAndHeaderNumbersPassThroughTheirSteps()
	{
		PastTutorial();
		var menu = StartToMenu();
		Seconds(0.5f);
		// Half a second after the menu starts, the fade is still in progress, so its alpha lies
		// between the end values.
		Assert.InRange(menu.fadeScript.imageComponent.color.a, 0.1f, 0.9f);
		menu.ShowDroneShop();
		Until(() => !menu.droneShopScrollerSnap.isAutosliding);
		menu.droneShopScrollerSnap.MoveNextScreen();
		Until(() => menu.txtDroneShopDroneName.text == DroneData.allDrones[1].name);
		menu.droneShopScrollerSnap.OnBeginDrag(new PointerEventData(null) { position = new Vector2(100, 0) });
		// A drag from x 100 to x 400 moves the pager back one screen, to drone 0.
		menu.droneShopScrollerSnap.OnEndDrag(new PointerEventData(null) { position = new Vector2(400, 0) });
		Until(() => menu.txtDroneShopDroneName.text == DroneData.allDrones[0].name);

		MenuSceneScript.newBattery = true;
		PlayerData.Points = 500;
		// With newBattery set, the header counts up towards the new 500 instead of jumping: after
		// 0.5 s it shows a value in between, and after another second it shows 500.
		menu.PopulateHeader();
		Seconds(0.5f);
		Assert.InRange(int.Parse(menu.txtHeaderPoints.text), 1, 499);
		Seconds(1);
		Assert.Equal("500", menu.txtHeaderPoints.text);
	}
}
