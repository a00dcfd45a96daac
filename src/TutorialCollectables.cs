/*
 * Animates pooled battery and crate icons flying to a UI target. Each Move call takes the first
 * inactive item from its array, places it at the start point and starts MoveItem. That coroutine
 * spins and moves the item until it is within minDistance, runs the callback, then deactivates the
 * item to return it to the pool.
 */
using UnityEngine;
using System.Collections;

public class TutorialCollectables : MonoBehaviour 
{
	public static TutorialCollectables instance;

	public Transform[] batteries;
	public Transform[] crates;

	float minDistance = 1f;
	float speed = 50f;
	float rotationSpeed = 40f;

	void Awake()
	{
		instance = this;
	}

	public void MoveCollectableBattery(Vector3 from, RectTransform target, System.Action callback)
	{
		Transform nextItem = GetFreeBattery();
		// When every item in the pool is active the request is dropped and the callback never
		// runs.
		if (nextItem == null)
			return;

		nextItem.gameObject.SetActive (true);
		nextItem.position = from;
		StartCoroutine (MoveItem (target, nextItem, callback));
	}

	public void MoveCollectableCrate(Vector3 from, RectTransform target, System.Action callback)
	{
		Transform nextItem = GetFreeCrate ();
		if (nextItem == null)
			return;

		nextItem.gameObject.SetActive (true);
		nextItem.position = from;
		StartCoroutine (MoveItem (target, nextItem, callback));
	}

	IEnumerator MoveItem(RectTransform target, Transform item, System.Action callback)
	{
		while (Vector2.Distance (item.position, target.position) > minDistance)
		{
			item.Rotate(0, 0, rotationSpeed);
			// Each step is speed times frame time, about 50 × 0.016 ≈ 0.8 units at 60 fps, while
			// the spin is 40 degrees a frame whatever the frame rate.
			item.position = Vector3.MoveTowards (item.position, target.position, speed * Time.deltaTime);
			yield return new WaitForEndOfFrame ();
		}
		//callback method goes here
		if (callback != null)
			callback ();
		item.gameObject.SetActive (false);
	}

	Transform GetFreeBattery()
	{
		for (int i = 0, length = batteries.Length; i < length; i++) 
		{
			if (!batteries [i].gameObject.activeSelf)
				return batteries [i];
		}
		Debug.Log("no free battery");
		return null;
	}

	Transform GetFreeCrate()
	{
		for (int i = 0, length = crates.Length; i < length; i++) 
		{
			if (!crates [i].gameObject.activeSelf)
				return crates [i];
		}
		Debug.Log("no free crate");
		return null;
	}
}
