using UnityEngine;
using UnityEngine.UI;

public class ScrollerOptimization : MonoBehaviour 
{
	public RectTransform scrollViewRect;
	private RectTransform[] childTransforms;

	public bool isActive = false;

	private Vector2 positionMax, positionMin;
	private int count;
	private RectTransform currentRect;
	private Camera cam;

	void Awake () 
	{
		scrollViewRect = transform.parent.GetComponent<RectTransform> ();
		cam = Camera.main;
		InitChildren (transform.childCount);
	}

	/// <summary>
	/// Only the first limit children are tracked; later children are never toggled.
	/// </summary>
	public void InitChildren(int limit)
	{
		count = limit;
		childTransforms = new RectTransform[limit];

		for (int i = 0; i < count; ++i) 
			childTransforms [i] = transform.GetChild (i).GetComponent<RectTransform> ();
	}
		
	public void OnScrollValueChange()
	{
		if (!isActive) return;

		for (int i = 0; i < count; ++i) 
		{
			currentRect = childTransforms [i];

			// The child centre is moved up and down by half its height in screen units; the child
			// stays active while either edge point is inside the scroll view.
			positionMax = currentRect.position;
			positionMax = RectTransformUtility.WorldToScreenPoint (cam, positionMax);
			positionMax.y += currentRect.rect.height/2;

			positionMin = currentRect.position;
			positionMin = RectTransformUtility.WorldToScreenPoint (cam, positionMin);
			positionMin.y -= currentRect.rect.height/2;
			
			// A child taller than the view with both edges outside gets disabled even though it
			// covers the view.
			if (RectTransformUtility.RectangleContainsScreenPoint (scrollViewRect, positionMax, cam) || RectTransformUtility.RectangleContainsScreenPoint (scrollViewRect, positionMin, cam)) 
			{
				if (!currentRect.gameObject.activeSelf)
					currentRect.gameObject.SetActive (true);
			} 
			else if (currentRect.gameObject.activeSelf) 
			{
				currentRect.gameObject.SetActive (false);
			}
		}
	}
}
