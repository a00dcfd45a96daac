/*
 * Shares one drag gesture between a vertical ScrollRect and a horizontal ScrollerSnap. Each drag
 * starts with vertical scrolling off, and on the second drag event the larger axis of the latest
 * movement picks the direction. From then on, a horizontal drag moves the snap's content by the x
 * movement only and hands the release to the snap. While the snap is autosliding, vertical
 * scrolling stays on. Update also shows a scroll-down button near the top and eases the list to
 * the bottom after that button is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MixedScrollerManager : UIBehaviour, IBeginDragHandler,
    IDragHandler, IEndDragHandler
{

    public ScrollerSnap scrollSnapHorizontal;
    RectTransform horizontalRectTransform;
    ScrollRect scrollView;
    int updatesThreshold = 2;
    Vector2 previousCoordinates;
    Vector3 delta;
    int updatesCounter;

    float timeDamp = 0.6f;
    float refSpeed;

    [System.NonSerialized]
    bool isScrollingDown;
    public GameObject scrollDownButton;

    void OnEnable()
    {
        if (scrollView == null)
            scrollView = GetComponent<ScrollRect>();

        scrollView.vertical = false;

        if (horizontalRectTransform == null)
            horizontalRectTransform = scrollSnapHorizontal.MainScrollRect.GetComponent<RectTransform>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isScrollingDown = false;

        if (scrollSnapHorizontal.isAutosliding)
            scrollView.vertical = true;
        else
        {
            scrollView.vertical = false;
            scrollSnapHorizontal.OnBeginDrag(eventData);
        }
        updatesCounter = 0;
        previousCoordinates = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (scrollSnapHorizontal.isAutosliding)
            scrollView.vertical = true;

        updatesCounter++;

        if (updatesCounter == updatesThreshold)
        {
            delta = eventData.position - previousCoordinates;
            // Only the movement since the previous event is compared, because previousCoordinates
            // is updated on every event. For example, a step of (3, 10) picks vertical.
            scrollView.vertical = Mathf.Abs(delta.x) < Mathf.Abs(delta.y) || scrollSnapHorizontal.isAutosliding;
        }
        else if (updatesCounter > updatesThreshold && !scrollView.vertical)
        {
            delta = eventData.position - previousCoordinates;
            delta.y = 0;
            // The content only slides sideways, because y is zeroed and z comes out 0 from the
            // Vector2 subtraction.
            horizontalRectTransform.localPosition += delta;
        }

        previousCoordinates = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!scrollView.vertical)
        {
            scrollSnapHorizontal.OnEndDrag(eventData);
            if (scrollSnapHorizontal.isAutosliding)
                scrollView.vertical = true;
        }
    }

    public void OnScrollDownClicked()
    {
        // Clearing the SmoothDamp velocity makes each scroll start from rest.
        refSpeed = 0;
        isScrollingDown = true;
    }

    public void DisableAutoScrolling()
    {
        refSpeed = 0;
        isScrollingDown = false;
    }

    void Update()
    {
        //if normalized position of vertical scroll bar
        //is greater than 0.9 then show the scroll arrow button,
        //otherwise hide it
        if (scrollView.verticalNormalizedPosition > 0.9f)
        {
            if (!scrollDownButton.activeSelf)
                scrollDownButton.SetActive(true);
        }
        else
        {
            if (scrollDownButton.activeSelf)
                scrollDownButton.SetActive(false);
        }

        UpdateSmoothDampScrolling();
    }

    void UpdateSmoothDampScrolling()
    {
        if (!isScrollingDown)
            return;

        // Below 0.007 the position snaps to the bottom and the scroll ends, and the SmoothDamp
        // call below then stays at 0.
        if (scrollView.verticalNormalizedPosition < 0.007)
        {
            scrollView.verticalNormalizedPosition = 0;
            isScrollingDown = false;
        }

        scrollView.verticalNormalizedPosition = Mathf.SmoothDamp(scrollView.verticalNormalizedPosition, 0,
                               ref refSpeed, timeDamp);
    }
}
