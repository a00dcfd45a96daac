/*
 * Handles a drop zone's trigger events. When a hooked crate's bottom collider (named by
 * HookScript) enters, the crate is unhooked from the rope and hook, snapped into the zone, frozen
 * and stripped of its trigger colliders. The delivery is then scored on the owning ControlScript
 * and reported according to player type: a tutorial end, a duel message and end check, or an AI
 * navigation notice. Any other "crate_" collider entering is treated as a lost crate and removed
 * from the level. With sudden death enabled, the DeliverCrate coroutine later releases the crate
 * and destroys it after a countdown.
 */
using UnityEngine;
using System;
using System.Collections;

public class CrateZoneScript : MonoBehaviour {
	public bool isZoneOccupied;
	public bool useInSuddenDeath = true;
	
	/// <summary>
	/// Only the bottom colliders renamed by HookScript count as deliveries. Other crate colliders
	/// fall to the removal branch below.
	/// </summary>
	void OnTriggerEnter2D(Collider2D coll) {
		//check if is attachable trigger
		if((coll.name == "crateBottom_my" || coll.name == "crateBottom_ai")) {
			//get hinge joint
			HingeJoint2D hj = coll.transform.parent.GetComponent<HingeJoint2D>();
			//if hj is null exit
			if(hj == null)
				return;
			//get rope script compoment and update settings
			RopeScript rs = hj.connectedBody.transform.GetComponentInParent<RopeScript>();
			// Releases the rope side of the attachment: its flag, its hook sprite, and collider
			// mode 0 (AttachCrate uses 1 while carrying).
			if(rs != null){
				rs.isCrateAttached			= false;
				rs.HideHook();
				rs.SetColliders(0);
			}
			//get hook script compoment and update settings
			HookScript hs = hj.connectedBody.transform.GetComponentInParent<HookScript>();
			if(hs != null)
				hs.isCrateHookedUp = false;
			hs.SetCrateVisibility(true, coll.transform.parent.GetComponent<Rigidbody2D>());
			
			//desry hinge joint
			Destroy(hj);
			//reposiotionate
			coll.transform.parent.transform.position = this.gameObject.transform.position;
			coll.transform.parent.transform.rotation = this.gameObject.transform.rotation;
			coll.transform.parent.GetComponent<Rigidbody2D>().isKinematic = true;
			isZoneOccupied = true;
			//destroy trigger colliders
			Collider2D[] clds = coll.transform.parent.GetComponents<Collider2D>();
			// Removing the crate's trigger colliders stops the delivered crate from raising
			// further trigger events.
			foreach(var clcd in clds) {
				if(clcd.isTrigger == true)
					Destroy(clcd);
			}
			//sound
			AudioManager.PlaySound (Sounds.DetachCrate, 1f);
			//control script - track deliver
			ControlScript cs		= hs.controlScript;
			// Each delivery is worth 15 session points. Only Multiplayer and SinglePlayer drones
			// also add them to the saved player points.
			cs.deliveredCrates++;
			cs.sessionPoints		+= 15;
			cs.hasCrateAttached		= false;
			cs.ApplyControlForces(false);
			// 255 is the "no crate" id, the same default HookScript uses.
			cs.hookScript.attachedCrateId = 255;
			if(cs.playerType == PlayerType.Multiplayer || cs.playerType == PlayerType.SinglePlayer){
				PlayerData.IncrementPoints(15);
			}
			
			//update game type specific data
			if(cs.isUsingFlyingPoints){
				TutorialCollectables.instance.MoveCollectableCrate(transform.position, cs.txtDeliveredCrates.GetComponent<RectTransform>(), cs.RefreshDeliveredCrates);
				TutorialCollectables.instance.MoveCollectableBattery(transform.position, cs.txtPoints.GetComponent<RectTransform>(),cs.UpdateSessionPointsText);
			}
			else{
				cs.UpdateDeliveredCrates(cs.deliveredCrates);
				cs.UpdateSessionPointsText();
			}
			
			//deliver actions
			byte crateId = (byte)LevelManagerScript.GetItemNameId(coll.transform.parent.name);
			if(cs.playerType == PlayerType.SinglePlayer){
				// In tutorial state 0, the first delivery stops control, starts hovering and ends
				// the level.
				if(PlayerData.TutorialState == 0){
					cs.areGameRulesApplied = false;
					cs.StopControl();
					cs.StartHoverDrone();
					TutorialScript.instance.EndOfLevel();
				}
			}
			else if(cs.playerType == PlayerType.Multiplayer){
				byte crateZoneId = (byte)LevelManagerScript.GetItemNameId(transform.name);
				// The duel message is sent only when the opponent is not AI. The end-of-duel check
				// runs in either case.
				if(LevelManagerScript.instance.opponentDrone.playerType != PlayerType.AI){
					CommunicationScript.instance.SendMessage( NetworkCommand.DuelUpdate, new DuelUpdate{
						context = DuelUpdateContext.CrateDelivered,
						crateId = crateId,
						crateZoneId = crateZoneId,
						deliveredCrates = cs.deliveredCrates,
						sessionPoints = cs.sessionPoints
					} );
				}
				LevelManagerScript.instance.CheckDuelEnd();
				// During tutorial state 1, sub-stage 1, a delivery spawns the tutorial power-up at
				// its set position.
				if(PlayerData.TutorialState == 1 && TutorialScript.instance.tutorialSubStage == 1){
					LevelManagerScript.instance.GeneratePowerUp(TutorialScript.instance.powerUpSpawnPosition, TutorialScript.instance.powerUpId);
				}
			}
			else if(cs.playerType == PlayerType.AI){
				// The AI navigator is given the id parsed from this zone's own name, not the
				// crate's.
				cs.aiNav.CrateDelivered ( LevelManagerScript.GetItemNameId(name) );
			}
			
			//update base script
			coll.name="crateBottom_delivered";
			coll.transform.parent.GetChild(0).name="crate_delivered";
			
			// Without sudden death, the delivered crate stays kinematic in the zone, and the zone
			// remains marked occupied.
			if (useInSuddenDeath) {
				//delete after the parameters
				StartCoroutine(DeliverCrate(coll.transform.parent, crateId));
			}
		}
		
		//Garbage Collector - collect crates that fell in ocean
		else if(coll.name.Contains("crate_") && !coll.CompareTag("CollectableHook")){
			
			byte crateId = (byte)LevelManagerScript.GetItemNameId(coll.name);
			
			if( LevelManagerScript.instance.levelCrates.ContainsKey(crateId) ){
				LevelManagerScript.instance.levelCrates.Remove(  crateId ); 
			}
			Destroy( coll.transform.gameObject);
		}	
	}
	
