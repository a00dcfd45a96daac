/*
 * Animates a Text label like a slot machine: each character cycles through digits, or digits and
 * letters, until it locks onto the target text. StartCounting sets the target, random start
 * positions, the lock timing and the optional scale bounce. Update then runs each frame until the
 * rolling time is used up. At the end it writes the exact target, restores the scale, invokes the
 * callback and, when asked, destroys this component.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Text))]
[RequireComponent (typeof(RectTransform))]
public class RollingTextEffect : MonoBehaviour
{
	private Text uiText;
	private string targetText;
	private float rollingTime;
	private float specialRollingTime;


	private float halfTime;
	private float scaleFactor = 1.2f;

	private bool isRollingNumber = false;

	private char[] charMap;
	private int[] positions;

	private char[] currentString;
	private int stringLenght;

	private bool hasScaleEffect;
	private float scaleStep;
	private Vector3 initScale;


	private bool hasSpecialEffect;
	private float specialStep;
	private int startChar;

	private int currentArrayPosition;

	public int specialEffectTimePiece = 3;

	private System.Action callback;
	private bool isRolling;

	private bool destroyOnEnd;

	void Awake()
	{
		uiText = GetComponent<Text> ();
		if (uiText == null) {
			Debug.Log ("No UI text component is available!");
		}

		// Index 0-9 holds '0'-'9' and 10-35 holds 'A'-'Z'.
		charMap = new char[36];
		for (int i = '0'; i < '0' + 10; ++i)
		{
			charMap [i - '0'] = (char)i;
		}
		for (int i = 'A'; i < 'A' + 26; ++i)
		{
			charMap [i - 'A' + 10] = (char)i;
		}

		targetText = uiText.text;
	}

	/// <summary>
	/// Letters roll through charMap from random indices 0 to 34. The lock step copies characters
	/// straight from text, so any character can end up shown.
	/// </summary>
	public void StartCounting(string text, float time, bool destroyOnEnd = true, bool scaleEffect = true, bool isUsingSpecialEffect = true, System.Action callback = null)
	{
		if (uiText == null)
		{			
			Debug.Log ("No UI text component is available!");
			return;
		}

		targetText = text;
		rollingTime = time;
		isRollingNumber = false;

		positions = new int[targetText.Length];

		startChar = 0;

		if (isUsingSpecialEffect) 
		{
			// The last third of the time locks characters one by one from the left. With time 3
			// and 5 characters, each locks 0.2 s apart once 2 s have passed.
			specialStep = time / specialEffectTimePiece / targetText.Length;

			specialRollingTime = time - (time / specialEffectTimePiece);
		}

		for (int i = 0, c = positions.Length; i < c; ++i)
		{			
			positions [i] = (byte)Random.Range(0, 35);
		}
		stringLenght = positions.Length;

		// The run of 'a' characters only sizes the working buffer currentString to the target
		// length.
		uiText.text = new string('a', stringLenght);
		currentString = uiText.text.ToCharArray ();

		hasScaleEffect = scaleEffect;

		initScale = transform.localScale;
		this.callback = callback;

		if (hasScaleEffect) 
		{
			halfTime = time / 2.0f;
			// scaleStep is the per-step growth needed to reach scaleFactor times the x scale in
			// half the time. Scale 1, time 2 and a fixed step of 0.02 give 0.02 * 0.2 / 1 = 0.004.
			scaleStep = (Time.fixedDeltaTime * ((transform.localScale.x * scaleFactor) - transform.localScale.x) / halfTime);
		}

		this.destroyOnEnd = destroyOnEnd;

		isRolling = true;
	}		

	public void StartCounting(float finalNumber, float time, bool destroyOnEnd = true, bool scaleEffect = true, bool isUsingSpecialEffect = true, System.Action callback = null)
	{
		if (uiText == null)
		{			
			Debug.Log ("No UI text component is available!");
			return;
		}

		// The number is rolled as its ToString text, so any sign or decimal point is written in
		// when that position locks.
		targetText = finalNumber.ToString();
		rollingTime = time;
		isRollingNumber = true;

		positions = new int[targetText.Length];

		startChar = 0;

		if (isUsingSpecialEffect) 
		{
			specialStep = time / specialEffectTimePiece / targetText.Length;

			specialRollingTime = time - (time / specialEffectTimePiece);
		}

		for (int i = 0, c = positions.Length; i < c; ++i)
		{			
			int rand = Random.Range(0, 10);

			// A digit equal to its left neighbour is redrawn once, which makes repeated neighbours
			// less likely but still possible.
			if (i > 0 && positions [i - 1] == rand)
				rand = Random.Range (0, 10);

			positions [i] = rand;
		}
		stringLenght = positions.Length;

		uiText.text = new string('a', stringLenght);
		currentString = uiText.text.ToCharArray ();

		hasScaleEffect = scaleEffect;

		initScale = transform.localScale;
		this.callback = callback;

		if (hasScaleEffect) 
		{
			halfTime = time / 2.0f;
			scaleStep = (Time.fixedDeltaTime * ((transform.localScale.x * scaleFactor) - transform.localScale.x) / halfTime);
		}
			
		this.destroyOnEnd = destroyOnEnd;

		isRolling = true;
	}

	void Update()
	{
		if (!isRolling)
			return;

		// Finishing happens in one frame: exact target text, scale back to its start, callback,
		// then optional Destroy(this), which removes only this component. isRolling is cleared so
		// later frames do nothing.
		if (rollingTime < 0)
		{			
			if (uiText.text != targetText)
			{				
				uiText.text = targetText;
			}

			if (hasScaleEffect) 
			{
				if (transform.localScale != initScale) 
				{
					transform.localScale = initScale;
					hasScaleEffect = false;
				}
			}

			if(callback != null)
				callback.Invoke();

			if(destroyOnEnd)
				Destroy (this);

			isRolling = false;

			return;
		}
		else 
		{
			rollingTime -= Time.deltaTime;
		}

		if (specialRollingTime < 0) 
		{
			for (int i = 1; i <= stringLenght; ++i) 
			{
				currentArrayPosition = stringLenght - i;

				// Characters lock from the left: each needs specialStep more of remaining time
				// than the one to its right, so the leftmost locks first.
				if (rollingTime - (specialStep * i) <= 0) 
				{
					if (currentString [currentArrayPosition] != targetText[currentArrayPosition]) 
					{
						currentString [currentArrayPosition] = targetText[currentArrayPosition];
						startChar++;
					}									
				}

			}
		} 
		else 
		{
			// Locking only begins once specialRollingTime has counted below zero; until then every
			// position keeps rolling.
			specialRollingTime -= Time.deltaTime;
		}


		if (hasScaleEffect) 
		{
			// The scale grows until half the rolling time is left, then the step flips sign once
			// so the label shrinks back.
			if (rollingTime < halfTime && scaleStep > 0) 
			{
				scaleStep = -scaleStep;
			}

			transform.localScale = new Vector3 (transform.localScale.x + scaleStep, transform.localScale.y + scaleStep, transform.localScale.z);
		}

		// startChar counts the locked characters on the left; the rest keep rolling.
		for (int i = startChar; i < stringLenght; ++i) 
		{
			currentString [i] = charMap [positions [i]];
			positions [i]++;

			// Digits wrap after 9 and text wraps at index 35, restarting from '0'.
			if (positions [i] >= (isRollingNumber ? 10 : 35)) 
			{
				positions [i] = 0;
			}
		}
			
		uiText.text = new string(currentString);
	}
}
