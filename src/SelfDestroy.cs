/*
 * Counts lifeTime down each frame and destroys its object once negative.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour
{
	public float lifeTime;

	void Update ()
	{
		if (lifeTime < 0)
		{
			Destroy (this.gameObject);
		}
		lifeTime -= Time.deltaTime;
	}
}
