/*
 * Counts a Text label from its last value to a new one over a set time, redrawing the whole-number
 * value with an optional prefix and suffix on each physics step.
 */
using UnityEngine;
using UnityEngine.UI;

public class RollingNumberEffect : MonoBehaviour 
{
	public Text textComponent;
	[HideInInspector]
	public float startNumber;
	[HideInInspector]
	public float currentNumber;

	private float endNumber;
	private float time;
	private float currentTime;
	private float progress;
	private bool isRolling;

	private string prefix;
	private string suffix;

	void Awake()
	{
		if (textComponent == null) 
		{
			textComponent = GetComponent<Text> ();
		}
	}

	public void UpdateNumber(float newValue, float time = 1.0f, string setPrefix = "", string setSuffix = "")
	{
		if (textComponent == null)
			return;

		prefix = setPrefix;
		suffix = setSuffix;

		startNumber = currentNumber;
		endNumber = newValue;

		currentTime = 0;
		progress = 0;
		this.time = time;

		// currentNumber holds the target until the next FixedUpdate replaces it with the
		// interpolated value, so a second call before then starts from that target.
		currentNumber = newValue;

		isRolling = true;
	}

	void FixedUpdate()
	{
		if (isRolling) 
		{			
			currentTime += Time.fixedDeltaTime;
			// A time of 0 makes progress infinite, so the first step jumps straight to the end
			// value.
			progress = currentTime / time;

			if (progress >= 1) 
			{
				progress = 1;
				currentNumber = endNumber;
				isRolling = false;
			}
			else 
			{
				currentNumber = Mathf.Lerp (startNumber, endNumber, progress);
			}

			// The int cast truncates, so 7.9 is shown as 7.
			textComponent.text = prefix + ((int)currentNumber).ToString() + suffix;
		}
	}
}
