using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A sudden-death zone: raises onHitEvent when what the level set it up for (hitTag) enters it.
/// </summary>
public class SuddenDeathEventScript : MonoBehaviour {

	public string hitTag = "Collectable";
	public UnityEvent onHitEvent;

	void OnTriggerEnter2D(Collider2D other){
		if(other.CompareTag(hitTag)){
			onHitEvent.Invoke();
		}
	}
}
