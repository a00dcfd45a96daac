using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UIComponentTests : EngineTest
{
	[Fact]
	public void RollingNumberRollsItsTextToTheNewValueOverItsTime()
	{
		var text = new GameObject("points").AddComponent<Text>();
		var rolling = text.gameObject.AddComponent<RollingNumberEffect>();
		rolling.currentNumber = 100;
		rolling.UpdateNumber(400, 1f);

		Engine.Frames(30);
		int midway = int.Parse(text.text);
		Assert.InRange(midway, 101, 399);

		Engine.Frames(40);
		Assert.Equal("400", text.text);
	}

	[Fact]
	public void ScrollerSnapSettlesOnTheScreenThatSetScreenNamesAndCallsBack()
	{
		var pager = new GameObject("pager", typeof(RectTransform));
		pager.AddComponent<ScrollRect>();
		var snap = pager.AddComponent<ScrollerSnap>();
		snap.Screens = 3;
		snap.ScreenWidth = 100;
		int called = 0;
		snap.CallbackMethod = screen => called = screen;

		snap.SetScreen(2);
		RunUntil(() => called != 0);

		Assert.Equal(2, called);
		Assert.Equal(-150f, snap.MainScrollRect.transform.localPosition.x);
		Assert.False(snap.isAutosliding);
	}
}