	/// <summary>
	/// Runs every physics step while a hooked bottom stays inside, so any hinge joint on the crate
	/// is destroyed as long as the overlap lasts.
	/// </summary>
	void OnTriggerStay2D(Collider2D coll) {
		//check if is attachable trigger
		if((coll.name == "crateBottom_my" || coll.name == "crateBottom_ai")) {
			//get hinge joint
			HingeJoint2D hj = coll.transform.parent.GetComponent<HingeJoint2D>();
			//destroy hj
			Destroy(hj);
		}
	}

	/// <summary>
	/// Repeats the unhook-and-place steps of a delivery for a crate bottom passed in directly. It
	/// does no scoring, sound, messaging or sudden-death countdown. It returns early, with only a
	/// log, when the crate has no hinge joint.
	/// </summary>
	public void DeliverCrateForOpponent(Transform crate){
		
		HingeJoint2D hj = crate.parent.GetComponent<HingeJoint2D>();
		if(hj == null)
		{
			Debug.Log("No Join");
			return;
			
		}
		RopeScript rs = hj.connectedBody.transform.GetComponentInParent<RopeScript>();
		if(rs != null){
			rs.isCrateAttached			= false;
			rs.HideHook();
			rs.SetColliders(0);
		}
		else{
			Debug.Log("No rs");
		}
		HookScript hs = hj.connectedBody.transform.GetComponentInParent<HookScript>();
		if(hs != null){
			hs.isCrateHookedUp = false;
			hs.attachedCrateId = 255;
			hs.attachedCrate   = null;
		}
		else
		{
			Debug.Log("No hs");
		}
		Destroy(hj);
		//reposiotionate
		crate.parent.transform.position = this.gameObject.transform.position;
		crate.parent.transform.rotation = this.gameObject.transform.rotation;
		crate.parent.GetComponent<Rigidbody2D>().isKinematic = true;
		isZoneOccupied = true;
		//destroy trigger colliders
		Collider2D[] clds = crate.parent.GetComponents<Collider2D>();
		foreach(var clcd in clds) {
			if(clcd.isTrigger == true)
				Destroy(clcd);
		}
	}
	
	/// <summary>
	/// The id leaves levelCrates at once. After 0.1 s the zone is freed and the crate becomes
	/// dynamic again with mass 4 and gravity scale 2.8. The crate's TextMesh then counts down
	/// PlayerPrefs' sudden-death timer, one second per step: a timer of 3 shows 3, 2, 1 over 3 s.
	/// After that the crate is destroyed. The countdown and destruction run only when a TextMesh is
	/// found.
	/// </summary>
	public IEnumerator DeliverCrate(Transform crate, int id){
		//remove from dictionary
		if( LevelManagerScript.instance.levelCrates.ContainsKey(id) ){
			LevelManagerScript.instance.levelCrates.Remove(  id ); 
		}

		yield return new WaitForSeconds(0.1f);
		isZoneOccupied = false;

		if(crate != null)
		{
			Rigidbody2D crateRigidBody = crate.GetComponent<Rigidbody2D>();
			crateRigidBody.isKinematic = false;
			crateRigidBody.mass = 4.0f;
			crateRigidBody.gravityScale = 2.8f;
			TextMesh txtCrate = crate.GetComponentInChildren<TextMesh>(true);
			if (txtCrate != null) {
				// For tutorial states above 0, the countdown text is moved to the Default sorting
				// layer at order 5.
				if( PlayerData.TutorialState > 0)
				{
					MeshRenderer render = txtCrate.GetComponent<MeshRenderer> ();
					if (render != null) {
						render.sortingLayerName	="Default";
						render.sortingOrder = 5;
					}
				}

				int time	= PlayerData.crateSuddenDeathTimer;
				for (int i = time; i > 0; i--) {
					// The crate or its text can be destroyed during the one-second waits, so both
					// are checked again after each wait.
					if(txtCrate != null)
					{
						txtCrate.text = i.ToString (); 
					}
					yield return new WaitForSeconds (1);
				}
				
				if (crate != null)
					Destroy (crate.gameObject);
			}
		}
	}
}
