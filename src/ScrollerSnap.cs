/*
 * Snaps a horizontal ScrollRect to whole screens. Drags, the next and previous buttons, and
 * SetScreen pick a screen; SnapToScreen turns it into a target position; Update slides the content
 * there. Screen indices are zero or negative: 0 is the first screen and 1 - Screens the last. When
 * the slide settles, Update sets the next and previous buttons and reports the 1-based screen to
 * CallbackMethod and onScreenSnap.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollerSnap : UIBehaviour, IBeginDragHandler, IEndDragHandler 
{
	private ScrollRect scroller;

	public GameObject MainScrollRect;
	public int Screens;
	public int ScreenWidth;
	public float GridSpacing;
	public float contentYCoordinate = 0;

	public System.Action<int> CallbackMethod;

	private float sizePerScreen;
	[HideInInspector]
	public bool isAutosliding;

	public float minPosition;
	public float maxPosition;
	public float minScrollerSpeed = 15;

	private Vector2 position;

	private Vector2 refDampSpeed = Vector2.zero;

	public float dampTime = 0.08f;
	private Vector2 destinationPosition;

	private int currentScreen = 0;

	private float startCoordinate;

	public float thresholdDragDistance;

	public GameObject btnNext;
	public GameObject btnPrevious;

	public UnityEngine.Events.UnityEvent onScreenSnap;
	public UnityEngine.Events.UnityEvent onBeginDrag;

	void OnEnable()
	{
		if (scroller == null)
		{
			scroller = GetComponent<ScrollRect> ();
		}
	}

	public void SetScreen(int screen)
	{		
		sizePerScreen = ScreenWidth + GridSpacing;
		// Converts a 1-based screen to the internal index, so screen 1 gives 0 and screen 3 gives
		// -2. This also fills sizePerScreen, which SnapToScreen needs for its target.
		SnapToScreen (0 - screen + 1);
	}

	public void MoveNextScreen()
	{
		if (isAutosliding)
			return;

		// Later screens have more negative indices, so next subtracts one.
		SnapToScreen (currentScreen - 1);
	}

	public void MovePreviousScreen()
	{
		if (isAutosliding)
			return;

		SnapToScreen (currentScreen + 1);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		// A positive distance means the pointer moved left, which goes to the next screen. Drags
		// shorter than thresholdDragDistance snap back to the current screen.
		float dragDistance = startCoordinate - eventData.position.x;

		if(Mathf.Abs(dragDistance) >= thresholdDragDistance)
		{
			AudioManager.PlaySound (Sounds.Slide, 0.5f);

			if (dragDistance > 0)
			{			
				SnapToScreen (currentScreen - 1);
			}
			else
			{				
				SnapToScreen (currentScreen + 1);
			}
		}
		else
		{
			SnapToScreen (currentScreen);
		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		isAutosliding = false;
		startCoordinate = eventData.position.x;

		if (onBeginDrag != null)
			onBeginDrag.Invoke ();
	}

	void Update()
	{		
		if (scroller.velocity.x != 0) 
		{			
			// Content past minPosition or maxPosition has its scroll velocity zeroed so that
			// inertia stops there.
			if (MainScrollRect.transform.localPosition.x < minPosition || MainScrollRect.transform.localPosition.x > maxPosition) 
			{
				scroller.velocity = Vector2.zero;
			}
		}
		
		if (isAutosliding) 
		{
			MainScrollRect.transform.localPosition = Vector2.SmoothDamp (MainScrollRect.transform.localPosition, destinationPosition, ref refDampSpeed, dampTime);

			if (Mathf.Abs (MainScrollRect.transform.localPosition.x - destinationPosition.x) < 3) 
			{
				isAutosliding = false;

				MainScrollRect.transform.localPosition = destinationPosition;

				// With Screens 4 and index -3 this gives screen 4, which hides next and shows
				// previous.
				int screen = Mathf.Abs (currentScreen) + 1;

				if (btnNext != null && btnPrevious != null) 
				{
					if (screen >= Screens) 
					{
						btnPrevious.SetActive (true);
						btnNext.SetActive (false);
					} 
					else 
					{
						if (screen <= 1)
							btnPrevious.SetActive (false);
						else
							btnPrevious.SetActive (true);
						btnNext.SetActive (true);
					}
				} 

				if (CallbackMethod != null) 
				{
					CallbackMethod.Invoke (screen);
				}

				if (onScreenSnap != null)
					onScreenSnap.Invoke ();
			}
		}
	}

	void CalcScreenSnap()
	{		
		sizePerScreen = ScreenWidth + GridSpacing;
		// Rounding uses a +0.2 bias: sizePerScreen 500 and x -800 give -1.6 + 0.2 = -1.4, rounded
		// to screen -1.
		int screen = (int)Mathf.Round ((MainScrollRect.transform.localPosition.x / sizePerScreen) + 0.2f);

		if(screen > 0)
			screen = 0;
		else if (screen < 1 - Screens)
			screen =1 - Screens;

		SnapToScreen (screen);
	}

	void SnapToScreen(int screen)
	{
		// On an inactive object the request is dropped and the current target stays.
		if (!gameObject.activeInHierarchy)
			return;

		if(screen > 0)
			screen = 0;
		else if (screen < 1 - Screens)
			screen =1 - Screens;

		currentScreen = screen;
		// ScreenWidth / 2 is integer division. ScreenWidth 1080 and GridSpacing 20 make 1100 per
		// screen, so index -2 targets x = -2200 - 540 = -2740.
		destinationPosition = new Vector3 ((screen * sizePerScreen) - ScreenWidth/2 , contentYCoordinate, 0);

		isAutosliding = true;
	}
}
