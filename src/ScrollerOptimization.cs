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

			// The child centre is moved up and down by half its height in its own units, then taken
			// to the screen; the child stays active while either edge point is inside the scroll
			// view, or while it covers the view's centre.
			positionMax = currentRect.TransformPoint (new Vector3 (0, currentRect.rect.height/2));
			positionMax = RectTransformUtility.WorldToScreenPoint (cam, positionMax);

			positionMin = currentRect.TransformPoint (new Vector3 (0, -currentRect.rect.height/2));
			positionMin = RectTransformUtility.WorldToScreenPoint (cam, positionMin);
			
			if (RectTransformUtility.RectangleContainsScreenPoint (scrollViewRect, positionMax, cam) || RectTransformUtility.RectangleContainsScreenPoint (scrollViewRect, positionMin, cam)
				|| RectTransformUtility.RectangleContainsScreenPoint (currentRect, RectTransformUtility.WorldToScreenPoint (cam, scrollViewRect.TransformPoint (scrollViewRect.rect.center)), cam)) 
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
