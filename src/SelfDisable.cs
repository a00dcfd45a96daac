/*
 * Deactivates its object lifeTime seconds after each enable, resetting the timer first.
 */
using UnityEngine;

public class SelfDisable : MonoBehaviour 
{
	public float lifeTime;

	private float timer;

	void OnEnable()
	{
		timer = lifeTime;
	}

	void Update() 
	{
		if (timer < 0) 
		{
			timer = lifeTime;
			this.gameObject.SetActive (false);
		}

		timer -= Time.deltaTime;
	}
}
