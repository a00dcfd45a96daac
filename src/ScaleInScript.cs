/*
 * Scales a UI element from startScale to endScale with SmoothDamp, and optionally slides it from
 * startPosition to endPosition, once StartScaleIn has activated it.
 */
using UnityEngine;

public class ScaleInScript : MonoBehaviour 
{
	public Vector2 startPosition, endPosition;
	public Vector3 startScale, endScale;

	public bool isMoving;
	public bool isRunning;

	public RectTransform rectTransform;

	/// <summary>
	/// These hold SmoothDamp's velocity from frame to frame.
	/// </summary>
	private Vector2 refSpeed = Vector2.zero;
	private Vector3 refSpeedScale = Vector3.zero;

	private float dampTime = 0.1f;
	private float minDistance = 0.02f;

	public void StartScaleIn () 
	{
		// A disabled component ignores the request and leaves the object as it was.
		if (!enabled)
			return;

		rectTransform = GetComponent<RectTransform> ();

		if (isMoving) 
		{
			rectTransform.anchoredPosition = startPosition;
		}

		if (GetComponent<PulseEffect> () != null) 
		{
			// A PulseEffect on the same object is given the current scale as its resting scale
			// before this script sets the scale to startScale.
			GetComponent<PulseEffect> ().originalScale = rectTransform.localScale;
		}
		
		rectTransform.localScale = startScale;

		rectTransform.gameObject.SetActive (true);

		isRunning = true;
	}

	void Update () 
	{		
		if (!isRunning)
			return;

		if (isMoving)
			rectTransform.anchoredPosition = Vector2.SmoothDamp (rectTransform.anchoredPosition, endPosition, ref refSpeed, dampTime);

		rectTransform.localScale = Vector3.SmoothDamp (rectTransform.localScale, endScale, ref refSpeedScale, dampTime);

		// Only the x scale is tested. Within 0.02 of endScale.x the run stops, and position and
		// scale snap to their exact end values.
		if (Mathf.Abs (rectTransform.localScale.x - endScale.x) < minDistance) 
		{
			isRunning = false;
			if (isMoving) 
			{
				rectTransform.anchoredPosition = endPosition;
			}

			rectTransform.localScale = endScale;
		}
	}
}
