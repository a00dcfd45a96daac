using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The tutorial hands: hand id shows at a screen position, for good with a duration of -1, until
/// RemoveHand hides it.
/// </summary>
public class UIHelpScript : MonoBehaviour {

	public static UIHelpScript instance;
	public GameObject handPrefab;

	private Dictionary<int, GameObject> hands = new Dictionary<int, GameObject>();

	void Awake(){
		instance = this;
	}

	public void ShowStaticHand(Vector3 position, int id, float duration){
		if(!hands.ContainsKey(id) || hands[id] == null){
			hands[id] = Instantiate(handPrefab, transform);
		}
		GameObject hand = hands[id];
		hand.transform.position = position;
		hand.SetActive(true);
		if(duration >= 0){
			StartCoroutine(HideAfter(id, hand, duration));
		}
	}

	IEnumerator HideAfter(int id, GameObject hand, float duration){
		yield return new WaitForSeconds(duration);
		if(hands.ContainsKey(id) && hands[id] == hand){
			RemoveHand(id);
		}
	}

	public void RemoveHand(int id){
		if(hands.ContainsKey(id) && hands[id] != null){
			hands[id].SetActive(false);
		}
	}
}
