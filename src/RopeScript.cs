/*
 * Runs a hinge-jointed rope under a helicopter Rigidbody2D whose last element is the hook. Start
 * hangs every element straight from the helicopter. While activeHook is set, FixedUpdate links one
 * more element every 150 ms, working upward from the hook; after release, with no crate attached,
 * links are undone one per step and finally the hook joint returns to the helicopter.
 * activeChainCnt counts the linked elements and lastActionTime paces both directions;
 * HideHookImmediate does the whole retraction in one call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RopeScript : MonoBehaviour
{
    private ControlScript controlScript;

    public Transform[] ropeElements;
	public Rigidbody2D helicopter;
	private Transform hook;

	public CircleCollider2D[] colliders;

	private	Vector2 helicopterConnectedAnchor = new Vector2 (0, 0.28f);
	private	Vector2 chainConnectedAnchor = new Vector2 (0, -0.13f);
	private Vector2 chainAnchor = new Vector2 (0, 0.13f);
	private Vector2 hookConnectedAnchor = new Vector2 (0, -0.24f);
	private Vector2 hookAnchor = new Vector2 (0, 0.23f);

	private HingeJoint2D hookJoint;

	/// <summary>
	/// Wall-clock time of the last link change; MinValue lets the first step run at once.
	/// </summary>
	private DateTime lastActionTime = DateTime.MinValue;
	private int normalTimeIteration = 150;

	private int activeChainCnt;
	[HideInInspector]
	public bool activeHook = false;

	private int ropeElementsCnt;

    SpriteRenderer hookSpriteRenderer;
    /// <summary>
    /// While true, FixedUpdate does not retract the rope even after the hook is released.
    /// </summary>
    public bool isCrateAttached = false;

	void Start () 
	{
		controlScript = GetComponentInParent<ControlScript> ();
		ropeElementsCnt = ropeElements.Length;
		hook = ropeElements [ropeElementsCnt - 1];
		hookJoint = hook.GetComponent<HingeJoint2D> ();

		for (int i = 0; i < ropeElementsCnt; i++)
		{
			Transform ropeElement = ropeElements [i];
			HingeJoint2D hingeJoint2D = ropeElement.GetComponent<HingeJoint2D> ();

			hingeJoint2D.connectedBody = helicopter;
			hingeJoint2D.connectedAnchor = helicopterConnectedAnchor;
			hingeJoint2D.anchor = chainAnchor;			
		}
        hookSpriteRenderer = hook.GetComponent<SpriteRenderer>();
        hookSpriteRenderer.enabled = false;
	}

	void FixedUpdate () 
	{
		// Extension stops at ropeElementsCnt - 1; with 5 elements it links 4 to 3, 3 to 2, 2 to 1
		// and 1 to 0, while element 0 stays on the helicopter.
		if (activeHook && activeChainCnt < ropeElementsCnt - 1 &&
			lastActionTime.AddMilliseconds (normalTimeIteration) < DateTime.Now)
		{            
			ActiveNextRopeElement ();
		} 

		if (!isCrateAttached && !activeHook && activeChainCnt > 0 &&
			lastActionTime.AddMilliseconds (normalTimeIteration) < DateTime.Now)
		{
			RemoveFirstRopeElement ();
		} 

		// Runs once after the last link is undone, since it reconnects the hook only while it is
		// not yet on the helicopter.
		if (!isCrateAttached && !activeHook && activeChainCnt == 0 &&
			lastActionTime.AddMilliseconds (normalTimeIteration) < DateTime.Now &&
			hookJoint.connectedBody != helicopter)
		{		
			hookJoint.connectedBody = helicopter;
			hookJoint.connectedAnchor = helicopterConnectedAnchor;
			hookJoint.anchor = chainAnchor;
            hookSpriteRenderer.enabled = false;
		} 
	}

	public void StartHook()
	{
		activeHook = true;        
        // Straightens the hook before lowering so it does not start at a leftover angle.
        hook.transform.rotation = Quaternion.identity;

        // When the opponent uses camouflage, the opponent's hook (network or AI) is lowered but
        // not shown.
        if (controlScript.playerType == PlayerType.Opponent || 
            controlScript.playerType == PlayerType.AI)
        {
            if (PowerUpsManager.instance.opponentIsUsingCamouflage)   
            {
                return;
            }            
        }

        hookSpriteRenderer.enabled = true;
    }

	public void HideHook()
	{
		// stage 1 - hook must hide it self
		activeHook = false;		
	}	

	private void ActiveNextRopeElement()
	{
		if (activeChainCnt >= ropeElementsCnt)
			return;

		// Indexed from the end, so the hook is linked first and each later step links the element
		// above.
		Transform ropeElement = ropeElements [ropeElementsCnt - 1 - activeChainCnt];
		HingeJoint2D hingeJoint2D = ropeElement.GetComponent<HingeJoint2D> ();
		if (activeChainCnt == 0)
		{
			hingeJoint2D.connectedBody = ropeElements [ropeElementsCnt - 2 - activeChainCnt].GetComponent<Rigidbody2D> ();
			hingeJoint2D.connectedAnchor = hookConnectedAnchor;
			hingeJoint2D.anchor = hookAnchor;
		}
		else if (activeChainCnt == ropeElementsCnt - 1)
		{
			hingeJoint2D.connectedBody = helicopter;
			hingeJoint2D.connectedAnchor = helicopterConnectedAnchor;
			hingeJoint2D.anchor = chainAnchor;
			ropeElement.transform.rotation = Quaternion.identity;
		}
		else
		{
			hingeJoint2D.connectedBody = ropeElements [ropeElementsCnt - 2 - activeChainCnt].GetComponent<Rigidbody2D> ();
			hingeJoint2D.connectedAnchor = chainConnectedAnchor;
			hingeJoint2D.anchor = chainAnchor;
		}		
		lastActionTime = DateTime.Now;
		activeChainCnt++;
	}
	private void RemoveFirstRopeElement ()
	{
		if (activeChainCnt == 0)
			return;

		// The index is taken before decrementing, so with 5 elements counts 4, 3, 2, 1 reset
		// elements 0, 1, 2, 3; the hook itself is reattached by FixedUpdate.
		Transform ropeElement = ropeElements [ropeElementsCnt - 1 - activeChainCnt];

		HingeJoint2D hingeJoint2D = ropeElement.GetComponent<HingeJoint2D> ();

		hingeJoint2D.connectedBody = helicopter;
		hingeJoint2D.connectedAnchor = helicopterConnectedAnchor;
		hingeJoint2D.anchor = chainAnchor;

		lastActionTime = DateTime.Now;
		activeChainCnt--;

		// Every element is straightened on each step so the shortened rope does not keep its
		// swing.
		foreach (var item in ropeElements)
		{
			item.transform.rotation = Quaternion.identity;
		}
	}

	public void SetColliders (int state)
	{
        /* state == 1 hook
         * state == 0 chain */

        for (int i = 0; i < colliders.Length; i++)
        {
            // 0.5 is the hook-mode radius, 0.12 the chain-mode radius.
            colliders[i].radius = state == 1 ? 0.5f : 0.12f;
        }        
	}

	public void HideHookImmediate()
	{
        activeHook = false;
        
		// A crate still referenced after detaching is removed from the level list and destroyed.
		controlScript.hookScript.DetachCrate(false);

		if(controlScript.hookScript.attachedCrate != null)
		{
			LevelManagerScript.instance.levelCrates.Remove(LevelManagerScript.GetItemNameId(controlScript.hookScript.attachedCrate.name));
			Destroy(controlScript.hookScript.attachedCrate);
		}

		// in each step of cycle remove one chain from ropeelement
		for (int i = activeChainCnt; i > 0; i--)
		{
			RemoveFirstRopeElement ();
		}

		// The hook is put back on the helicopter at once rather than waiting for FixedUpdate.
		hookJoint.connectedBody = helicopter;
		hookJoint.connectedAnchor = helicopterConnectedAnchor;
		hookJoint.anchor = chainAnchor;

        hookSpriteRenderer.enabled = false;
    }

}
