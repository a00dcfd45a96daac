/*
 * Stretches a sprite so that it fills the main orthographic camera's view in both width and
 * height.
 */
using UnityEngine;

public class SpriteToFullScreen : MonoBehaviour 
{
	void Start()
	{
		SpriteRenderer spriteRenderer = transform.GetComponent<SpriteRenderer>();

		if (spriteRenderer == null)
		{
			return;
		}

		transform.localScale = Vector3.one;

		float width = spriteRenderer.sprite.bounds.size.x;
		float height = spriteRenderer.sprite.bounds.size.y;

		double worldScreenHeight = Camera.main.orthographicSize * 2.0;
		// An orthographic size of 5 gives a view 10 units high; at 1920 by 1080 the width is 10 /
		// 1080 * 1920, about 17.78 units.
		double worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

		transform.localScale = new Vector3((float)(worldScreenWidth / width), (float)(worldScreenHeight / height), transform.localScale.z);
	}
}
