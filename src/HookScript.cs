/*
 * Handles the drone hook: a crate's hook collider entering the trigger is attached with a hinge
 * joint to the hook's rigidbody. With the magnet, a crate 0.5 units or more away is first pulled
 * toward the hook by the MoveCrate coroutine. MoveCrate then calls AttachCrate again, and isMoving
 * blocks new pickups in the meantime. Attaching changes the crate's physics and tells the rope and
 * ControlScript. The trigger path also names the crate bottom for CrateZoneScript and reports the
 * pickup to the level, the network or the AI. DetachCrate undoes the joint and flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HookScript : MonoBehaviour {
	//attach
	public bool			isCrateHookedUp;
	public GameObject	attachedCrate;
	/// <summary>
	/// 255 means no crate is attached. CrateZoneScript resets it to this value on delivery.
	/// </summary>
	public byte			attachedCrateId				= 255;
	public RopeScript	rs;
	//calculations
	public ControlScript controlScript;
	private Vector2 refDampSpeed;			//damp speed as reference
	/// <summary>
	/// SmoothDampAngle updates this velocity through ref, so it must persist between MoveCrate
	/// frames.
	/// </summary>
	private float refDampSpeedRotation;

	//magnet
	[HideInInspector]
	public bool isMoving;
	public bool isUsingMagnet;

	/// <summary>
	/// Smoothing time for the crate's rotation during a magnet pull.
	/// </summary>
	private float dampTime		= 0.18f;	//damp delay time before reacting
	public Rigidbody2D attachedRigidbody;

	void OnTriggerEnter2D(Collider2D coll) {
		if( controlScript.playerType == PlayerType.Tutorial)
			return;
		//check if is already moving
		if(isMoving)
			return;
		
		
		//check for crate collision - CollectableHook
		if(coll.CompareTag("CollectableHook") && coll is CircleCollider2D) {
			//get rigidbody
			Rigidbody2D crate = coll.transform.parent.GetComponent<Rigidbody2D>();
			
			//weight check
			if(crate.gravityScale < 0.2f)
				return;

			// A crate that AttachCrate refuses (delivered, or one is hooked already) is left as it is.
			if(crate.isKinematic || isCrateHookedUp)
				return;
			// The id is set even when AttachCrate only starts a magnet pull. AttachCrate sets it
			// again once the joint exists.
			AttachCrate(crate);
			attachedCrateId = (byte)LevelManagerScript.GetItemNameId(coll.transform.parent.name);
		
			//update base script
			coll.transform.parent.GetChild(1).name = controlScript.playerType == PlayerType.Multiplayer ?"crateBottom_my" : "crateBottom_ai";
			if(controlScript.playerType == PlayerType.SinglePlayer)
				return;

			// Only the leader asks LevelManagerScript to queue a crate spawn.
			if(CommunicationScript.instance.isLeader)
				LevelManagerScript.instance.AddCrateSpawn(attachedCrateId);
			

			if(controlScript.playerType == PlayerType.Multiplayer){
				if(LevelManagerScript.instance.opponentDrone.playerType != PlayerType.AI){
					CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate{ context = DuelUpdateContext.CrateAttached, crateId = attachedCrateId});
				}
			}else if(controlScript.playerType == PlayerType.AI){
				controlScript.aiNav.CrateHooked( attachedCrateId );
			}
		}
	}
	
	/// <summary>
	/// This is also the callback from MoveCrate. The early return means a kinematic (delivered)
	/// crate, or a second crate while one is hooked, is never attached.
	/// </summary>
	public void AttachCrate(Rigidbody2D crate){
		//check if the crate is actually attachable
		if(crate.isKinematic || isCrateHookedUp)
			return;


		// If the opponent is using camouflage, tutorial and AI drones hide the crate's sprite.
		if(controlScript.playerType == PlayerType.Tutorial || controlScript.playerType == PlayerType.AI){
			if(PowerUpsManager.instance.opponentIsUsingCamouflage){
				SetCrateVisibility(false, crate);
			}
		}


		// A crate at 0.5 units or more from the hook body is pulled in first. Gravity is zeroed
		// during the pull, and MoveCrate re-enters here on arrival.
		if(isUsingMagnet && Vector2.Distance(attachedRigidbody.position, crate.position ) >= 0.5f){
			crate.gravityScale = 0.0f;
			isMoving = true;
			StartCoroutine(MoveCrate(crate));
			return;
		}

		//create hinge joint
		HingeJoint2D hj = crate.gameObject.AddComponent<HingeJoint2D>();
		hj.autoConfigureConnectedAnchor = false;
		// The joint pins a point 0.35 above the crate's pivot to the hook rigidbody's origin.
		hj.anchor = new Vector2(0.0f, 0.35f);
		hj.connectedAnchor = Vector2.zero;
		//set hinge joint settings
		hj.connectedBody = this.attachedRigidbody;
		//remind of the crate being hooked up
		if(rs == null)
			rs	= this.gameObject.GetComponentInParent<RopeScript>();
		if(rs != null){
			rs.isCrateAttached  = true;
			rs.SetColliders(1);
		}
		attachedCrate 		= crate.gameObject;
		isCrateHookedUp   	= true;
		//apply crate settings
		crate.mass			= 5f;
		crate.drag			= 2.5f;
		crate.angularDrag	= 2.5f;
		crate.gravityScale	= 0.8f;
		// The crate's hook circle (child 0) and box colliders are turned off while it is carried.
		crate.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = false;
		crate.GetComponent<BoxCollider2D>().enabled = false;
		attachedCrateId		= (byte)LevelManagerScript.GetItemNameId(crate.name);

		//change control/hover settings
		controlScript.hasCrateAttached = true;
		controlScript.ApplyControlForces(true);
		//play sound
		AudioManager.PlaySound (Sounds.AttachCrate, 0.4f);
	}
	
	/// <summary>
	/// Does nothing unless a crate is both referenced and hooked. Passing false keeps the rope's
	/// hook visible.
	/// </summary>
	public void DetachCrate(bool hideHook = true){
		//check if we have a crate
		if(attachedCrate == null || !isCrateHookedUp)
			return;
		
		//get hinge joint
		HingeJoint2D hj = attachedCrate.GetComponent<HingeJoint2D>();
		//get rope script and  - set flag
		if(rs == null)
			rs	= this.gameObject.GetComponentInParent<RopeScript>();
		if(rs != null){
			rs.isCrateAttached  = false;
			if(hideHook){
			rs.HideHook();
			}
			
			rs.SetColliders(0);
		}
		isCrateHookedUp			= false;
		attachedCrateId			= 255;
		Destroy(hj);
		
	}
	
	/// <summary>
	/// Moves the crate toward child 0 at 4.2 units per second for at most 1 s, stopping within
	/// 0.15. A crate 2 units away arrives in about 0.48 s, while one 5 units away is snapped after
	/// 1 s. AttachCrate then repeats its own distance check.
	/// </summary>
	private IEnumerator MoveCrate(Rigidbody2D crate){
		Transform target	=  this.transform.GetChild(0);
		float timeStart		=  Time.timeSinceLevelLoad;
		while( Vector2.Distance(crate.position, target.position) > 0.15f &&
		       Time.timeSinceLevelLoad - timeStart < 1f)
		{
			crate.position 	= 	Vector2.MoveTowards(crate.position, target.position, 4.2f * Time.deltaTime);
			crate.rotation	=	Mathf.SmoothDampAngle(crate.rotation, target.eulerAngles.z, ref refDampSpeedRotation, dampTime);
			
			yield return new WaitForEndOfFrame();
		}
		// isMoving is cleared before AttachCrate, so the trigger can accept crates again.
		isMoving 		= false;
		crate.position	= target.position;
		AttachCrate(crate);
	}
	
	
	/// <summary>
	/// Toggles only the first SpriteRenderer found on the crate or its children.
	/// </summary>
	public void SetCrateVisibility(bool state, Rigidbody2D crate){
		crate.GetComponentInChildren<SpriteRenderer>().enabled = state;
	}
}
