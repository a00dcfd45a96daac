/*
 * Makes an object pulse in x and y after an optional start delay, and puts its scale back to
 * originalScale when it is disabled or destroyed.
 */
using UnityEngine;

public class PulseEffect : MonoBehaviour 
{
	private float t;

	public float startTimeOut;
	public float length = 1.2f;
	public float speed = 0.3f;
	public Vector3 originalScale = Vector3.zero;

	void Update () 
	{
		// A zero originalScale counts as unset and becomes one.
		if (originalScale == Vector3.zero) {
			originalScale = Vector3.one;
		}
		if (startTimeOut > 0) 
		{
			startTimeOut -= Time.deltaTime;
			return;
		}

		t += Time.deltaTime * speed;
		// PingPong keeps the added amount between 0 and length - 1. With the defaults 1.2 and 0.3
		// it goes from 0 to 0.2 and back every 0.4 / 0.3 seconds, about 1.33 s, while z stays at
		// the original.
		transform.localScale = new Vector3(Mathf.PingPong(t, length - 1) + originalScale.x, Mathf.PingPong(t, length - 1) + originalScale.y, originalScale.z);
	}

	void OnDisable()
	{
		transform.localScale = originalScale;
		t = 0;
	}

	void OnDestroy()
	{
		transform.localScale = originalScale;
		t = 0;
	}
}
