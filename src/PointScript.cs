using UnityEngine;
using System.Collections;

/// <summary>
/// A battery. It shakes while it waits (isShaking); a magnet pulls it to the collecting drone as it
/// pulls a power-up box.
/// </summary>
public class PointScript : PowerUpScript {

	public bool isShaking = true;
	public float shakeAngle = 8;
	public float shakeSpeed = 3;

	protected override void Update(){
		if(isShaking){
			transform.localRotation = Quaternion.Euler(0, 0, Mathf.Sin(Time.time * shakeSpeed * Mathf.PI * 2) * shakeAngle);
		}
		base.Update();
	}
}
