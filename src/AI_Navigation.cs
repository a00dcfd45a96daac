/*
 * Drives one computer-controlled drone in a 2D Unity level. It picks a target (a crate, power-up
 * or battery, or the crate zone while carrying a crate), asks PolyNav2D for a path to it, and
 * steers along that path in a coroutine through ControlScript.ManageMovement. Outside calls such
 * as CrateHooked, CheckCollectedBattery, BorderCollision, ManageAIDamage and JustTeleported, along
 * with per-frame watchers in Update, feed back into Reroute, which picks the next destination. It
 * also decides when to fire the opponent's active power-ups (stun, rocket, enemy teleport, machine
 * gun) and portal jumps. Nearly all state is held in fields that these callers share, so each path
 * change resets the path index, the steering values and the avoidance values together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AI_Navigation : MonoBehaviour
{
    #region Private variables
    /// <summary>
    /// Gatling fire is only tried while this drone is less than this many units from
    /// LevelManagerScript.instance.myDrone.
    /// </summary>
    private float gatlingDistanceThreshold = 10f;
    /// <summary>
    /// A path point counts as reached once the rigidbody is closer to it than this distance.
    /// </summary>
    private float reachThreshold = 0.45f;
    #endregion

    #region Public variables
    /// <summary>
    /// Target ids use -1 for "none"; ChooseDestinaton clears all three before it sets at most one
    /// of them.
    /// </summary>
    public int currentBatteryId = -1;
    public int currentCrateId = -1;
    public int currentPowerUpId = -1;
    public ControlScript controlScript;
    public GameObject borderColliders;
    public AI_State aiState;
    public bool debugPath;
    /// <summary>
    /// Filled only by SetPath. FollowPath reads this field on every step, so a new path takes
    /// effect without restarting the coroutine.
    /// </summary>
    private Vector2[] path;
    private int currentIndexPoint;
    public Rigidbody2D attachedRigidbody;
    /// <summary>
    /// Already includes targetZoneVerticalOffset, added in SetCrateZonePosition.
    /// </summary>
    public Vector2 crateZoneCoordinates;
    /// <summary>
    /// Signed sideways input passed to ManageMovement. SteerDrone first picks its size from a speed
    /// tier, then flips its sign toward the current point.
    /// </summary>
    public float steerDeltaX;
    float targetZoneVerticalOffset = 1.65f;                 //default 1.65
    float targetCrateVerticalOffset = 1.8f;                 //default 1.8
    float getCrateMinDistance = 6f;                 //default 6
    float steerBehaviourThreshold = 2f;                 //default 2

    //speed
    float initialSteerSpeed = 0.08f;                 //default 0.08
    /// <summary>
    /// Set by EvaluateSteerBehaviour to two thirds and one third of the distance to the current
    /// point, measured when that point becomes current.
    /// </summary>
    float firstThirdThreshold;
    float secondThirdThreshold;

    /// <summary>
    /// Beginner players (tutorial state below 4, or IsPlayerNoob) face a slower AI. This tier is
    /// 0.11 for them and 0.25 otherwise.
    /// </summary>
    float highSteerSpeed
    {
        get
        {
            if (PlayerData.TutorialState < 4 || PlayerData.IsPlayerNoob)
            {
                return 0.11f; //default 0.11
            }else
            {
                return 0.25f; //default 0.25
            }            
        }
    }

    /// <summary>
    /// Same beginner rule as highSteerSpeed: 0.06 for beginners, 0.11 otherwise.
    /// </summary>
    float slowSteerSpeed
    {
        get
        {
            if (PlayerData.TutorialState < 4 || PlayerData.IsPlayerNoob)
            {
                return 0.06f; //default 0.06
            }else
            {
                return 0.11f; //default 0.11
            }         
        }
    }

    /// <summary>
    /// True when the current point was more than steerBehaviourThreshold away at selection, which
    /// enables the three-tier speed in SteerDrone.
    /// </summary>
    bool hasSteerBehaviour;

    //avoidance
    float avoidCollision_X_trust = 0.1f;                 //default 0.1
    /// <summary>
    /// BorderCollision eases avoidCollision_X_trust from min toward max with SmoothDamp.
    /// ResetAvoidSpeed puts it back to min and clears the damping velocity.
    /// </summary>
    float avoidCollision_X_trust_min = 0.15f;                 //default 0.15
    float avoidCollision_X_trust_max = 0.35f;                 //default 0.35
    float avoidTime = 0.015f;                 //default 0.015

    //reroute
    float rerouteHitThreshold = 2f;                 //default 2
    /// <summary>
    /// Compared with velocity.sqrMagnitude, so 0.1 means a speed below about 0.316 units per
    /// second.
    /// </summary>
    float rerouteVelocityThreshold = 0.1f;                 //default 0.1
    float lowVelocityTime = 0.8f;                 //default 0.8

    /// <summary>
    /// Public, so other code can move it; RefreshPath copies it back into the path array.
    /// </summary>
    [System.NonSerialized]
    public Vector2 currentPoint;
    Vector2 currentSteerDifference;
    /// <summary>
    /// Records whether the point was above the drone when it became current. SteerDrone compares
    /// that side with the drone's present side.
    /// </summary>
    bool isCurrentTargetAbove;
    /// <summary>
    /// Ratio |dx|/|dy| from the drone to the current point, taken once when the point is selected
    /// and used by SteerDrone as a reference slope.
    /// </summary>
    float currentPointRatio;
    /// <summary>
    /// Power-up targets are not included, so MonitorVelocity never reroutes a drone that is only
    /// chasing a power-up.
    /// </summary>
    bool hasTarget
    {
        get
        {
            return hasPath && (currentBatteryId != -1  || currentCrateId != -1 || (controlScript.hasCrateAttached));
        }
    }

    bool isLastPathPoint
    {
        get
        {
            return currentIndexPoint == path.Length - 1;
        }
    }

    /// <summary>
    /// Measures the distance between this drone and LevelManagerScript.instance.myDrone, not
    /// between two arbitrary players.
    /// </summary>
    bool AreBothPlayersInGatlingDistance
    {
        get
        {
            return Vector2.Distance(transform.position, LevelManagerScript.instance.myDrone.transform.position) < gatlingDistanceThreshold;
        }
    }

    public bool isAvoidingCollision;
    float avoidRefSpeed;
    float lastHoverHeight;
    float lastHitTimeStamp;
    float lowVelocityTimer;
    bool isFollowPathStarted;
    /// <summary>
    /// Kept so JustTeleported can stop the running FollowPath before a new path starts its own.
    /// </summary>
    Coroutine followPathRoutine;

    /// <summary>
    /// Sums the straight distance to the current point and every following segment; at the last
    /// index the segment is to itself and adds zero.
    /// </summary>
    float remainingDistance
    {
        get
        {
            if (!hasPath)
            {
                return 0f;
            }
            float totalDistance = Vector2.Distance(attachedRigidbody.position, path[currentIndexPoint]);
            for (int i = currentIndexPoint; i < path.Length; i++)
            {
                totalDistance += Vector2.Distance(path[i], i == path.Length - 1 ? path[i] : path[i + 1]);
            }
            return totalDistance;
        }
    }

    float remainingDistanceNextPoint
    {
        get
        {
            if (currentIndexPoint >= path.Length)
            {
                return 0f;
            }
            return Vector2.Distance(attachedRigidbody.position, path[currentIndexPoint]);
        }
    }

    /// <summary>
    /// The last point never counts as reached while a crate is targeted or attached. FollowPath
    /// then keeps steering onto it until a hook or delivery event replaces the path.
    /// </summary>
    bool hasReachedCurrentPoint
    {
        get
        {
            if (isLastPathPoint)
            {
                if (!controlScript.hasCrateAttached && currentCrateId == -1)
                {
                    return remainingDistanceNextPoint < reachThreshold;
                }else
                {
                    return false;
                }
            }else
            {
                return remainingDistanceNextPoint < reachThreshold;
            }
        }
    }

    /// <summary>
    /// Colliders in this list never trigger avoidance in BorderCollision.
    /// </summary>
    public List<Collider2D> ignoredAvoidColliders;

    //portals
    public Transform[] portalJumps;
    /// <summary>
    /// Set after a portal jump so that the next IsPortalJumpMoveAvailable call returns false and
    /// clears it. This allows one normal reroute between jumps.
    /// </summary>
    bool justTeleported;
    public Transform[] enemyPortalJumps;
    #endregion

    IEnumerator Start()
    {
        Physics2D.GetIgnoreLayerCollision(10, 8);
        Physics2D.GetIgnoreLayerCollision(10, 9);
        // Tutorial state above 4 waits 0.1 s; state 4 or lower waits 2 s before the AI starts
        // moving.
        float delaySeconds = PlayerData.TutorialState > 4 ? 0.1f : 2f;
        yield return new WaitForSeconds(delaySeconds);
        StartCoroutine(MonitorVelocity());

        // Range(0, 40) gives 0..39, so each of the four branches has a 1 in 4 chance. For example,
        // with 10 crates the last index is 9, and the choices are key 9, (int)7.2 = 7, (int)4.5 =
        // 4 or (int)1.8 = 1.
        int dice = UnityEngine.Random.Range(0, 40);
        int lastCrateIndex = LevelManagerScript.instance.levelCrates.Count - 1;
        if (dice < 10)
        {
            // SetCrateDestination indexes levelCrates as a dictionary, so this computed number
            // must exist as a crate key.
            SetCrateDestination(lastCrateIndex);
        }
        else if (dice < 20)
        {
            SetCrateDestination((int)(lastCrateIndex * 0.8f));
        }
        else if (dice < 30)
        {
            SetCrateDestination((int)(lastCrateIndex * 0.5f));
        }
        else if (dice < 40)
        {
            SetCrateDestination((int)(lastCrateIndex * 0.2f));
        }
    }

    void Update()
    {
        // While portal movement is active, no watcher runs, which also pauses every reroute they
        // could trigger.
        if (!controlScript.isMovingViaPortal)
        {
            ManageAvoidCollidersSize();
            WatchFreeCrate();
            WatchFreeBattery();
            WatchStunPowerUp();
            WatchFreePowerUp();
            WatchRocketPowerUp();
            WatchEnemyPortalPowerUp();
            WatchGatlingGun();
        }        
    }

    #region "Debug"
    /// <summary>
    /// Editor-only drawing. Green lines join consecutive path points, a red line joins the drone to
    /// its current point, and a sphere marks the rigidbody.
    /// </summary>
    void OnDrawGizmos()
    {
        //draw path
        if (!hasPath)
        {
            return;
        }
        if (debugPath)
        {
            for (int i = 0; i < path.Length; i++)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawLine(path[i], i == path.Length - 1 ? path[i] : path[i + 1]);
                Gizmos.color = Color.red;
                Gizmos.DrawLine(attachedRigidbody.position, currentPoint);
            }
        }
        Gizmos.DrawSphere(attachedRigidbody.position, 0.1f);
    }
    #endregion

    #region "Path Finding"
    /// <summary>
    /// Priority order: a crate within getCrateMinDistance wins outright. Otherwise the nearer of
    /// the closest crate and power-up is chosen; then a lone power-up, then a lone crate. A battery
    /// is chosen only when neither exists, and hovering happens when nothing exists.
    /// </summary>
    void ChooseDestinaton()
    {
        currentBatteryId = -1;
        currentCrateId = -1;
        currentPowerUpId = -1;

        //check free crates
        List<Transform> availableCrateTransforms = new List<Transform>();
        // A crate is skipped if destroyed, hooked by myDrone, or tilted beyond ±2 degrees
        // (Rigidbody2D.rotation is in degrees).
        Dictionary<int, Rigidbody2D> crates = LevelManagerScript.instance.levelCrates;
        ControlScript myDrone = LevelManagerScript.instance.myDrone;
        foreach (var crate in crates)
        {
            if (crate.Value == null || myDrone.hookScript.attachedCrateId == crate.Key || crate.Value.rotation > 2f || crate.Value.rotation < -2f)
            {
                continue;
            }
            availableCrateTransforms.Add(crate.Value.transform);
        }
        //check free batterries
        List<Transform> availableBatteryTransforms = new List<Transform>();
        // A battery is available when its collected flag is false and its object still exists;
        // both arrays are indexed by the same id.
        bool[] collectedBatteries = LevelManagerScript.instance.collectedBatteries;
        for (int i = 0, l = collectedBatteries.Length; i < l; i++)
        {            
            if (!collectedBatteries[i] && LevelManagerScript.instance.levelCollectables[i] != null)
            {
                availableBatteryTransforms.Add(LevelManagerScript.instance.levelCollectables[i].transform);
            }
        }

        //evaluate min target direction
        //crate distance
        float minDistanceCrate = 0;
        // Linear scan for the nearest crate, seeded with the first entry. minDistanceCrate stays 0
        // if the list is empty, but the crate/power-up comparison below only runs when both exist.
        Transform closestCrate = null;
        if (availableCrateTransforms.Count != 0)
        {
            closestCrate = availableCrateTransforms[0];
            Vector2 currentClosestCratePos = availableCrateTransforms[0].position;
            float currentClosestCrateDistance = Vector2.Distance(attachedRigidbody.position, currentClosestCratePos);
            if (availableCrateTransforms.Count > 1)
            {
                for (int i = 1, l = availableCrateTransforms.Count; i < l; i++)
                {
                    float tempDistance = Vector2.Distance(attachedRigidbody.position, availableCrateTransforms[i].position);
                    if (tempDistance < currentClosestCrateDistance)
                    {
                        closestCrate = availableCrateTransforms[i];
                        currentClosestCratePos = closestCrate.position;
                        currentClosestCrateDistance = tempDistance;
                    }
                }
            }
            minDistanceCrate = currentClosestCrateDistance;
        }
        //powerup distance
        float minDistancePowerUp = 0;
        Transform closestPowerUp = null;
        // Power-ups are ignored once the opponent already holds two activated power-ups.
        if (LevelManagerScript.instance.levelPowerUps.Count > 0 && PowerUpsManager.instance.opponentActivatedPowerUps.Count < 2)
        {
            Dictionary<int, Transform> powerUps = LevelManagerScript.instance.levelPowerUps;
            float currentClosestPowerUpDistance = 0;
            int i = 0;
            foreach (KeyValuePair<int, Transform> powerUp in powerUps)
            {
                if (powerUp.Value == null)
                {
                    continue;
                }
                // The counter i only advances for non-null entries, so the first live power-up
                // seeds the minimum even when null entries come first.
                if (i == 0)
                {
                    closestPowerUp = powerUp.Value;
                    currentClosestPowerUpDistance = Vector2.Distance(attachedRigidbody.position, closestPowerUp.position);
                }else
                {
                    float tempDistance = Vector2.Distance(attachedRigidbody.position, powerUp.Value.position);
                    if (tempDistance < currentClosestPowerUpDistance)
                    {
                        closestPowerUp = powerUp.Value;
                        currentClosestPowerUpDistance = tempDistance;
                    }
                }
                i++;
            }
            minDistancePowerUp = currentClosestPowerUpDistance;
        }

        //battery distance
        Transform closestBattery = null;
        if (availableBatteryTransforms.Count != 0)
        {
            closestBattery = availableBatteryTransforms[0];
            Vector2 currentClosestBatteryPos = availableBatteryTransforms[0].position;
            float currentClosestBatteryDistance = Vector2.Distance(attachedRigidbody.position, currentClosestBatteryPos);
            if (availableBatteryTransforms.Count > 1)
            {
                for (int i = 1, l = availableBatteryTransforms.Count; i < l; i++)
                {
                    float tempDistance = Vector2.Distance(attachedRigidbody.position, availableBatteryTransforms[i].position);
                    if (tempDistance < currentClosestBatteryDistance)
                    {
                        closestBattery = availableBatteryTransforms[i];
                        currentClosestBatteryPos = closestBattery.position;
                        currentClosestBatteryDistance = tempDistance;
                    }
                }
            }
        }
        
        if ((closestCrate == null && closestBattery == null && closestPowerUp == null))
        {
           //crate powerUp and batteries
            //no move
            StartHoverDrone();
            return;
        }

        Vector2 targetPoint = Vector2.zero;

        // Crate targets aim targetCrateVerticalOffset above the crate; power-up and battery
        // targets use their exact position.
        if (closestCrate != null && IsItemInCloseRange(closestCrate))
        {
            targetPoint = closestCrate.position;
            targetPoint.y += targetCrateVerticalOffset;
            currentCrateId = LevelManagerScript.GetItemNameId(closestCrate.name);
        }else
        if (closestCrate != null && closestPowerUp != null)
        {
            if (minDistancePowerUp < minDistanceCrate)
            {
                targetPoint = closestPowerUp.position;
                currentPowerUpId = LevelManagerScript.GetItemNameId(closestPowerUp.name);
            }
            else
            {
                targetPoint = closestCrate.position;
                targetPoint.y += targetCrateVerticalOffset;
                currentCrateId = LevelManagerScript.GetItemNameId(closestCrate.name);
            }
        }else
        if (closestPowerUp != null)
        {
            targetPoint = closestPowerUp.position;
            currentPowerUpId = LevelManagerScript.GetItemNameId(closestPowerUp.name);
        }
        else
        if (closestCrate != null)
        {
            targetPoint = closestCrate.position;
            targetPoint.y += targetCrateVerticalOffset;
            currentCrateId = LevelManagerScript.GetItemNameId(closestCrate.name);
        }else
        {
            targetPoint = closestBattery.position;
            currentBatteryId = LevelManagerScript.GetItemNameId(closestBattery.name);
        }

        SetDestination(targetPoint);
    }

    /// <summary>
    /// Leaves hover state and asks the shared PolyNav2D instance for a path from the rigidbody to
    /// the target; the result arrives in SetPath.
    /// </summary>
    public void SetDestination(Vector2 target)
    {
        StopHoverDrone();
        polyNav.FindPath(attachedRigidbody.position, target, SetPath);
    }

    void ChooseCrateZoneDestination()
    {
        SetDestination(crateZoneCoordinates);
    }

    /// <summary>
    /// Uses the crate's dictionary key as currentCrateId, while ChooseDestinaton derives the id
    /// from the object's name through GetItemNameId.
    /// </summary>
    void SetCrateDestination(int crateId)
    {
        Vector2 destination = LevelManagerScript.instance.levelCrates[crateId].transform.position;
        destination.y += targetCrateVerticalOffset;
        currentCrateId = crateId;
        SetDestination(destination);
    }

    /// <summary>
    /// An empty or null result triggers Reroute, which picks a destination again. Otherwise every
    /// per-path field is reset together: index, current point, state, avoidance flag, slope, speed
    /// tier and avoidance thrust.
    /// </summary>
    void SetPath(Vector2[] path)
    {
        if (path == null || path.Length == 0)
        {
            Reroute();
            return;
        }
        this.path = path;
        currentIndexPoint = 0;
        currentPoint = this.path[0];
        aiState = AI_State.FollowPath;
        isAvoidingCollision = false;
        SetCurrentPointRatio();
        EvaluateSteerBehaviour();
        ResetAvoidSpeed();
        // Only one FollowPath runs at a time. If one is already running, it simply continues on
        // the new path and index set above.
        if (!isFollowPathStarted)
        {
            isFollowPathStarted = true;
            if (gameObject.activeSelf)
            {
                followPathRoutine = StartCoroutine(FollowPath());
            }
        }
    }

    public void SetCrateZonePosition(Vector2 pos)
    {
        crateZoneCoordinates = pos;
        crateZoneCoordinates.y += targetZoneVerticalOffset;
    }
    #endregion

    #region "Path Motion"
    /// <summary>
    /// Runs once per physics step. It advances through the points as each is reached and steers
    /// while no portal move is active. The loop stops at the end of the path or when game rules
    /// stop applying; the drone then hovers and reroutes after 0.2 s.
    /// </summary>
    IEnumerator FollowPath()
    {
        while (currentIndexPoint < path.Length && controlScript.areGameRulesApplied)
        {
            if (hasReachedCurrentPoint)
            {
                currentIndexPoint++;
                if (currentIndexPoint < path.Length)
                {
                    currentPoint = path[currentIndexPoint];
                    SetCurrentPointRatio();
                    EvaluateSteerBehaviour();
                    // When the final point becomes current and the opponent holds a stun, it fires
                    // the stun if myDrone is closer to that point than this drone is.
                    if (isLastPathPoint && PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.Stun) != null)
                    {
                        if (Vector2.Distance(LevelManagerScript.instance.myDrone.transform.position, currentPoint) < remainingDistanceNextPoint)
                        {
                            PowerUpsManager.instance.UseOpponentPowerUp(new DuelUpdate
                            {
                                powerUpType = (byte)PowerUpType.Stun
                            });
                        }
                    }
                }
            }

            if (!controlScript.isMovingViaPortal)
            {
                SteerDrone();
            }
            yield return new WaitForFixedUpdate();
        }

        //end of path 
        StartHoverDrone();
        isFollowPathStarted = false;
        yield return new WaitForSeconds(0.2f);
        Reroute();
    }

    /// <summary>
    /// Chooses a sideways speed tier, points it toward the current point, and decides the thrust
    /// flag from the drone's present slope relative to the slope recorded in SetCurrentPointRatio.
    /// </summary>
    void SteerDrone()
    {
        //we don't need to steer
        if (isAvoidingCollision || isStunned || controlScript.isMovingViaPortal)
        {
            return;
        }
        // Skipping steering while avoiding lets BorderCollision be the only caller of
        // ManageMovement during avoidance.
        currentSteerDifference = attachedRigidbody.position - currentPoint;
        if (controlScript.hasCrateAttached)
        {
            steerDeltaX = highSteerSpeed;
        }
        else
        {
            if (hasSteerBehaviour)
            {
                // Example: the point was 9 units away at selection, so the thresholds are 3 and 6.
                // At 6 units or more the initial speed is used, from 3 to 6 the high speed, and
                // under 3 the slow speed.
                if (remainingDistanceNextPoint < secondThirdThreshold)
                {
                    //escape mode
                    steerDeltaX = slowSteerSpeed;
                }
                else if (remainingDistanceNextPoint < firstThirdThreshold)
                {
                    //attack mode
                    steerDeltaX = highSteerSpeed;
                }
                else
                {
                    //move mode
                    steerDeltaX = initialSteerSpeed;
                }
            }
            else
            {
                steerDeltaX = slowSteerSpeed;
            }
        }
        // Approaching a crate on the final point always uses the slow speed, overriding the tiers
        // above.
        if (isLastPathPoint && currentCrateId != -1 && !controlScript.hasCrateAttached)
        {
            steerDeltaX = slowSteerSpeed;
        }        
        // Drone to the right of the point (positive dx) gives negative steering, and vice versa.
        steerDeltaX *= currentSteerDifference.x > 0 ? -1 : 1;
        bool isMovingForward = false;
        //normal movement
        float ratio = Mathf.Abs(currentSteerDifference.x) / Mathf.Abs(currentSteerDifference.y);
        // A reference slope under 0.2 means an almost vertical approach, so the drone thrusts only
        // while below the point.
        if (currentPointRatio < 0.2f)
        {
            isMovingForward = currentSteerDifference.y < 0;
        }else
        {
            // Target started above and is still above. The drone thrusts while the current slope
            // is below 2.5× the reference; for example, a reference of 0.5 thrusts while |dx|/|dy|
            // < 1.25, and past that it drifts sideways without thrust.
            if (isCurrentTargetAbove && currentSteerDifference.y < 0)
            {
                isMovingForward = ratio < currentPointRatio * 2.5f;
            }else
            if (!isCurrentTargetAbove && currentSteerDifference.y > 0)
            {
                isMovingForward = ratio > currentPointRatio * 2.5f;
            }else
            {
                isMovingForward = currentSteerDifference.y < 0;
            }
        }
        controlScript.ManageMovement(isMovingForward, steerDeltaX);
    }

    /// <summary>
    /// Recomputed whenever the current point changes; points within steerBehaviourThreshold (2
    /// units) use the flat slow speed.
    /// </summary>
    void EvaluateSteerBehaviour()
    {
        if (remainingDistanceNextPoint > steerBehaviourThreshold)
        {
            hasSteerBehaviour = true;
            secondThirdThreshold = remainingDistanceNextPoint / 3f;
            firstThirdThreshold = secondThirdThreshold * 2;
            steerDeltaX = initialSteerSpeed;
        }
        else
        {
            hasSteerBehaviour = false;
            steerDeltaX = slowSteerSpeed;
        }
    }

    /// <summary>
    /// aiState mirrors the drone's mode: Hover here, Idle on StopHoverDrone, and FollowPath once
    /// SetPath accepts a path.
    /// </summary>
    public void StartHoverDrone()
    {
        aiState = AI_State.Hover;
        controlScript.StartHoverDrone();
    }

    public void StopHoverDrone()
    {
        aiState = AI_State.Idle;
        controlScript.StopHoverDrone();
    }
    #endregion

    #region "Avoid Collision"

    #region OnTriggerStay
    /// <summary>
    /// Called repeatedly while a border trigger overlaps something. Setting isAvoidingCollision
    /// suppresses SteerDrone until ExitCollision clears it.
    /// </summary>
    public void BorderCollision(BorderCollision borderType, Collider2D otherCollider)
    {
        if (ignoredAvoidColliders != null && ignoredAvoidColliders.Count > 0 && ignoredAvoidColliders.Contains(otherCollider))
        {
            return;
        }
        if (!controlScript.areGameRulesApplied)
        {
            return;
        }

        if (!isAvoidingCollision)
        {
            isAvoidingCollision = true;
        }
        // The enum is written with global:: because this method has the same name as the enum.
        switch (borderType)
        {
            // Bottom contact thrusts with no sideways input; Top contact adds no input.
            case global::BorderCollision.Bottom:
                controlScript.ManageMovement(true, 0);
                break;
            case global::BorderCollision.Top:
                break;
            case global::BorderCollision.Left:
                // Left contact pushes right with an increasing thrust; Right contact pushes left
                // with the same eased value, negated.
                avoidCollision_X_trust = Mathf.SmoothDamp(avoidCollision_X_trust, avoidCollision_X_trust_max, ref avoidRefSpeed, avoidTime);
                controlScript.ManageMovement(false, avoidCollision_X_trust);
                break;
            case global::BorderCollision.Right:
                avoidCollision_X_trust = Mathf.SmoothDamp(avoidCollision_X_trust, avoidCollision_X_trust_max, ref avoidRefSpeed, avoidTime);
                controlScript.ManageMovement(false, -avoidCollision_X_trust);
                break;
            default:
                break;
        }
    }
    #endregion

    /// <summary>
    /// Ends avoidance so SteerDrone resumes, and drops the thrust back to its minimum for the next
    /// contact.
    /// </summary>
    public void ExitCollision()
    {
        isAvoidingCollision = false;
        ResetAvoidSpeed();
    }

    /// <summary>
    /// The border colliders are a separate object, so they are destroyed explicitly alongside this
    /// component.
    /// </summary>
    public void DestroyMe()
    {
        Destroy(borderColliders);
        Destroy(this);
    }

    /// <summary>
    /// Writes the public currentPoint back into the path, so an outside change to currentPoint also
    /// changes the stored path.
    /// </summary>
    public void RefreshPath()
    {
        path[currentIndexPoint] = currentPoint;
    }
    #endregion

    #region "Reroute"
    /// <summary>
    /// Rerouting happens only if the collected battery was this drone's target and no crate is
    /// carried. IsThereStrategicMoveNear also counts as handling it, because when it returns true
    /// it has already set a new destination.
    /// </summary>
    public void CheckCollectedBattery(int id)
    {
        if (id == currentBatteryId && !controlScript.hasCrateAttached && !IsThereStrategicMoveNear())
        {
            Reroute();
        }
        ResetAvoidSpeed();
    }

    /// <summary>
    /// After hooking, a nearby power-up (crates are skipped while carrying) or a portal jump takes
    /// precedence over heading straight to the crate zone.
    /// </summary>
    public void CrateHooked(byte id)
    {
        if (!IsThereStrategicMoveNear() && !IsPortalJumpMoveAvailable())
        {
            ChooseCrateZoneDestination();            
        }
        ResetAvoidSpeed();
    }

    public void CheckCollectedPowerUp(int id)
    {
        if (id == currentPowerUpId && !controlScript.hasCrateAttached && !IsThereStrategicMoveNear())
        {
            Reroute();
        }
        ResetAvoidSpeed();
    }

    /// <summary>
    /// Clears the crate state locally before Reroute, so Reroute takes the ChooseDestinaton branch
    /// instead of returning to the zone.
    /// </summary>
    public void CrateDelivered(int zoneId)
    {
        currentCrateId = -1;
        controlScript.hasCrateAttached = false;
        ResetAvoidSpeed();
        Reroute();        
    }

    IEnumerator TestCurrentPoint()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Two hits within rerouteHitThreshold (2 s) force a reroute. Since the timestamp only updates
    /// on a hit outside that window, the window is measured from the first hit of a pair.
    /// </summary>
    public void ManageAIDamage()
    {
        if (Time.timeSinceLevelLoad - lastHitTimeStamp < rerouteHitThreshold)
        {
            Reroute();
        }else
        {
            lastHitTimeStamp = Time.timeSinceLevelLoad;
        }
    }

    /// <summary>
    /// Runs each frame until the rigidbody becomes kinematic. A speed below the threshold for a
    /// total of lowVelocityTime (0.8 s) counts as stuck and triggers a reroute; any faster frame
    /// resets the timer.
    /// </summary>
    IEnumerator MonitorVelocity()
    {
        while (!attachedRigidbody.isKinematic)
        {
            if (hasTarget && !isStunned && !controlScript.isMovingViaPortal)
            {
                // On the last point, slowness only counts if more than 3 units remain, so settling
                // onto the final point does not trigger a reroute.
                bool goodToMonitor = !isLastPathPoint ? true : isLastPathPoint && remainingDistanceNextPoint > 3;
                if (goodToMonitor && attachedRigidbody.velocity.sqrMagnitude < rerouteVelocityThreshold)
                {
                    lowVelocityTimer += Time.deltaTime;
                    if (lowVelocityTimer >= lowVelocityTime)
                    {
                        lowVelocityTimer = 0;
                        ResetAvoidSpeed();
                        Reroute();
                    }
                }else
                {
                    if (lowVelocityTimer != 0)
                    {
                        lowVelocityTimer = 0;
                    }
                }
            }            
            yield return new WaitForEndOfFrame();
        }
    }

    void ResetAvoidSpeed()
    {
        avoidCollision_X_trust = avoidCollision_X_trust_min;
        avoidRefSpeed = 0;
    }

    /// <summary>
    /// Single entry point for choosing a new goal. Nothing happens while rules are off or a portal
    /// move is active, and a portal jump, if one starts, replaces the normal choice.
    /// </summary>
    public void Reroute()
    {
        if (!controlScript.areGameRulesApplied || controlScript.isMovingViaPortal)
        {
            return;
        }
        if (IsPortalJumpMoveAvailable())
        {
            return;
        }
        if (controlScript.hasCrateAttached)
        {
            ChooseCrateZoneDestination();
        }
        else
        {
            ChooseDestinaton();
        }
    }
    #endregion

    #region "Helpers"
    //avoiding collider scale
    float middleSizeAvoidCollidersThreshold = 4;
    float meduimSizeAvoidCollidersThreshold = 8;
    float largeSizeAvoidCollidersThreshold = 13;
    /// <summary>
    /// Scales the avoidance triggers with speed. sqrMagnitude limits of 4, 8 and 13 correspond to
    /// speeds of about 2, 2.83 and 3.61, giving scales of 0.92, 1.1, 1.6 and 2 above the last
    /// limit.
    /// </summary>
    void ManageAvoidCollidersSize()
    {         
        if (attachedRigidbody.velocity.sqrMagnitude <= middleSizeAvoidCollidersThreshold)
        {
            if(borderColliders.transform.localScale.x != 0.92f)
            {
				borderColliders.transform.localScale = new Vector3(0.92f, 0.92f ,0.92f);
            }           
        }else
        if (attachedRigidbody.velocity.sqrMagnitude <= meduimSizeAvoidCollidersThreshold)
        {            
			if(borderColliders.transform.localScale.x != 1.2f)
            {
				borderColliders.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            }            
        }else
        if (attachedRigidbody.velocity.sqrMagnitude <= largeSizeAvoidCollidersThreshold)
        {
			if(borderColliders.transform.localScale.x != 1.6f)
            {
                borderColliders.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
            }            
        }else
        {
			if(borderColliders.transform.localScale.x != 2f)
            {
                borderColliders.transform.localScale = new Vector3(2, 2, 2);
            }            
        }
    }
    /// <summary>
    /// Float division: with dy of 0 and nonzero dx the ratio is infinity, so SteerDrone treats the
    /// point as a sideways target rather than a vertical one.
    /// </summary>
    void SetCurrentPointRatio()
    {
        currentSteerDifference = attachedRigidbody.position - currentPoint;
        isCurrentTargetAbove = (currentSteerDifference.y < 0);
        currentPointRatio = Mathf.Abs(currentSteerDifference.x) / Mathf.Abs(currentSteerDifference.y);
    }

    /// <summary>
    /// Not a pure query. When it returns true it has already called SetCrateDestination or
    /// SetDestination for the first close crate or power-up in dictionary order.
    /// </summary>
    bool IsThereStrategicMoveNear()
    {
        //check free crates
        if (!controlScript.hasCrateAttached)
        {
            Dictionary<int, Rigidbody2D> crates = LevelManagerScript.instance.levelCrates;
            ControlScript myDrone = LevelManagerScript.instance.myDrone;
            foreach (var crate in crates)
            {
                if (crate.Value != null && myDrone.hookScript.attachedCrateId != crate.Key && crate.Value.rotation < 2f && crate.Value.rotation > -2f && IsItemInCloseRange(crate.Value.transform))
                {
                    SetCrateDestination(crate.Key);
                    return true;
                }
            }
        }
        if (LevelManagerScript.instance.levelPowerUps.Count > 0 && PowerUpsManager.instance.opponentActivatedPowerUps.Count < 2)
        {
            Dictionary<int, Transform> powerUps = LevelManagerScript.instance.levelPowerUps;
            foreach (KeyValuePair<int, Transform> powerUp in powerUps)
            {
                if (powerUp.Value != null && IsItemInCloseRange(powerUp.Value))
                {
                    currentPowerUpId = LevelManagerScript.GetItemNameId(powerUp.Value.name);
                    SetDestination(powerUp.Value.position);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shared by crates and power-ups, using getCrateMinDistance (6 units) for both.
    /// </summary>
    bool IsItemInCloseRange(Transform item)
    {
        return Vector2.Distance(attachedRigidbody.position, item.position) < getCrateMinDistance;
    }

    /// <summary>
    /// Every 25 frames, the crate target is dropped and a reroute follows once myDrone has hooked
    /// it, it has left levelCrates, or it has tipped past ±2 degrees.
    /// </summary>
    void WatchFreeCrate()
    {
        if (currentCrateId == -1)
        {
            return;
        }
        if (Time.frameCount % 25 == 0)
        {
            if (LevelManagerScript.instance.myDrone.hookScript.attachedCrateId == currentCrateId || !LevelManagerScript.instance.levelCrates.ContainsKey(currentCrateId) || LevelManagerScript.instance.levelCrates[currentCrateId].rotation > 2f || LevelManagerScript.instance.levelCrates[currentCrateId].rotation < -2f)
            {
                currentCrateId = -1;
                Reroute();
            }
        }
    }

    void WatchFreeBattery()
    {
        if (Time.frameCount % 25 == 0)
        {
            if (currentBatteryId != -1 && LevelManagerScript.instance.collectedBatteries[currentBatteryId])
            {
                currentBatteryId = -1;
                Reroute();
            }
        }
    }

    ushort lastLaunchedRocketId;
    /// <summary>
    /// Checked every 50 frames. Camouflage without an opponent radar blocks firing, and firing also
    /// needs both drones on screen and an active rocket power-up.
    /// </summary>
    void WatchRocketPowerUp()
    {
        if (Time.frameCount % 50 != 0)
        {
            return;
        }
        if (PlayerData.CamouflagePowerUp.isActive && PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.Radar) == null)
        {
            return;
        }
        if (LevelManagerScript.AreBothPlayerOnScreen && PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.Rocket) != null && LevelManagerScript.instance.myDrone.areGameRulesApplied)
        {
            int chance = PlayerData.IsPlayerNoob ? PlayerData.PowerUpUseChanceNoob : PlayerData.PowerUpUseChanceNormal;  
            // && binds tighter than ||, so this fires when the timer is below a random 0..29, or
            // when a random 0..99 exceeds chance and the last launched rocket is no longer active.
            // For example, a chance of 70 passes the random test for rolls of 71..99, 29 of 100.
            if (LevelManagerScript.instance.timer < UnityEngine.Random.Range(0, 30) || UnityEngine.Random.Range(0, 100) > chance && !LevelManagerScript.instance.activeRockets.ContainsKey(lastLaunchedRocketId))
            {
                PowerUp activatedRocket = PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.Rocket);
                // Each launch spends one charge; at zero the power-up is deactivated for the
                // opponent.
                activatedRocket.currentValue--;
                activatedRocket.UpdateProgressImage();
                activatedRocket.isActive = activatedRocket.currentValue > 0;
                if (!activatedRocket.isActive)
                {
                    PowerUpsManager.instance.DeactivateOpponentPowerUp(activatedRocket);
                }
                lastLaunchedRocketId = controlScript.LaunchRocketToOpponent();
                PlayerData.IncrementFiredOpponentRockets();
            }            
        }        
    }

    /// <summary>
    /// Checked every 100 frames. Teleports myDrone to a random entry of enemyPortalJumps; Range(0,
    /// Length) never returns Length.
    /// </summary>
    void WatchEnemyPortalPowerUp()
    {
        if (Time.frameCount % 100 != 0)
        {
            return;
        }
        if (PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.EnemyTeleport) != null && LevelManagerScript.instance.myDrone.areGameRulesApplied)
        {
            int chance = PlayerData.IsPlayerNoob ? PlayerData.PowerUpUseChanceNoob : PlayerData.PowerUpUseChanceNormal;
            if (LevelManagerScript.instance.timer < UnityEngine.Random.Range(0, 30) || UnityEngine.Random.Range(0, 100) > chance && !LevelManagerScript.instance.myDrone.isMovingViaPortal)
            {                
                Vector2 destinationCoordinates = enemyPortalJumps[UnityEngine.Random.Range(0, enemyPortalJumps.Length)].position;
                PowerUpsManager.instance.UseOpponentPowerUp(new DuelUpdate()
                {
                    context = DuelUpdateContext.UsePowerUp,
                    powerUpType = (byte)PowerUpType.EnemyTeleport,
                    portalDestinationX = destinationCoordinates.x,
                    portalDestinationY = destinationCoordinates.y
                });
            }
        }
    }

    /// <summary>
    /// Seconds, counted down by Update frames, before stun use is first considered.
    /// </summary>
    float stuntDelay = 2f;
    void WatchStunPowerUp()
    {
        if (stuntDelay > 0)
        {
            stuntDelay -= Time.deltaTime;
            return;
        }

        if (Time.frameCount % 50 != 0)
        {
            return;
        }
        if (PlayerData.CamouflagePowerUp.isActive && PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.Radar) == null)
        {
            return;
        }
        if (LevelManagerScript.AreBothPlayerOnScreen && !LevelManagerScript.instance.myDrone.isStunned && PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.Stun) != null && LevelManagerScript.instance.myDrone.areGameRulesApplied)
        {
            int chance = PlayerData.IsPlayerNoob ? PlayerData.PowerUpUseChanceNoob : PlayerData.PowerUpUseChanceNormal;
            if (LevelManagerScript.instance.timer < UnityEngine.Random.Range(0, 30) || UnityEngine.Random.Range(0, 100) > chance)
            {
                PowerUpsManager.instance.StunMyDrone();
            }
        }
    }

    /// <summary>
    /// Drops the power-up target and reroutes once its id is gone from levelPowerUps; the check
    /// runs every 25 frames.
    /// </summary>
    void WatchFreePowerUp()
    {
        if (currentPowerUpId == -1)
        {
            return;
        }
        if (Time.frameCount % 25 == 0)
        {
            if (currentPowerUpId != -1 && !LevelManagerScript.instance.levelPowerUps.ContainsKey(currentPowerUpId))
            {                
                currentPowerUpId = -1;
                Reroute();
            }
        }
    }

    /// <summary>
    /// Every 50 frames, fires one bullet through ControlScript when within gatlingDistanceThreshold
    /// and a machine-gun power-up is active, unless camouflage without radar hides myDrone.
    /// </summary>
    void WatchGatlingGun()
    {
        if (Time.frameCount % 50 != 0)
        {
            return;
        }
        if (PlayerData.CamouflagePowerUp.isActive && PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.Radar) == null)
        {
            return;
        }
        if (AreBothPlayersInGatlingDistance && PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.MachineGun) != null && LevelManagerScript.instance.myDrone.areGameRulesApplied)
        {
            controlScript.ShootBullet();
        }
    }

    /// <summary>
    /// Checked by SteerDrone and MonitorVelocity; set by outside code and cleared in ResetAINav.
    /// </summary>
    [HideInInspector]
    public bool isStunned;
    public void ResetAINav()
    {
        isAvoidingCollision = false;
        isStunned = false;
    }

    //portals
    bool IsPortalJumpMoveAvailable()
    {
        // Without a PortalJump power-up, or right after a jump, this clears the portal flags and
        // reports no jump. A successful jump hovers the drone, hands movement to PowerUpsManager
        // and sets justTeleported.
        if (justTeleported || PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.PortalJump) == null)
        {
            justTeleported = false;
            controlScript.isMovingViaPortal = false;
            return false;
        }
        Vector3 destinationCoordinates = Vector3.zero;
        if (HasCratePortalMatch(out destinationCoordinates))
        {
            StartHoverDrone();
            PowerUpsManager.instance.MovePlayerViaPortal(controlScript, destinationCoordinates);
            justTeleported = true;
            return true;
        }
        return false;
    }

    float portalJumpMinThresholdDistance = 3f;
    /// <summary>
    /// A carried crate always matches, sending the drone 2.2 above the crate zone point. Otherwise
    /// the first portal, in array order, with any crate within portalJumpMinThresholdDistance (3
    /// units) is chosen.
    /// </summary>
    bool HasCratePortalMatch(out Vector3 destinationCoordinates)
    {
        destinationCoordinates = Vector3.zero;
        if (controlScript.hasCrateAttached)
        {
            destinationCoordinates = crateZoneCoordinates;
            destinationCoordinates.y += 2.2f;
            currentCrateId = -1;
            return true;
        }
        for (int i = 0, l = portalJumps.Length; i < l; i++)
        {            
            Dictionary<int, Rigidbody2D> crates = LevelManagerScript.instance.levelCrates;
            foreach (KeyValuePair<int, Rigidbody2D> crate in crates)
            {
                if (Vector2.Distance(portalJumps[i].position, crate.Value.position) < portalJumpMinThresholdDistance)
                {
                    destinationCoordinates = portalJumps[i].position;
                    return true;
                }
            }
        }        
        return false;
    }

    /// <summary>
    /// Called after a portal move. Stopping the old coroutine and clearing isFollowPathStarted lets
    /// the next SetPath start a fresh FollowPath.
    /// </summary>
    public void JustTeleported()
    {
        StopHoverDrone();
        // The running FollowPath stops; the new path starts its own.
        StopCoroutine(followPathRoutine);
        isFollowPathStarted = false;
        if (controlScript.hasCrateAttached)
        {
            ChooseCrateZoneDestination();
        }else
        {
            Reroute();
        }
        // Cleared after rerouting, so any Reroute inside this call still sees justTeleported set
        // and skips chaining another jump.
        justTeleported = false;
    }
    #endregion

    #region "Getters"
    /// <summary>
    /// Every drone shares the single PolyNav2D.current instance.
    /// </summary>
    public PolyNav2D polyNav
    {
        get
        {
            return PolyNav2D.current;
        }
    }

    public bool hasPath
    {
        get
        {
            return path != null && path.Length > 0;
        }
    }
    #endregion
}

/// <summary>
/// Set by StartHoverDrone, StopHoverDrone and SetPath.
/// </summary>
public enum AI_State
{
    Idle, Hover, FollowPath
}

/// <summary>
/// Tells BorderCollision which side of the drone's avoidance triggers touched something.
/// </summary>
public enum BorderCollision
{
    Top, Bottom, Left, Right
}
