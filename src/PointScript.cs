using UnityEngine;
using System.Collections;

/// <summary>
/// A battery. It shakes while it waits (isShaking); a magnet pulls it (MoveTo) to the collecting
/// drone, which picks it up on arrival as its own trigger would.
/// </summary>
public class PointScript : MonoBehaviour {

	public bool isMoving;
	public bool isShaking = true;
	public float pullSpeed = 6;
	public float pickUpDistance = 0.4f;
	public float shakeAngle = 8;
	public float shakeSpeed = 3;

	private Transform target;
	private ControlScript collector;

	public void MoveTo(Transform target, ControlScript collector){
		this.target = target;
		this.collector = collector;
		isMoving = true;
	}

	void Update(){
		if(isShaking){
			transform.localRotation = Quaternion.Euler(0, 0, Mathf.Sin(Time.time * shakeSpeed * Mathf.PI * 2) * shakeAngle);
		}
		if(!isMoving){
			return;
		}
		if(target == null){
			isMoving = false;
			return;
		}
		transform.position = Vector2.MoveTowards(transform.position, target.position, pullSpeed * Time.deltaTime);
		if(Vector2.Distance(transform.position, target.position) <= pickUpDistance){
			isMoving = false;
			collector.SendMessage("OnTriggerEnter2D", GetComponent<Collider2D>());
		}
	}
}
