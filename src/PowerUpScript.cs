using UnityEngine;
using System.Collections;

/// <summary>
/// A power-up box. A magnet pulls it (MoveTo) to the collecting drone, which picks it up on
/// arrival as its own trigger would. initPosition is where it respawns.
/// </summary>
public class PowerUpScript : MonoBehaviour {

	public Vector2 initPosition;
	public bool isMoving;
	public float pullSpeed = 6;
	public float pickUpDistance = 0.4f;

	private Transform target;
	private ControlScript collector;

	public void MoveTo(Transform target, ControlScript collector){
		this.target = target;
		this.collector = collector;
		isMoving = true;
	}

	protected virtual void Update(){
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
