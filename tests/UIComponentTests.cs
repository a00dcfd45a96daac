/*
 * Unit tests for the game's UI and effect components. Each builds its component on a new
 * GameObject with a RectTransform and advances time frame by frame through Engine. The FPS test
 * expects 60 frames per second, so 30 frames count as half a second. Destroyed components are
 * detected through UnityEngine.Object's bool conversion, which is false once the object is
 * destroyed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UIEffectTests : EngineTest
{
	static T Make<T>(string name = "ui") where T : Component
	{
		var go = new GameObject(name, typeof(RectTransform));
		return go.AddComponent<T>();
	}

	[Fact]
	public void AHeldButtonFiresAfterItsHoldTimeAndAnEarlyReleaseDoesNot()
	{
		var hold = Make<HoldButtonScript>();
		hold.holdTime = 0.5f;
		int clicks = 0;
		hold.OnClick.AddListener(() => clicks++);
		Engine.Frame();
		hold.OnPointerDown(null);
		// 15 frames are a quarter second, short of the 0.5 hold time, so the early release gives
		// no click even after 30 more frames. Holding for 40 frames, about 0.67 seconds, gives
		// exactly one click.
		Engine.Frames(15);
		hold.OnPointerUp(null);
		Engine.Frames(30);
		Assert.Equal(0, clicks);
		hold.OnPointerDown(null);
		Engine.Frames(40);
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void AButtonShrinksWhilePressedAndHandsItsParameterOnRelease()
	{
		var button = Make<ButtonStateManager>();
		// The object is switched off before targetRect is set and back on afterwards, so the
		// component's enabling runs with targetRect already assigned.
		button.gameObject.SetActive(false);
		button.targetRect = (RectTransform)button.transform;
		button.gameObject.SetActive(true);
		button.playButtonSound = false;
		object received = null;
		button.onClickUp = p => received = p;
		button.upActionParameter = 7;
		int downs = 0;
		button.OnClickDown.AddListener(() => downs++);
		button.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
		// A press scales the button to 0.85, within three decimals, and fires OnClickDown once;
		// release restores scale 1 and passes upActionParameter, 7, to onClickUp.
		Assert.Equal(0.85f, button.transform.localScale.x, 3);
		Assert.Equal(1, downs);
		button.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null));
		Assert.Equal(1f, button.transform.localScale.x);
		Assert.Equal(7, received);
	}

	[Fact]
	public void AnAlphaAnimationReachesItsEndAndReturns()
	{
		var anim = Make<AnimateAlphaScript>();
		anim.duration = 0.5f;
		Engine.Frame();
		anim.Toggle();
		// 40 frames, about 0.67 seconds, outlast the 0.5 second duration, so each toggle has
		// finished: the first ends at alpha 1 and the second back at 0.
		Engine.Frames(40);
		Assert.Equal(1f, anim.GetComponent<CanvasGroup>().alpha);
		anim.Toggle();
		Engine.Frames(40);
		Assert.Equal(0f, anim.GetComponent<CanvasGroup>().alpha);
	}

	[Fact]
	public void AFadeOutEndsTransparentAndRemovesItselfWhenAsked()
	{
		var image = Make<Image>();
		var fade = image.gameObject.AddComponent<FadeOutScript>();
		fade.time = 0.5f;
		fade.destroyAfter = true;
		fade.StartFadeOut();
		Engine.Frames(20);
		// 20 frames are a third of a second, two thirds of the 0.5 second fade, so alpha is caught
		// midway. By 40 frames the fade is over, and with destroyAfter set the component reads as
		// destroyed.
		Assert.InRange(image.color.a, 0.1f, 0.9f);
		Engine.Frames(20);
		Assert.False(fade);
	}

	[Fact]
	public void AScaleInGrowsToItsEndScale()
	{
		var scale = Make<ScaleInScript>();
		scale.startScale = Vector3.zero;
		scale.endScale = Vector3.one;
		scale.StartScaleIn();
		// The scale is set to startScale at once; 60 frames, one second, are enough for the run to
		// stop exactly on endScale.
		Assert.Equal(Vector3.zero, scale.transform.localScale);
		Engine.Frames(60);
		Assert.False(scale.isRunning);
		Assert.Equal(Vector3.one, scale.transform.localScale);
	}

	[Fact]
	public void APulseReturnsToItsScaleWhenDisabled()
	{
		var pulse = Make<PulseEffect>();
		Engine.Frames(30);
		Assert.True(pulse.transform.localScale.x > 1);
		pulse.enabled = false;
		Assert.Equal(Vector3.one, pulse.transform.localScale);
	}

	[Fact]
	public void ABounceRisesAndSettlesBackThenLeaves()
	{
		var bounce = Make<BounceEffect>();
		bounce.transform.position = new Vector3(2, 3, 0);
		Engine.Frames(4);
		Assert.True(bounce.transform.position.y > 3);
		Engine.Frames(20);
		Assert.Equal(new Vector3(2, 3, 0), bounce.transform.position);
		Assert.False(bounce);
	}

	[Fact]
	public void AGlowingImageDimsAndForceStopGivesBackItsColour()
	{
		var image = Make<Image>();
		var glow = image.gameObject.AddComponent<GlowingImage>();
		Engine.Frames(30);
		Assert.True(image.color.a < 1);
		glow.forceStop();
		Assert.Equal(Color.white, image.color);
	}

	[Fact]
	public void APeriodicRotationTurnsItsDegreesThenRestsAtItsStart()
	{
		var rotation = Make<PeriodicRotation>();
		rotation.degrees = 90;
		rotation.speed = 10;
		rotation.StartRotation();
		Engine.Frames(5);
		// 50 degrees after five frames means a speed of 10 turns 10 degrees per frame, so 90
		// degrees are reached after nine frames. By frame 15 the rotation is back at 0, within one
		// decimal.
		Assert.Equal(50, rotation.transform.localEulerAngles.z, 1);
		Engine.Frames(10);
		Assert.Equal(0, rotation.transform.localEulerAngles.z, 1);
	}

	[Fact]
	public void SelfDestroyAndSelfDisableEndAfterTheirLifeTime()
	{
		var destroy = Make<SelfDestroy>();
		destroy.lifeTime = 0.5f;
		var disable = Make<SelfDisable>();
		disable.lifeTime = 0.5f;
		// SelfDisable's object is switched off and on after lifeTime is set, so its enabling sees
		// the 0.5 seconds. At 20 frames both are still alive; at 40 both have ended.
		disable.gameObject.SetActive(false);
		disable.gameObject.SetActive(true);
		Engine.Frames(20);
		Assert.True(destroy && disable.gameObject.activeSelf);
		Engine.Frames(20);
		Assert.False(destroy);
		Assert.False(disable.gameObject.activeSelf);
	}

	[Fact]
	public void ASpriteIsScaledToFillTheCamerasView()
	{
		var cam = Make<Camera>("camera");
		cam.tag = "MainCamera";
		cam.orthographicSize = 5;
		var sprite = Make<SpriteRenderer>("background");
		sprite.sprite = new Sprite();
		sprite.gameObject.AddComponent<SpriteToFullScreen>();
		Engine.Frame();
		// An orthographicSize of 5 makes the view 10 units high, so the y scale is 10 over the
		// sprite's height. The view's width is 10 times the screen's aspect ratio, so the x scale
		// is that width over the sprite's width.
		Assert.Equal(10 / sprite.sprite.bounds.size.y, sprite.transform.localScale.y, 3);
		Assert.Equal(10f * Screen.width / Screen.height / sprite.sprite.bounds.size.x, sprite.transform.localScale.x, 3);
	}

	[Fact]
	public void AnAnimationsEndResetsTheChildrenAndStopsTheAnimator()
	{
		var reset = Make<AnimationResetUI>();
		var animator = reset.gameObject.AddComponent<Animator>();
		var child = new GameObject("child", typeof(RectTransform)).transform as RectTransform;
		child.SetParent(reset.transform);
		child.localScale = Vector3.zero;
		child.offsetMax = new Vector2(5, 5);
		var image = child.gameObject.AddComponent<Image>();
		image.enabled = false;
		// SendMessage calls ResetAfterAnimation by name on the object's components, as an
		// animation event would. The call must stop the Animator and give the child back scale 1,
		// a zero offsetMax and an enabled Image.
		reset.SendMessage("ResetAfterAnimation");
		Assert.False(animator.enabled);
		Assert.Equal(Vector3.one, child.localScale);
		Assert.Equal(Vector2.zero, child.offsetMax);
		Assert.True(image.enabled);
	}

	[Fact]
	public void TheFpsMeterShowsFramesPerSecond()
	{
		var text = Make<Text>();
		var meter = text.gameObject.AddComponent<FPSMeter>();
		meter.txtFPSMeter = text;
		Engine.Frames(40);
		Assert.Equal(60f, float.Parse(text.text), 1);
	}

	[Fact]
	public void AScreenMessageRisesFadesAndGoes()
	{
		var root = new GameObject("root", typeof(RectTransform)).transform;
		UI_Helper.ShowScreenMessage("hello", 0, 1, root);
		var message = root.GetComponentInChildren<GeneralMessageScript>();
		Assert.Equal("hello", message.textComponent.text);
		// After 50 frames the message has risen above its start and begun to fade; 20 frames later
		// it has been destroyed.
		Engine.Frames(50);
		Assert.True(message.transform.localPosition.y > 0);
		Assert.True(message.textComponent.color.a < 1);
		Engine.Frames(20);
		Assert.False(message);
	}

	[Fact]
	public void AToolboxWindowRollsItsRewardsAndHidesThemWhenClosed()
	{
		var window = Make<ToolboxRewardWindow>();
		// The window stays inactive while its four items and the first reward are wired, so
		// enabling it starts the roll with them in place; 30 frames later the first item reads
		// 300.
		window.gameObject.SetActive(false);
		var items = new GameObject("items", typeof(RectTransform)).transform;
		items.SetParent(window.transform);
		RollingNumberEffect Item() { var t = new GameObject("item", typeof(RectTransform)).AddComponent<Text>(); t.transform.SetParent(items); return t.gameObject.AddComponent<RollingNumberEffect>(); }
		window.rlnItemOne = Item(); window.rlnItemTwo = Item(); window.rlnItemThree = Item(); window.rlnItemFour = Item();
		window.rewardItemOne = 300;
		window.gameObject.SetActive(true);
		Engine.Frames(30);
		Assert.Equal("300", window.rlnItemOne.GetComponent<Text>().text);
		window.OnToolboxClicked();
		Assert.Equal("ItemPopup_0", window.animator.CurrentState);
		// activeSelf ignores the parent's state, so this checks that closing the window switches
		// off the item's own object.
		window.gameObject.SetActive(false);
		Assert.False(window.rlnItemOne.gameObject.activeSelf);
	}

	[Fact]
	public void ATipShowsThenItsSceneLoads()
	{
		Engine.RegisterScene("Next", () => new GameObject("next"));
		var tips = Make<TipsManager>();
		new GameObject("panel", typeof(RectTransform)).transform.SetParent(tips.transform);
		tips.ShowTipThenLoadScene(1, "Next", 0);
		Assert.Equal("Every delivered crate gives you 15 batteries", tips.txtTarget.text);
		Engine.Frames(70);
		Assert.Equal("Next", Engine.ActiveScene);
	}

	[Fact]
	public void RollingTextEndsOnItsTextAndCallsBack()
	{
		var text = Make<Text>();
		var rolling = text.gameObject.AddComponent<RollingTextEffect>();
		bool done = false;
		rolling.StartCounting("ABC", 0.5f, callback: () => done = true);
		Engine.Frames(40);
		Assert.Equal("ABC", text.text);
		Assert.True(done);
	}

	[Fact]
	public void AMixedScrollerHandsSidewaysDragsToItsPagerAndKeepsUpDownForItself()
	{
		var pager = new GameObject("pager", typeof(RectTransform));
		pager.AddComponent<ScrollRect>();
		var snap = pager.AddComponent<ScrollerSnap>();
		snap.Screens = 3; snap.ScreenWidth = 100; snap.thresholdDragDistance = 30;
		var mixed = Make<MixedScrollerManager>("list");
		mixed.gameObject.SetActive(false);
		mixed.gameObject.AddComponent<ScrollRect>();
		mixed.scrollSnapHorizontal = snap;
		mixed.gameObject.SetActive(true);
		snap.SetScreen(1);
		Engine.Frames(60);

		var drag = new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(300, 100) };
		mixed.OnBeginDrag(drag);
		// Four steps of 40 move the pointer 160 units to the left, well past the threshold of 30,
		// so the horizontal pager takes the drag; 60 frames later its content stands at -150 on x.
		for (int i = 1; i <= 4; i++) { drag.position = new Vector2(300 - 40 * i, 100); mixed.OnDrag(drag); }
		mixed.OnEndDrag(drag);
		Engine.Frames(60);
		Assert.Equal(-150f, snap.MainScrollRect.transform.localPosition.x);

		drag.position = new Vector2(100, 100);
		mixed.OnBeginDrag(drag);
		for (int i = 1; i <= 3; i++) { drag.position = new Vector2(100, 100 + 40 * i); mixed.OnDrag(drag); }
		Assert.True(mixed.GetComponent<ScrollRect>().vertical);
	}

	[Fact]
	public void AListKeepsOnlyTheRowsInsideItsViewActiveOnAScaledCanvas()
	{
		var canvas = new GameObject("canvas", typeof(RectTransform));
		canvas.transform.localScale = new Vector3(2, 2, 1);
		var view = new GameObject("view", typeof(RectTransform)).transform as RectTransform;
		view.SetParent(canvas.transform, false);
		view.sizeDelta = new Vector2(100, 100);
		var box = new GameObject("box", typeof(RectTransform));
		box.transform.SetParent(view, false);
		// Rows are 20 high at y 0, -30, -60 and -90, and the view reaches 50 above and below its
		// centre. The last row spans -100 to -80 and lies outside, while the third reaches -50 and
		// stays active. The canvas scale of 2 doubles every world size and position alike, so the
		// expected pattern is the same as on an unscaled canvas.
		for (int i = 0; i < 4; i++)
		{
			var row = new GameObject("row_" + i, typeof(RectTransform)).transform as RectTransform;
			row.SetParent(box.transform, false);
			row.sizeDelta = new Vector2(100, 20);
			row.localPosition = new Vector3(0, -30 * i, 0);
		}
		var list = box.AddComponent<ScrollerOptimization>();
		list.isActive = true;
		list.OnScrollValueChange();
		Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(i => box.transform.GetChild(i).gameObject.activeSelf));
	}
}
