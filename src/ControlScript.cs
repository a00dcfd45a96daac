/*
 * Drives one drone in a 2D physics game. It turns touch and accelerometer input into Rigidbody2D
 * forces, caps speed, and keeps the drone inside the level's clamp zone. For networked duels it
 * sends its pose to the other player and smooths an Opponent drone toward the poses it receives.
 * Collision and trigger handlers apply damage, crate proximity, power-up and battery pickups,
 * which lead into health, explosion, respawn, stun, force-field, rocket and turret logic.
 * ApplyControlForces and UpdateCrateAroundBehaviour write UP_FORCE and SIDE_FORCE, and
 * ManageMovement reads them. FixedUpdate does nothing until areGameRulesApplied is set, which
 * RespawnMe and StartControl do.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One instance runs per drone, and playerType picks the branches. SinglePlayer and Multiplayer
/// read local input, Opponent follows poses from the network, and AI is only clamped in FixedUpdate
/// while aiNav is told about pickups, damage and respawns.
/// </summary>
public class ControlScript : MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by every drone. FixedUpdate and most collision and trigger handlers
	/// return at once while it is true.
	/// </summary>
	public static bool isGamePaused = false;

	public PlayerType playerType;
	public PlayerHUDScript hudScript;

	public bool hasCrateAttached;

	[HideInInspector]
	public byte initialHealth;

	public bool disableAccelerometer;

	public bool isAgainstAI;
	public Text txtName;
	public Text txtDeliveredCrates;
	public Text txtPoints;
	public Transform imgHUDHealth;
	public Transform imgHUDCrates;
	public Transform imgHUDPoints;
	public GameObject powerUpParent;
	public Image healthBarImage;

	/// <summary>
	/// SetDroneProfile overwrites this through UpdateHealth, except for SinglePlayer, where
	/// UpdateHealth returns before storing anything.
	/// </summary>
	public int health = 5;
	public AI_Navigation aiNav;

	public string playerName;

	[HideInInspector]
	public float deadTimeStamp;

	/// <summary>
	/// Despite the upper-case names, only MAX_ANGEL_ROTATION and NORMAL_GRAVITYSCALE stay fixed.
	/// SetDroneProfile rewrites the velocity caps and DOWN_GRAVITYSCALE, ApplyControlForces
	/// rewrites UP_FORCE and SIDE_FORCE, and Start reads MOVE_SENSITIVITY from PlayerPrefs.
	/// </summary>
	private float MAX_ANGEL_ROTATION = 12;
	private float MAX_VELOCITY_Y = 6;
	private float MAX_VELOCITY_X = 7.5f;
	private float UP_FORCE = 4f;
	private float SIDE_FORCE = 3f;
	private float MOVE_SENSITIVITY = 3.3f;
	private float NORMAL_GRAVITYSCALE = 0.2f;
	private float DOWN_GRAVITYSCALE = 0.5f;

	/// <summary>
	/// Only shown by PopulateHUD. Battery pickups add to sessionPoints instead.
	/// </summary>
	private int points;
	public byte deliveredCrates;
	/// <summary>
	/// Grows by 5 per battery. Being a byte, it holds 255 after 51 batteries and wraps to 4 on the
	/// 52nd.
	/// </summary>
	public byte sessionPoints;

	/// <summary>
	/// Two pairs of forces. The normal pair comes from the drone profile, and the around-crate pair
	/// is the normal pair times a per-map factor. ApplyControlForces copies one pair into UP_FORCE
	/// and SIDE_FORCE.
	/// </summary>
	private float upForceNormal = 5f;
	private float upForceAroundCrate = 4f;
	private float sideForceNormal = 6.3f;
	private float sideForceAroundCrate = 3f;

	private float angleRotation;

	/// <summary>
	/// SmoothDamp keeps its running velocity in these fields, so each one must be used by only one
	/// damped value.
	/// </summary>
	private float refSpeedVelocityDamp;
	private float refSpeedRotationDamp;
	/// <summary>
	/// Lowest factor UpdateCrateAroundBehaviour may apply to sideForceAroundCrate. SetDroneProfile
	/// sets it from map_id.
	/// </summary>
	private float minCrateAroundSideForce;
	/// <summary>
	/// ManageMovement applies no side force while the absolute tilt input is at or below this
	/// value.
	/// </summary>
	private float MIN_DELTA_TOLERANCE_X = 0.04f;
	private float dampSmoothTime = 0.35f;

	private bool useHeliClamp = false; // if the clamp for helicopter is set or is default
	/// <summary>
	/// Copied from LevelManagerScript in Start. Only the top edge is clamped on Y, and there is no
	/// lower limit.
	/// </summary>
	private float clampMinX;
    private float clampMaxX;
    private float clampMaxY;

    public RopeScript ropeScript;
	public HookScript hookScript;

	public Rigidbody2D attachedRigidbody;
	
	public AudioSource attachedAudioSource;

	/// <summary>
	/// Throttles hazard damage in OnCollisionStay2D to one hit per 500 ms.
	/// </summary>
	private DateTime lastDamageTime = DateTime.MinValue;

    public GameObject bombPrefab;
    /// <summary>
    /// Explosion object for this drone. It is hidden in Start, moved and shown in Explosion, then
    /// destroyed and made again from bombPrefab on respawn.
    /// </summary>
    public GameObject bomb;

    public Transform droneSpritesParent;
    [HideInInspector]
    public Collider2D[] droneColliders;
    public SpriteRenderer[] droneSprites;
    /// <summary>
    /// Start sets its alpha to 0.2. UpdateCamouflageParticlePosition blends between this color and
    /// opaque white.
    /// </summary>
    Color camouflagedColor = Color.white;
    /// <summary>
    /// Cached on the first SetDroneSpritesColor call. An empty droneSprites array keeps it at 0, so
    /// the length is read again on each call.
    /// </summary>
    private int droneSpritesLength;

    /* DRONE MOVEMENTS */
    [NonSerialized]
    public Animator[] rotorAnimators;
    [NonSerialized]
    public ParticleSystem[] jetParticles;

    public GameObject propellerPrefab;
    public GameObject jetEnginePrefab;
    public GameObject jetEngineCollPrefab;

    /// <summary>
    /// Limits push-backs from another drone's force field to one per 500 ms in OnTriggerStay2D.
    /// </summary>
    private System.DateTime lastForceFieldHitTime = System.DateTime.MinValue;
    private float dampTimeRotation = 0.22f;

    /// <summary>
    /// SmoothDamp velocity for the tilt that ManageMovement applies.
    /// </summary>
    private float dampSpeed;
    private int keyboardDelta_x;
    private bool throttleOn;

    /// <summary>
    /// Last pose sent over the network. FixedUpdate sends only when the position or rotation
    /// differs from these.
    /// </summary>
    private Vector2 lastPosition;
    private float lastRotation;
    /// <summary>
    /// Target pose from UpdatePosition. FixedUpdate eases an Opponent drone toward it over about
    /// 0.05 s.
    /// </summary>
    private Vector2 opponentPosition;
    private float opponentRotation;
    private Vector2 refSpeedOpponentPositon = Vector2.zero;
    private float opponentPositionDampTime = 0.05f;
    private float opponentRotationDampTime = 0.05f;
    private float refSpeedOpponentRotation;

    /// <summary>
    /// Master gate for FixedUpdate control. It is cleared by StopControl, end-of-game and zero
    /// health, and set by StartControl and RespawnMe.
    /// </summary>
    public bool areGameRulesApplied;
    [NonSerialized]
	public float gainedRank;

    public bool isUsingFlyingPoints;

    [HideInInspector]
    public bool isStunned;

	public TextMesh stunnedTextMesh;
	public ParticleSystem stunParticle;
	/// <summary>
	/// Number of UpdateStun calls a stun lasts. The timer counts down from here.
	/// </summary>
	private int stuntTime = 5;
	private int stunnedTimer = 5;

	/// <summary>
	/// Set together with the battery magnet collider in SetBatteryMagnet. While it is set, distant
	/// pickups are pulled in rather than collected.
	/// </summary>
	private bool isUsingMagnet;
    public BoxCollider2D batteryMagnetCollider;

    /// <summary>
    /// Captured in Start from the rigidbody. RespawnMe moves the drone back here.
    /// </summary>
    private Vector2 spawnPosition;

    [HideInInspector]
    public bool isMovingViaPortal;

    /// <summary>
    /// While hovering, FixedUpdate skips accelerometer input and the HoverDrone coroutine applies
    /// throttle instead.
    /// </summary>
    private bool isHovering;
    private float lastHoverHeight;

    /// <summary>
    /// Horizontal crate distance at which the around-crate side force reaches its full value.
    /// </summary>
    private float maxDistanceIsCrateAround_X = 7.2f;
    [HideInInspector]
    public bool hasBoostPowerUp;
    [HideInInspector]
    public bool isCrateAround;
    [NonSerialized]
	public bool isForceFieldActive;

    private Transform lastCrateAround;
    /// <summary>
    /// Either 1 or -1, set by SetControl. At -1 it inverts both tilt and touch throttle.
    /// </summary>
    private int controlMultiplier = 1;

	[NonSerialized]
	public ParticleSystem respawnParticle;
	/// <summary>
	/// Entries are removed after the foreach in UpdateActivePowerUpParticles, because a Dictionary
	/// cannot change while it is being enumerated.
	/// </summary>
	private List<PowerUp> particlesForDeletion = new List<PowerUp>();
	private Dictionary<PowerUp, ParticleSystem> activeParticlePowerUps = new Dictionary<PowerUp, ParticleSystem>();

    private Transform activeForceField;

	public GameObject rocketPrefab;

	private bool isSlowedDown;

	#region GatlingGun

	public GameObject gatlingGunParent;
	/// <summary>
	/// Found by child index in InitTurretGun. The turret rotates, turretImage recoils, and
	/// bulletInitialPosition is where bullets spawn.
	/// </summary>
	private Transform turret;
	private Transform turretImage;
	private Transform bulletInitialPosition;
	private Transform turretTarget;
	private TextMesh turretAmmoText;

	private Vector3 gatlingDiff;
	private float gatlingRotation_z;

	/// <summary>
	/// A shot pushes turretImage down, and UpdateGatlingGunAim damps it back to zero over
	/// recoilDampTime.
	/// </summary>
	private bool isMachineGunInRecoil;
	private float recoilDampTime = 0.3f;
	private Vector2 recoilDampSpeed;

	/// <summary>
	/// Taken lazily from PowerUpsManager.camouflageParticle by StartSelfCamouflageEffect.
	/// </summary>
	private ParticleSystem camouflagePrefabParticle;

	#endregion

	private void Start()
	{
		// The bomb stays hidden until Explosion shows it.
		bomb.SetActive(false);


		// Taken before any movement, so respawns return to the drone's starting place.
		this.spawnPosition = this.attachedRigidbody.position;
		initialHealth = (byte)health;
		Physics2D.GetIgnoreLayerCollision(8, 9);
		// Uses 3 when no sensitivity has been saved.
		this.MOVE_SENSITIVITY = PlayerPrefs.GetFloat("MoveSensitivity", 3);
        // Velocity clamping at the zone borders in ClampDrone applies only when the level has a
        // heli clamp zone.
        this.useHeliClamp = LevelManagerScript.instance.heliClampZone != null;
		camouflagedColor.a = 0.2f;

		clampMinX = LevelManagerScript.instance.clampMinX;
		clampMaxX = LevelManagerScript.instance.clampMaxX;
		clampMaxY = LevelManagerScript.instance.clampMaxY;
		// Starts with the normal force pair, as no crate is near yet.
		ApplyControlForces(false);

		if (this.stunnedTextMesh != null)
		{
			stunnedTextMesh.gameObject.SetActive(false);
		}

		// Sets up the normal hook, turns the battery magnet off, and finds the turret children.
		SetHook(0);
		SetBatteryMagnet(false);
		InitTurretGun();
	}

	/// <summary>
	/// The checks run in order: pause, stun, then per-type control. Stun and pause stop all physics
	/// control for every type.
	/// </summary>
	private void FixedUpdate()
	{
		if (isGamePaused)
			return;

		if (isStunned)
		{
			return;
		}

		if (playerType == PlayerType.SinglePlayer || playerType == PlayerType.Multiplayer)
		{
			if (!areGameRulesApplied)
			{
				return;
			}

			// Runs before input, so ManageMovement uses this step's distance-scaled SIDE_FORCE.
			UpdateCrateAroundBehaviour();

			if (!isHovering)
			{
				UpdateAccelerometerControl();
			}

			// Clamps after input forces, so speeds over the caps from this step are cut back at
			// once.
			ClampDrone();


			if (playerType == PlayerType.Multiplayer && !isAgainstAI && !isMovingViaPortal)
			{
				// Sends only on change, so a resting drone sends no messages. It is skipped while
				// moving through a portal.
				if (this.lastPosition != this.attachedRigidbody.position || this.lastRotation != this.attachedRigidbody.rotation)
				{
					CommunicationScript.instance.SendMessage(NetworkCommand.UpdatePosition, new PositionData()
					{
						position_x = this.attachedRigidbody.position.x,
						position_y = this.attachedRigidbody.position.y,
						rotation = this.attachedRigidbody.rotation
					}, true);
					this.lastPosition = this.attachedRigidbody.position;
					this.lastRotation = this.attachedRigidbody.rotation;
				}
			}
		}

		if (playerType == PlayerType.Opponent)
		{
			if (!areGameRulesApplied || isMovingViaPortal)
			{
				return;
			}

			// MoveRotation and MovePosition ease toward the last received pose rather than jumping
			// to it, which hides gaps between network updates.
			this.attachedRigidbody.MoveRotation(Mathf.SmoothDamp(this.attachedRigidbody.rotation, this.opponentRotation, ref this.refSpeedOpponentRotation, opponentRotationDampTime));
			this.attachedRigidbody.MovePosition(Vector2.SmoothDamp(this.attachedRigidbody.position, this.opponentPosition, ref this.refSpeedOpponentPositon, opponentPositionDampTime));
		}

		if (playerType == PlayerType.AI)
		{
			// An AI drone is only speed- and zone-clamped here. Its steering goes through aiNav.
			ClampDrone();
		}
	}

	/// <summary>
	/// Runs after the physics and Update steps, so the force field, turret aim and effect particles
	/// follow the drone's final position for the frame.
	/// </summary>
	private void LateUpdate()
	{
		UpdateForceField();
		UpdateGatlingGunAim();
		UpdateActivePowerUpParticles();
		UpdateCamouflageParticlePosition();
	}

	/// <summary>
	/// Loads flight values from a profile and derives the around-crate forces from a per-map
	/// factor. For example, map_id 2 with side force 6 gives 6 × 0.62 = 3.72. An unknown map_id
	/// keeps the factor 0.85 and leaves minCrateAroundSideForce unchanged.
	/// </summary>
	public void SetDroneProfile(Drone profile)
	{
		MAX_VELOCITY_X = profile.MaxHorizontalVelocity;
		MAX_VELOCITY_Y = profile.MaxVerticalVelocity;
		upForceNormal = profile.UpForce;
		sideForceNormal = profile.SideForce;
		DOWN_GRAVITYSCALE = profile.GravityScale;

		float factor = 0.85f;
		switch (profile.map_id)
		{
			case 0:
				factor = 0.85f;
				minCrateAroundSideForce = 0.65f;
				break;
			case 1:
				factor = 0.72f;
				minCrateAroundSideForce = 0.55f;
				break;
			case 2:
				factor = 0.62f;
				minCrateAroundSideForce = 0.45f;
				break;
			case 3:
				factor = 0.5f;
				minCrateAroundSideForce = 0.30f;
				break;
		}

		sideForceAroundCrate = sideForceNormal * factor;
		upForceAroundCrate = upForceNormal * factor;

		// UpdateHealth also sets the health bar, and it can explode the drone if the profile's
		// health is 0 or less.
		UpdateHealth(profile.Health);

		// In early tutorial stages an AI drone is slowed to 65 %. The around-crate pair, already
		// derived from the unscaled values, is cut to 75 %.
		if (playerType == PlayerType.AI &&
			PlayerData.TutorialState < 4)
		{
			MAX_VELOCITY_X = MAX_VELOCITY_X * 0.65f;
			MAX_VELOCITY_Y = MAX_VELOCITY_Y * 0.65f;
			upForceNormal = upForceNormal * 0.65f;
			sideForceNormal = sideForceNormal * 0.65f;
			DOWN_GRAVITYSCALE = DOWN_GRAVITYSCALE * 0.65f;
			sideForceAroundCrate = sideForceAroundCrate * 0.75f;
			upForceAroundCrate = upForceAroundCrate * 0.75f;
		}

		// Pushes the new values into UP_FORCE and SIDE_FORCE for the current crate state.
		ApplyControlForces(this.isCrateAround);
	}

	/// <summary>
	/// Clamps a caller's point in place to the same borders ClampDrone uses. X is clamped at both
	/// ends and Y only at the top.
	/// </summary>
	public void ClampPoint(ref Vector2 point)
	{
		if (point.x >= clampMaxX)
		{
			point.x = clampMaxX;
		}
		else if (point.x <= clampMinX)
		{
			point.x = clampMinX;
		}

		if (point.y >= clampMaxY)
		{
			point.y = clampMaxY;
		}
	}


	/// <summary>
	/// Caps each velocity axis on its own at its maximum. In a heli clamp zone it also zeroes only
	/// the outward component at a border. At x ≥ clampMaxX, a velocity x of 2 becomes 0 while -2 is
	/// kept, so the drone can still fly back.
	/// </summary>
	private void ClampDrone()
	{
		Vector2 velocity = new Vector2(Mathf.Clamp(this.attachedRigidbody.velocity.x, -MAX_VELOCITY_X, MAX_VELOCITY_X), Mathf.Clamp(this.attachedRigidbody.velocity.y, -MAX_VELOCITY_Y, MAX_VELOCITY_Y));

		if (this.useHeliClamp)
		{
			if (this.transform.position.x >= clampMaxX)
			{
				if (velocity.x > 0)
				{
					velocity.x = 0;
				}
			}
			else if (this.transform.position.x <= clampMinX)
			{
				if (velocity.x < 0)
				{
					velocity.x = 0;
				}
			}

			if (this.transform.position.y >= clampMaxY)
			{
				if (velocity.y > 0)
				{
					velocity.y = 0;
				}
			}
		}

		this.attachedRigidbody.velocity = velocity; 
	}

	/// <summary>
	/// Stores the name and fills the HUD texts. UpdateHealth here also refreshes the bar, and it
	/// explodes the drone if health is already 0.
	/// </summary>
	public void PopulateHUD(string name)
	{
		this.playerName = name;
		if (this.txtName != null)
		{
			this.txtName.text = playerName;
		}
		UpdateHealth(health);
		this.txtDeliveredCrates.text = deliveredCrates.ToString();
		this.txtPoints.text = points.ToString();

		if (playerType == PlayerType.Multiplayer && this.txtName != null)
		{
			this.txtName.color = Color.green;
		}
	}

	/// <summary>
	/// Sets MenuSceneScript.newBattery to whether any battery was picked up this session, freezes
	/// the drone and silences it. The HUD coroutine runs on LevelManagerScript, so it does not
	/// depend on this drone staying active.
	/// </summary>
	public void PopulateEndGameHUD(byte cratesDelivered, byte playerHealth, bool isMltiplayer = true)
	{
		if (sessionPoints > 0)
		{
			MenuSceneScript.newBattery = true;
		}
		else
		{
			MenuSceneScript.newBattery = false;
		}

		this.areGameRulesApplied = false;
		this.attachedRigidbody.isKinematic = true;
		SetAudio(false);

		if (isMltiplayer)
		{
			LevelManagerScript.instance.StartCoroutine(this.hudScript.PopulateEndGameHUDMultiplayer(cratesDelivered, playerHealth, sessionPoints));
		}
		else
		{
			LevelManagerScript.instance.StartCoroutine(this.hudScript.PopulateEndGameHUDSinglePlayer(cratesDelivered, playerHealth, sessionPoints));
		}
	}

	/// <summary>
	/// Applies one step of flight control. Throttle adds an upward force while below the vertical
	/// cap and lowers gravity to NORMAL_GRAVITYSCALE. Without throttle, gravity rises to
	/// DOWN_GRAVITYSCALE. Tilt input outside the dead zone adds a side force of SIDE_FORCE × mass ×
	/// delta_x × MOVE_SENSITIVITY. For example 6.3 × 0.1 × 3 gives 1.89 × mass.
	/// </summary>
	public void ManageMovement(bool throttle, float delta_x)
	{

		if (throttle)
		{
			if (this.attachedRigidbody.velocity.y < MAX_VELOCITY_Y)
			{
				this.attachedRigidbody.AddForce(new Vector2(0, UP_FORCE * this.attachedRigidbody.mass));
				angleRotation = Mathf.Clamp(this.attachedRigidbody.rotation, -MAX_ANGEL_ROTATION, MAX_ANGEL_ROTATION);

			}

			if (this.attachedRigidbody.gravityScale != NORMAL_GRAVITYSCALE)
			{
				this.attachedRigidbody.gravityScale = NORMAL_GRAVITYSCALE;
			}
		}
		else
		{
			if (this.attachedRigidbody.gravityScale != DOWN_GRAVITYSCALE)
			{
				this.attachedRigidbody.gravityScale = DOWN_GRAVITYSCALE;
			}
		}
		// Propellers and engine sound ease toward idle when there is no throttle.
		SetPropellerSpeed(!throttle);
		if (!this.disableAccelerometer)
		{
			if (delta_x > MIN_DELTA_TOLERANCE_X)
			{
				if (this.attachedRigidbody.velocity.x < MAX_VELOCITY_X)
				{
					this.attachedRigidbody.AddForce(new Vector2(SIDE_FORCE * this.attachedRigidbody.mass * delta_x * MOVE_SENSITIVITY, 0f));

				}

				angleRotation = Mathf.Clamp(angleRotation, -MAX_ANGEL_ROTATION, MAX_ANGEL_ROTATION);
			}
			else if (delta_x < -MIN_DELTA_TOLERANCE_X)
			{
				if (this.attachedRigidbody.velocity.x > -MAX_VELOCITY_X)
				{
					this.attachedRigidbody.AddForce(new Vector2(SIDE_FORCE * this.attachedRigidbody.mass * delta_x * MOVE_SENSITIVITY, 0f));

				}

				angleRotation = Mathf.Clamp(angleRotation, -MAX_ANGEL_ROTATION, MAX_ANGEL_ROTATION);
			}
		}

		// The target tilt is proportional to the input and opposite in sign. delta_x 0.1 gives
		// -6°, and 0.3 would give -18° but is clamped to -12°. SmoothDamp then eases the body
		// toward it over 0.22 s.
		angleRotation = -delta_x * MAX_ANGEL_ROTATION / 0.2f;
		angleRotation = Mathf.Clamp(angleRotation, -MAX_ANGEL_ROTATION, MAX_ANGEL_ROTATION);
		this.attachedRigidbody.MoveRotation(Mathf.SmoothDamp(this.attachedRigidbody.rotation, angleRotation, ref this.dampSpeed, this.dampTimeRotation));

		
	}



	/// <summary>
	/// Step-based variant of ManageMovement for a discrete side direction. Only values beyond ±1
	/// push. Each push step tilts by 0.24° (12 × 0.02). With no push, the tilt and the horizontal
	/// velocity both damp to 0 over 0.35 s.
	/// </summary>
	private void UpdateEditorControl(bool throttle, int sideDirection)
	{
		if (throttle)
		{
			if (this.attachedRigidbody.velocity.y < MAX_VELOCITY_Y)
			{
				this.attachedRigidbody.AddForce(new Vector2(0, UP_FORCE * this.attachedRigidbody.mass));
				angleRotation = Mathf.Clamp(this.attachedRigidbody.rotation, -MAX_ANGEL_ROTATION, MAX_ANGEL_ROTATION);
				this.attachedRigidbody.MoveRotation(angleRotation);
			}

			if (this.attachedRigidbody.gravityScale != NORMAL_GRAVITYSCALE)
			{
				this.attachedRigidbody.gravityScale = NORMAL_GRAVITYSCALE;
			}
		}
		else
		{
			if (this.attachedRigidbody.gravityScale != DOWN_GRAVITYSCALE)
			{
				this.attachedRigidbody.gravityScale = DOWN_GRAVITYSCALE;
			}
		}

		SetPropellerSpeed(!throttle);

		if (!this.disableAccelerometer && sideDirection > 1)
		{
			if (this.attachedRigidbody.velocity.x < MAX_VELOCITY_X)
			{
				this.attachedRigidbody.AddForce(new Vector2(SIDE_FORCE * this.attachedRigidbody.mass, 0));
			}

			angleRotation -= MAX_ANGEL_ROTATION * 0.02f;
			angleRotation = Mathf.Clamp(angleRotation, -MAX_ANGEL_ROTATION, MAX_ANGEL_ROTATION);
			this.attachedRigidbody.MoveRotation(angleRotation);
		}
		else if (!this.disableAccelerometer && sideDirection < -1)
		{
			if (this.attachedRigidbody.velocity.x > -MAX_VELOCITY_X)
			{
				this.attachedRigidbody.AddForce(new Vector2(-SIDE_FORCE * this.attachedRigidbody.mass, 0));
			}

			angleRotation += MAX_ANGEL_ROTATION * 0.02f;
			angleRotation = Mathf.Clamp(angleRotation, -MAX_ANGEL_ROTATION, MAX_ANGEL_ROTATION);
			this.attachedRigidbody.MoveRotation(angleRotation);
		}
		else
		{
			this.angleRotation = Mathf.SmoothDamp(angleRotation, 0f, ref refSpeedRotationDamp, dampSmoothTime);
			this.attachedRigidbody.MoveRotation(angleRotation);

			this.attachedRigidbody.velocity = new Vector2(Mathf.SmoothDamp(this.attachedRigidbody.velocity.x, 0f, ref refSpeedVelocityDamp, dampSmoothTime), Mathf.Clamp(this.attachedRigidbody.velocity.y, -MAX_VELOCITY_Y, MAX_VELOCITY_Y));
		}
	}

	/// <summary>
	/// Each contact is checked against the drone's own and the other body's propeller names, and
	/// against Liquid colliders. A hit is applied at most once per 500 ms. The return for Opponent
	/// leaves the whole method, not just the loop.
	/// </summary>
	private void OnCollisionStay2D(Collision2D coll)
	{
		if (isGamePaused ||
			!areGameRulesApplied)
		{
			return;
		}

		// A bullet resting on the drone is hidden here. Damage from bullets comes from
		// OnCollisionEnter2D.
		if (coll.collider.CompareTag("Bullet"))
		{
			coll.gameObject.SetActive(false);
		}

		for (int contactCount = 0; contactCount < coll.contacts.Length; contactCount++)
		{

			ContactPoint2D contactPoint = coll.contacts[contactCount];
			if (contactPoint.otherCollider.name == "propeller" || contactPoint.otherCollider.name == "propeller_1" || coll.collider.CompareTag("Liquid") || coll.collider.name == "propeller" || coll.collider.name == "propeller_1")
			{
				if (playerType == PlayerType.Opponent)
				{
					return;
				}

				if (lastDamageTime < System.DateTime.Now.AddMilliseconds(-500))
				{
					lastDamageTime = System.DateTime.Now;
					HandleDroneHit(contactPoint);
				}
			}

		}

	}


	/// <summary>
	/// Leaving contact with a footboard makes the camera zoom back out.
	/// </summary>
	private void OnCollisionExit2D(Collision2D coll)
	{
		if (isGamePaused)
			return;
		for (int contactCount = 0; contactCount < coll.contacts.Length; contactCount++)
		{

			ContactPoint2D contactPoint = coll.contacts[contactCount];
			if (contactPoint.otherCollider.name == "footboard")
			{

				CameraScript.camInstance.isZoomingOut = true;
				CameraScript.camInstance.isZoomingIn = false;
			}

		}


	}
	/// <summary>
	/// Runs once per contact point. A bullet damages a non-Opponent drone and is hidden, and
	/// landing a footboard makes the camera zoom in.
	/// </summary>
	private void OnCollisionEnter2D(Collision2D coll)
	{
		if (isGamePaused)
			return;
		for (int contactCount = 0; contactCount < coll.contacts.Length; contactCount++)
		{

			ContactPoint2D contactPoint = coll.contacts[contactCount];

			if (contactPoint.collider.CompareTag("Bullet") && playerType != PlayerType.Opponent)
			{
				HandleDroneHit(contactPoint);
				coll.gameObject.SetActive(false);
			}

			else if (contactPoint.otherCollider.name == "footboard")
			{

				CameraScript.camInstance.isZoomingOut = false;
				CameraScript.camInstance.isZoomingIn = true;
			}
		}
	}
	/// <summary>
	/// Handles three kinds of trigger in order: crate proximity, random power-ups and batteries.
	/// The Opponent drone only reacts to crates.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D coll)
	{
		if (isGamePaused)
			return;

		if (coll.CompareTag("Collectable"))
		{
			if (this.ropeScript != null)
			{
				ropeScript.StartHook();
			}

			// Remembered for UpdateCrateAroundBehaviour, which scales side force by the distance
			// to this crate.
			lastCrateAround = coll.transform;
			ApplyControlForces(true);


		}
		else if (playerType != PlayerType.Opponent &&
				 coll.CompareTag("RandomPowerUP"))
		{
			PowerUpScript powerUpScript = coll.GetComponent<PowerUpScript>();
			// With the magnet on, a power-up further than 1.9 horizontally or 0.8 vertically is
			// pulled toward the drone instead of collected. A duel peer is told it is reserved,
			// and a later, closer trigger collects it.
			if (this.isUsingMagnet &&
				IsAwayEnough(coll.transform, 1.9f, 0.8f))
			{
				if (!powerUpScript.isMoving)
				{
					powerUpScript.MoveTo(this.transform, this);

					if (playerType == PlayerType.Multiplayer && !isAgainstAI)
					{
						byte reservedPowerUpId = (byte)LevelManagerScript.GetItemNameId(coll.name);
						CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate
						{
							context = DuelUpdateContext.ReservePowerUp,
							powerUpId = reservedPowerUpId
						}, false);
					}
				}
				return;
			}

			if (playerType == PlayerType.Multiplayer)
			{
				AudioManager.PlaySound(Sounds.CollectPowerUp);
			}

			// Untagging stops a second trigger from collecting the same power-up.
			coll.tag = "Untagged";
			byte powerUpId = (byte)LevelManagerScript.GetItemNameId(coll.name);

			// An AI drone in the first tutorial stage destroys the level power-up directly. Every
			// other case goes through RemovePowerUp.
			if (PlayerData.TutorialState == 1 &&
				this.playerType == PlayerType.AI)
			{
				Destroy(LevelManagerScript.instance.levelPowerUps[powerUpId].gameObject);
				LevelManagerScript.instance.levelPowerUps.Remove(powerUpId);

			}
			else
			{
				LevelManagerScript.instance.RemovePowerUp(LevelManagerScript.GetItemNameId(coll.name));
			}

			if (playerType == PlayerType.Multiplayer && !isAgainstAI)
			{
				CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate
				{
					context = DuelUpdateContext.PowerUpCollected,
					powerUpId = powerUpId
				}, false);
			}

			// In the first tutorial stage, the AI gets nothing and the player gets a scripted Stun
			// or Rocket picked by tutorialSubStage. Sub-stage 2 also moves on to 3.
			if (PlayerData.TutorialState == 1)
			{
				if (playerType == PlayerType.AI)
				{
					return;
				}
				else if (playerType == PlayerType.Multiplayer)
				{
					if (TutorialScript.instance.tutorialSubStage == 0)
					{
						PowerUpsManager.instance.ActivateTutorialPowerUp(PlayerType.Multiplayer, PowerUpType.Stun, 0);
						TutorialScript.instance.bubble_0.SetActive(false);
					}
					else if (TutorialScript.instance.tutorialSubStage == 1)
					{
						PowerUpsManager.instance.ActivateTutorialPowerUp(PlayerType.Multiplayer, PowerUpType.Rocket, 0);
					}
					else if (TutorialScript.instance.tutorialSubStage == 2)
					{
						PowerUpsManager.instance.ActivateTutorialPowerUp(PlayerType.Multiplayer, PowerUpType.Stun, 0);
						TutorialScript.instance.tutorialSubStage = 3;
					}
					else if (TutorialScript.instance.tutorialSubStage > 2)
					{
						PowerUpsManager.instance.ActivateTutorialPowerUp(PlayerType.Multiplayer, PowerUpType.Rocket, 0);

					}

					return;

				}


			}
			else if (playerType == PlayerType.AI &&
					PlayerData.TutorialState == 3)
			{
				// Range(0, 100) returns 0 to 99, so an AI drone in tutorial stage 3 keeps the
				// power-up only for 0 to 20, about 21 % of pickups.
				if (UnityEngine.Random.Range(0, 100) > 20)
				{
					return;
				}
			}

			if (playerType == PlayerType.AI && aiNav != null)
            {
                aiNav.CheckCollectedPowerUp(powerUpId);
            }

            PowerUpsManager.instance.ActivateRandomPowerUp(playerType);

		}
		else if (playerType != PlayerType.Opponent && coll.CompareTag("CollectablePoint"))
		{
			PointScript pointScript = coll.GetComponent<PointScript>();
            // Same magnet rule as power-ups, using the same 1.9 and 0.8 distances.
            if (this.isUsingMagnet &&
                IsAwayEnough(coll.transform, 1.9f, 0.8f))
            {
                if (!pointScript.isMoving)
                {
                    pointScript.MoveTo(this.transform, this);

					if (playerType == PlayerType.Multiplayer && !isAgainstAI)
					{
						byte goodId = (byte)LevelManagerScript.GetItemNameId(coll.name);
						CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate
						{
							context = DuelUpdateContext.ReserveGood,
							goodId = goodId
						}, false);
					}
                }
                return;
            }

			// Stops the shake and untags the battery before scoring, so it is counted once.
			pointScript.isShaking = false;
			coll.tag = "Untagged";
			if (playerType == PlayerType.Multiplayer ||
				playerType == PlayerType.SinglePlayer)
			{
				// Only human players add to the stored PlayerData points. Every drone adds to its
				// own sessionPoints.
				PlayerData.IncrementPoints(5);
			}

			this.sessionPoints += 5;

			byte pointId = (byte)LevelManagerScript.GetItemNameId(coll.name);
			LevelManagerScript.instance.UpdateCollectedBatteries(pointId);

			if (playerType == PlayerType.Multiplayer)
			{
				if (!isAgainstAI)
				{
					CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate
					{
						context = DuelUpdateContext.GoodCollected,
						goodId = pointId,
						sessionPoints = sessionPoints
					}, false);
				}
			}
			else if (playerType == PlayerType.AI && aiNav != null)
			{
				aiNav.CheckCollectedBattery(pointId);
			}

            // With flying points the HUD text updates only when the animated battery reaches it.
            // Otherwise it updates at once.
            if (this.isUsingFlyingPoints)
            {
                TutorialCollectables.instance.MoveCollectableBattery(coll.transform.position, this.txtPoints.GetComponent<RectTransform>(), () => this.UpdateSessionPointsText());
            }
            else
            {
                this.UpdateSessionPointsText();
            }

            // Runs on this drone, so the fade stops if the drone is deactivated before it
            // finishes.
            StartCoroutine(FadeCollectable(coll.transform));

        }
	}
	

	private void OnTriggerStay2D(Collider2D coll)
	{
		// ActivateForceField gives a field the name ForceField_ followed by the owner's
		// playerType, so a drone is never pushed by its own field.
		if (coll.CompareTag("ForceField") &&
			coll.name != string.Format("ForceField_{0}", playerType.ToString()))
		{
			// Impulses are limited to one per 500 ms while inside another drone's field; the push
			// points away from the field's center.
			if (lastForceFieldHitTime < DateTime.Now.AddMilliseconds(-500))
			{
				lastForceFieldHitTime = DateTime.Now;
				attachedRigidbody.AddForce((this.transform.position - coll.transform.position).normalized * this.SIDE_FORCE, ForceMode2D.Impulse);
			}
		}
	}

	/// <summary>
	/// Leaving a crate's trigger drops the hook and the crate forces, unless another collider of
	/// the drone still touches that crate.
	/// </summary>
	private void OnTriggerExit2D(Collider2D coll)
	{
		if (isGamePaused)
			return;

		if (coll.tag == "Collectable")
		{

			if (AreDroneCollidersTouchingCrateCollider(coll))
			{
				return;
			}


			if (this.ropeScript != null)
			{
				ropeScript.HideHook();
			}

			// With a crate hanging from the hook, the slower around-crate forces stay in place.
			if (!hasCrateAttached)
			{
				ApplyControlForces(false);
			}

			lastCrateAround = null;
		}
	}

	/// <summary>
	/// True when either axis is beyond its limit. A difference of (1.0, 1.0) with limits 1.9 and
	/// 0.8 is away, because 1.0 &gt; 0.8.
	/// </summary>
	private bool IsAwayEnough(Transform target, float xDistance, float yDistance)
	{
		Vector2 diffPos = this.transform.position - target.position;
		return Mathf.Abs(diffPos.x) > xDistance ||
				Mathf.Abs(diffPos.y) > yDistance;
	}

	private bool AreDroneCollidersTouchingCrateCollider(Collider2D crateCollider)
	{
		int length = droneColliders.Length;
		for (int i = 0; i < length; i++)
		{
			if (crateCollider.IsTouching(droneColliders[i]))
			{
				return true;
			}
		}



		return false;
	}

	/// <summary>
	/// Spawns the hit effect and takes one health when above zero. In a drone-to-drone crash only
	/// the leader resolves it, and it damages both drones.
	/// </summary>
	private void HandleDroneHit(ContactPoint2D point)
	{

		bool isMirrorHit = false;
		if (point.collider.CompareTag("Player"))
		{
			// Non-leaders return, so a crash is applied once and then sent to the peer.
			if (!CommunicationScript.instance.isLeader)
			{
				return;
			}

			if (this.playerType == PlayerType.AI)
			{
				return;
			}
			isMirrorHit = true;
		}

		SpawnDamage(point.point);

		if (health > 0)
		{
			DealOneDamage();
			Vibrate();

		}

		if (isMirrorHit)
		{

			ControlScript opponent = LevelManagerScript.instance.opponentDrone;
			opponent.DealOneDamage();
			if (opponent.playerType != PlayerType.AI)
			{
				// healthOpponent carries this drone's health and healthMe the opponent's, both
				// taken after the damage was dealt.
				CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate()
				{
					context = DuelUpdateContext.HitEachOther,
					damageCoordinate_x = point.point.x,
					damageCoordinate_y = point.point.y,
					healthOpponent = (byte)health,
					healthMe = (byte)opponent.health
				}, false);

			}

			PowerUpsManager.instance.FlashOpponentCamouflageIfActive();
		}
		else
		{
			// A one-sided hit is reported only in a networked duel.
			if (this.playerType == PlayerType.Multiplayer && !isAgainstAI)
			{
				CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate()
				{
					context = DuelUpdateContext.Hit,
					damageCoordinate_x = point.point.x,
					damageCoordinate_y = point.point.y,
					healthOpponent = (byte)health
				}, false);
			}
		}

		if (this.playerType == PlayerType.AI)
		{
			aiNav.ManageAIDamage();
			PowerUpsManager.instance.FlashOpponentCamouflageIfActive();
		}
	}



	/// <summary>
	/// Any touch counts as throttle. With reversed controls the touch state and the tilt axis are
	/// both inverted.
	/// </summary>
	private void UpdateAccelerometerControl()
	{
		throttleOn = Input.touchCount > 0;
		throttleOn = controlMultiplier == 1 ? throttleOn : !throttleOn;
        ManageMovement(throttleOn, Input.acceleration.x * controlMultiplier);
    }

	/// <summary>
	/// Only stores the target pose. FixedUpdate eases toward it.
	/// </summary>
	public void UpdatePosition(Vector2 position, float rotation)
	{
		if (this.playerType == PlayerType.Opponent)
		{
			this.opponentPosition = position;
			this.opponentRotation = rotation;
		}
	}

	/// <summary>
	/// Seeds the target with the current pose, so the first smoothing steps do not pull the drone
	/// toward the default zero position.
	/// </summary>
	public void InitOpponentPosition()
	{
		this.opponentPosition = this.attachedRigidbody.position;
		this.opponentRotation = this.attachedRigidbody.rotation;
	}

	/// <summary>
	/// When the camera is zoomed out past size 6, it first hands over to the matching map-view
	/// portal handler. Then it starts the explosion, clears power-ups for the local or AI drone,
	/// ends any stun, and undoes a local slowdown.
	/// </summary>
	public void Explode()
	{
		if (this.playerType == PlayerType.Multiplayer)
		{
			if(CameraScript.camInstance.cam.orthographicSize > 6)
			{
				if (PlayerData.PortalJumpPowerUp.isActive)
				{
					PowerUpsManager.instance.OnPortalJumpMapView();
				}
				else
				{
					PowerUpsManager.instance.OnPortalEnemyJumpMapView();
				}
			}
		}

		// Started on LevelManagerScript, because Explosion deactivates this drone's GameObject and
		// would otherwise stop its own coroutine.
		LevelManagerScript.instance.StartCoroutine(Explosion());
		if (this.playerType == PlayerType.Multiplayer)
		{
			PowerUpsManager.instance.DeactivateAllMyPowerUps(forced: false);
		}
		else if (this.playerType == PlayerType.AI)
		{
			PowerUpsManager.instance.DeactivateOpponentCamouflage();
			PowerUpsManager.instance.DeactivateAllOpponentPowerUps();
		}

		if (isStunned)
		{
			// UpdateStun will reach zero and unstun on its next call.
			stunnedTimer = 0;
		}

		if (this.isSlowedDown &&
			this.playerType == PlayerType.Multiplayer)
		{
			this.isSlowedDown = false;
			ApplyControlForces(this.isCrateAround);
		}
	}

	/// <summary>
	/// Clears motion before and after the end of the frame, so no leftover velocity carries over.
	/// It then shows the bomb at the drone with a random spin, hides the drone, stops control and
	/// schedules Respawn about 2 s later.
	/// </summary>
	IEnumerator Explosion()
	{
		this.ropeScript.HideHookImmediate();
		ApplyControlForces(false);

		ClearRigidbodyForces();
		yield return new WaitForEndOfFrame();
		ClearRigidbodyForces();


		bomb.transform.position = this.transform.position;
		bomb.transform.rotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360f));
		bomb.SetActive(true);

		CameraScript.Shake(0.4f, 0.1f);

		if (playerType != PlayerType.Opponent && 
			playerType != PlayerType.AI)
		{
			Vibrate();
		}

		this.gameObject.SetActive(false); // disable the drone  who is attach so is Inactive
		StopControl();


		if (playerType == PlayerType.SinglePlayer)
		{
			deadTimeStamp = Time.timeSinceLevelLoad;
		}
		else if (this.playerType != PlayerType.Opponent &&
				 this.playerType == PlayerType.AI)
		{
			this.aiNav.StartHoverDrone();
		}
		LevelManagerScript.instance.StartCoroutine(Respawn());
	}

	/// <summary>
	/// Plays a pooled hit animation at the given point. It does nothing when GetFreeDamage returns
	/// no free animator.
	/// </summary>
	public void SpawnDamage(Vector2 coordinates)
	{
		Animator animator = LevelManagerScript.instance.GetFreeDamage();
		if (animator == null)
		{
			return;
		}

		animator.transform.position = coordinates;
		animator.gameObject.SetActive(true);
		animator.Play("HitAnimation");
		animator.GetComponent<AudioSource>().volume = PlayerData.SoundsVolume;
	}

	/// <summary>
	/// Sets the health bar as a fraction of the selected drone's health, doubled while the health
	/// power-up is active. Health 3 of 5 fills 0.6, or 0.3 with the power-up. At zero or below,
	/// health is pinned to 0 and the drone explodes. A SinglePlayer drone returns first, so it
	/// never explodes through this path.
	/// </summary>
	public void UpdateHealth(int newHealth)
	{
		if (this.playerType == PlayerType.SinglePlayer)
		{
			return;
		}

		float maxHealth = PlayerData.HealthPowerUp.isActive ? PlayerData.SelectedDrone.Health * 2 : PlayerData.SelectedDrone.Health;
		this.healthBarImage.fillAmount = newHealth / maxHealth;
		if (health != newHealth)
		{
			health = newHealth;
		}
		// The HUD pulse runs only for local drones while active. It is started on
		// LevelManagerScript so it survives this drone being disabled.
		if (this.playerType != PlayerType.Opponent && 
			this.playerType != PlayerType.AI && 
			gameObject.activeSelf)
		{
			LevelManagerScript.instance.StartCoroutine(this.StartSinglePulse(this.imgHUDHealth));
		}

		if (health <= 0)
		{
			health = 0;
			this.areGameRulesApplied = false;
			this.Explode();
		}
	}

	/// <summary>
	/// Writes the text first, pulses the local HUD, and then stores the value.
	/// </summary>
	public void UpdateDeliveredCrates(byte newValue)
	{
		this.txtDeliveredCrates.text = newValue.ToString();
		if (this.playerType != PlayerType.Opponent &&	
			this.playerType != PlayerType.AI && 
			gameObject.activeSelf)
		{
			LevelManagerScript.instance.StartCoroutine(this.StartSinglePulse(this.imgHUDCrates));

			if (TutorialCollectables.instance != null)
			{
				LevelManagerScript.instance.StartCoroutine(this.StartSinglePulse(this.txtDeliveredCrates.transform));
			}
		}

		if (this.deliveredCrates != newValue)
		{
			this.deliveredCrates = newValue;
		}
	}

	public void RefreshDeliveredCrates()
	{
		UpdateDeliveredCrates(this.deliveredCrates);
	}

	public void UpdateSessionPointsText()
	{
		this.txtPoints.text = this.sessionPoints.ToString();
		if (playerType != PlayerType.Opponent &&
			playerType != PlayerType.AI && 
			gameObject.activeSelf)
		{
			LevelManagerScript.instance.StartCoroutine(this.StartSinglePulse(this.imgHUDPoints));

			if (TutorialCollectables.instance != null)
			{
				LevelManagerScript.instance.StartCoroutine(this.StartSinglePulse(this.txtPoints.transform));
			}
		}
	}

	/// <summary>
	/// Has no effect while the force field is up. Health is kept at 0 or above before UpdateHealth.
	/// </summary>
	public void DealOneDamage()
	{
		if (isForceFieldActive)
			return;

		health--;
		if (health < 0)
		{
			health = 0;
		}
		UpdateHealth(health);
	}

	/// <summary>
	/// Also blocked by the force field. Unlike DealOneDamage it does not clamp, and it relies on
	/// UpdateHealth to pin negatives to 0.
	/// </summary>
	public void TakeDamage(int damage)
	{
		if (isForceFieldActive)
			return;

		Vibrate();
		health -= damage;
		UpdateHealth(health);
	}


	/// <summary>
	/// Scales a HUD element up to scaleFactor and back, one physics step at a time. MoveTowards
	/// moves the whole scale vector by speed, about 0.058 per axis at 0.1, so 1 to 2 takes about 18
	/// steps. The element must start at scale one unless skipCheck is set, which keeps pulses from
	/// stacking.
	/// </summary>
	public IEnumerator StartSinglePulse(Transform target, float speed = 0.1f, float scaleFactor = 2f, bool skipCheck = false)
	{

		if (target.localScale == Vector3.one || skipCheck)
		{
			while (target.localScale.x < scaleFactor)
			{
				target.localScale = Vector3.MoveTowards(target.localScale, Vector3.one * scaleFactor, speed);
				yield return new WaitForFixedUpdate();
			}

			while (target.localScale.x > 1.05f)
			{
				target.localScale = Vector3.MoveTowards(target.localScale, Vector3.one, speed);
				yield return new WaitForFixedUpdate();
			}
			target.localScale = Vector3.one;
		}


	}
	/// <summary>
	/// Grows the collected item and lowers its alpha, both at 1.8 per second of physics time, until
	/// the scale reaches 1.8. It then destroys it.
	/// </summary>
	private IEnumerator FadeCollectable(Transform target)
	{
		SpriteRenderer sprRenderer = target.GetComponent<SpriteRenderer>();
		Color col = sprRenderer.color;
		while (target != null &&
				target.localScale.x < 1.8f)
		{
			target.localScale += Vector3.one * (1.8f * Time.fixedDeltaTime);
			if (col.a > 0)
			{
				col.a -= 1.8f * Time.fixedDeltaTime;

				sprRenderer.color = col;
			}
			yield return new WaitForFixedUpdate();
		}

		Destroy(target.gameObject);


	}



	/// <summary>
	/// AI drones and players with vibrations turned off get no vibration.
	/// </summary>
	public void Vibrate()
	{
		if (playerType == PlayerType.AI)
		{
			return;
		}

        if (!PlayerData.AreVibrationsOn)
        {
            return;
        }

        Handheld.Vibrate();
    }

	public void GetCrate(Rigidbody2D crate)
	{
		hookScript.AttachCrate(crate);
	}

	/// <summary>
	/// Chooses the force pair for UP_FORCE and SIDE_FORCE. While slowed down it uses the weaker
	/// crate pair, or the normal pair with a boost, and leaves isCrateAround unchanged. Otherwise a
	/// boost with a crate attached raises up force by 1.5 and Multiplayer side force by 1.5. With
	/// no crate nearby, a boost doubles up force, from 5 to 10 for example, and Multiplayer side
	/// force rises by 2.2.
	/// </summary>
	public void ApplyControlForces(bool isAroundCrate)
	{
		if (playerType == PlayerType.Opponent)
		{
			return;
		}

		if (this.isSlowedDown)
		{
			if (this.hasBoostPowerUp)
			{

				UP_FORCE = this.upForceNormal;
				SIDE_FORCE = this.sideForceNormal;
			}
			else
			{
				UP_FORCE = this.upForceAroundCrate;
				SIDE_FORCE = this.sideForceAroundCrate;
			}
			return;
		}

		this.isCrateAround = isAroundCrate;
		if (isAroundCrate)
		{
			UP_FORCE = this.upForceAroundCrate;
			SIDE_FORCE = this.sideForceAroundCrate;

			if (hasBoostPowerUp &&
				this.hasCrateAttached)
			{
				float sideForceFactor = playerType == PlayerType.Multiplayer ? 1.5f : 1f;
				UP_FORCE = UP_FORCE * 1.5f;
				SIDE_FORCE = SIDE_FORCE * sideForceFactor;
			}
		}
		else
		{
			UP_FORCE = this.upForceNormal;
			SIDE_FORCE = this.sideForceNormal;

			if (hasBoostPowerUp)
			{
				float sideForceFactor = playerType == PlayerType.Multiplayer ? 2.2f : 1f;
				UP_FORCE = UP_FORCE * 2;
				SIDE_FORCE = SIDE_FORCE * sideForceFactor;
			}
		}
	}

    /// <summary>
    /// For local drones near a free crate, scales the around-crate side force by the horizontal
    /// distance to it. For example 3.6 / 7.2 = 0.5, raised to map 0's minimum of 0.65, gives 6.3 ×
    /// 0.85 × 0.65 ≈ 3.48. In every other case it reapplies the force pair on every 20th frame.
    /// </summary>
    private void UpdateCrateAroundBehaviour()
    {
        if (this.playerType == PlayerType.Opponent || this.playerType == PlayerType.AI)
        {
            return;
        }

        if (this.hasCrateAttached ||
            !this.isCrateAround ||
            this.lastCrateAround == null)
        {
            if (Time.frameCount % 20 == 0)
            {
                ApplyControlForces(this.isCrateAround);
            }
            return;
        }

        Vector2 diffPos = this.transform.position - lastCrateAround.position;
        float sideForceFactor = Mathf.Clamp(Mathf.Abs(diffPos.x) / maxDistanceIsCrateAround_X, minCrateAroundSideForce, 1);
        SIDE_FORCE = sideForceAroundCrate * sideForceFactor;
    }

    /// <summary>
    /// Engine volume is always half the sound setting.
    /// </summary>
    public void SetAudio(bool enableAudio)
	{
		if (enableAudio)
		{
			this.attachedAudioSource.Play();
		}
		else
		{
			this.attachedAudioSource.Stop();
		}
		this.attachedAudioSource.volume = PlayerData.SoundsVolume*0.5f;
	}

	/// <summary>
	/// Each call moves the pitch and rotor speed 20 % toward the target, 10 % for rotor spin-up.
	/// Idle aims at 0.5, and throttle at pitch 1.5 and speed 1. Jet drones set particle speed to 1
	/// or 2 and pitch toward 1 or 1.8.
	/// </summary>
	private void SetPropellerSpeed(bool idle)
	{

		if (idle)
		{
			if (this.rotorAnimators != null)
			{
				this.attachedAudioSource.pitch = Mathf.Lerp(this.attachedAudioSource.pitch, 0.5f, 0.2f);
				int rotorCount = this.rotorAnimators.Length;
				for (int i = 0; i < rotorCount; i++)
				{
					this.rotorAnimators[i].speed = Mathf.Lerp(this.rotorAnimators[i].speed, 0.5f, 0.2f);
				}
			}
			else if (this.jetParticles != null)
			{
				this.attachedAudioSource.pitch = Mathf.Lerp(this.attachedAudioSource.pitch, 1f, 0.2f);
				int jetOnCount = this.jetParticles.Length;
				for (int i = 0; i < jetOnCount; i++)
				{
					this.jetParticles[i].startSpeed = 1f;
				}
			}
		}
		else
		{
			if (this.rotorAnimators != null)
			{
				this.attachedAudioSource.pitch = Mathf.Lerp(this.attachedAudioSource.pitch, 1.5f, 0.2f);
				int rotorCount = this.rotorAnimators.Length;
				for (int i = 0; i < rotorCount; i++)
				{
					this.rotorAnimators[i].speed = Mathf.Lerp(this.rotorAnimators[i].speed, 1f, 0.1f);
				}
			}
			else if (this.jetParticles != null)
			{
				this.attachedAudioSource.pitch = Mathf.Lerp(this.attachedAudioSource.pitch, 1.8f, 0.2f);
				int jetOnCount = this.jetParticles.Length;
				for (int i = 0; i < jetOnCount; i++)
				{
					this.jetParticles[i].startSpeed = 2f;
				}
			}
		}
	}

	/// <summary>
	/// Freezes the drone by making the rigidbody kinematic, zeroing its velocity and blocking
	/// FixedUpdate. It then shows the countdown, which starts at stuntTime.
	/// </summary>
	public void Stun()
	{
		isStunned = true;
		attachedRigidbody.isKinematic = true;

		stunnedTextMesh.gameObject.SetActive(true);
		stunnedTimer = stuntTime;
		stunnedTextMesh.text = stunnedTimer.ToString();
		this.stunParticle.gameObject.SetActive(true);
		this.stunParticle.Play(true);

        attachedRigidbody.velocity = Vector2.zero;
		if (this.playerType == PlayerType.Multiplayer)
		{
			AudioManager.PlaySound(Sounds.Stun);
			Vibrate();
			CameraScript.Shake(0.4f, 0.1f);
		}
		else if (this.playerType == PlayerType.AI &&
				 this.aiNav != null)
		{
			this.aiNav.isStunned = true;
		}

		// Stunning the other drone uses up the stun-hand flag.
		if (this.playerType == PlayerType.Opponent ||
			this.playerType == PlayerType.AI)
		{
			if (PlayerData.IsStunHandActive)
			{
				PlayerData.IsStunHandActive = false;
			}
		}
	}

	/// <summary>
	/// Restores physics, hides the stun display and resets the timer for the next stun.
	/// </summary>
	public void UnStun()
	{
		isStunned = false;
		attachedRigidbody.isKinematic = false;

		stunnedTextMesh.gameObject.SetActive(false);
		stunnedTimer = stuntTime;
		this.stunParticle.Stop(true);
		this.stunParticle.gameObject.SetActive(false);
	
		if (this.playerType == PlayerType.AI && 
			this.aiNav != null)
		{
			this.aiNav.isStunned = false;
		}
	}

	/// <summary>
	/// Counts one tick per call. From 5 it shows 4, 3, 2, 1, and the fifth call unstuns and sends
	/// the stop.
	/// </summary>
	public void UpdateStun()
	{
		if (!isStunned)
			return;

		stunnedTimer--;
		stunnedTextMesh.text = stunnedTimer.ToString();

		if (stunnedTimer <= 0)
		{
			UnStun();
			if (this.playerType == PlayerType.Multiplayer &&
				!this.isAgainstAI)
			{
				CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate
				{
					context = DuelUpdateContext.StopPowerUp,
					powerUpType = (byte)PowerUpType.Stun
				}, force: false);
			}
			else if (this.playerType == PlayerType.AI)
			{
				PowerUpsManager.instance.StopPowerUpOnOpponent(new DuelUpdate()
				{
					powerUpType = (byte)PowerUpType.Stun
				});
			}
		}
	}

	/// <summary>
	/// State 0 gives the small normal hook collider. Any other value gives the larger magnet
	/// collider, 2.2 × 2.42 and shifted 1.23 down. In the scene named Tutorial the hook is always
	/// black.
	/// </summary>
	public void SetHook(byte state /* 0 -normal hook, 1 - magnet*/)
	{
		BoxCollider2D hookCol2d = this.hookScript.GetComponent<BoxCollider2D>();
		SpriteRenderer hookSprRendere = this.hookScript.GetComponent<SpriteRenderer>();
		if (state == 0)
		{
			this.hookScript.isUsingMagnet = false;
			hookCol2d.offset = new Vector2(0, -0.1f);
			hookCol2d.size = new Vector2(0.6f, 0.4f);
			hookSprRendere.color = Color.white;
		}
		else
		{
			this.hookScript.isUsingMagnet = true;
			hookCol2d.offset = new Vector2(0, -1.23f);
			hookCol2d.size = new Vector2(2.2f, 2.42f);
			hookSprRendere.color = Color.green;
		}


		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Tutorial")
		{
			hookSprRendere.color = Color.black;

		}

	}

	/// <summary>
	/// The collider and the flag are switched together, because the trigger handlers read the flag
	/// to decide whether to pull pickups in.
	/// </summary>
	public void SetBatteryMagnet(bool state)
	{
		this.batteryMagnetCollider.enabled = state;
		this.isUsingMagnet = state;
	}

	public void SetHUDVisibillity(bool state)
	{
		this.powerUpParent.SetActive(state);
		this.imgHUDHealth.transform.parent.gameObject.SetActive(state);

	}

	/// <summary>
	/// Shows the spawn effect after 1.5 s, then waits 0.5 s, removes the bomb, tells a duel peer
	/// and respawns.
	/// </summary>
	IEnumerator Respawn()
	{
		yield return new WaitForSeconds(1.5f);
		ShowSpawnEffect();
		yield return new WaitForSeconds(0.5f);
		Destroy(bomb);
		if (playerType == PlayerType.Multiplayer && !isAgainstAI)
		{
			CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate()
			{
				context = DuelUpdateContext.ReSpawn
			}, false);
		}

		RespawnMe();
	}

    /// <summary>
    /// Turns control off and freezes the rigidbody. An AI drone also starts hovering.
    /// </summary>
    public void StopControl()
    {
        areGameRulesApplied = false;
        attachedRigidbody.isKinematic = true;

        SetAudio(false);

        if (playerType == PlayerType.AI)
        {
            aiNav.StartHoverDrone();
        }
    }

    private void StartControl()
    {
        areGameRulesApplied = true;
        attachedRigidbody.isKinematic = false;
        SetAudio(true);
    }

    /// <summary>
    /// Replaces the bomb with a fresh hidden copy, moves the drone back to spawn, activates it and
    /// resets motion and hook. It then restores control and health. UpdateHealth comes after
    /// SetActive, so the HUD pulse sees an active object.
    /// </summary>
    public void RespawnMe()
	{
		if (bomb != null)
		{
			Destroy(bomb);
		}


		hasCrateAttached = false;
		isMovingViaPortal = false;
		areGameRulesApplied = true;

		bomb = Instantiate(bombPrefab);
		bomb.SetActive(false);

		transform.position = this.spawnPosition;
		this.gameObject.SetActive(true);
		ClearRigidbodyForces();
		ropeScript.HideHook();

		StartControl();

		UpdateHealth(this.initialHealth);

		if (playerType == PlayerType.AI)
		{
			aiNav.ResetAINav();
			aiNav.StopHoverDrone();
			aiNav.Reroute();
			aiNav.JustTeleported();
		}

	}

	/// <summary>
	/// Zeroes velocity and spin, and sets both the immediate rotation and a MoveRotation target to
	/// 0.
	/// </summary>
	private void ClearRigidbodyForces()
	{
		attachedRigidbody.velocity = Vector2.zero;
		attachedRigidbody.angularVelocity = 0f;
		attachedRigidbody.rotation = 0f;
		attachedRigidbody.MoveRotation(0f);
	}

	/// <summary>
	/// The coroutine runs on this object, so it starts only while the drone is active. The flag is
	/// set either way.
	/// </summary>
	public void StartHoverDrone()
	{
		this.isHovering = true;

		lastHoverHeight = this.attachedRigidbody.position.y;
		if (this.gameObject.activeSelf)
		{
			StartCoroutine(HoverDrone());
		}
	}

	public void StopHoverDrone()
	{
		isHovering = false;
	}

	/// <summary>
	/// Applies one throttle step whenever the drone sank since the previous physics step, which
	/// holds it near its height until StopHoverDrone.
	/// </summary>
	IEnumerator HoverDrone()
	{
		while (isHovering)
		{
			if (this.attachedRigidbody.position.y < lastHoverHeight)
			{
				ManageMovement(true, 0);
			}

			lastHoverHeight = attachedRigidbody.position.y;

			yield return new WaitForFixedUpdate();
		}
	}

	private void UpdateForceField()
	{
		if (this.activeForceField != null && this.isForceFieldActive)
		{
			this.activeForceField.position = this.transform.position;
		}
	}

	/// <summary>
	/// The name ties the field to its owner for OnTriggerStay2D. The field's visible child is
	/// hidden for a camouflaged opponent and always shown for the local drone.
	/// </summary>
	public void ActivateForceField(Transform forceField)
	{
		forceField.name = string.Format("ForceField_{0}", playerType.ToString());
		this.activeForceField = forceField;
		this.activeForceField.gameObject.SetActive(true);
		this.isForceFieldActive = true;

		if (this.playerType == PlayerType.AI ||
			this.playerType == PlayerType.Opponent)
		{
			ToggleForceField(PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.Camouflage) == null);
		}
		else
		{
			ToggleForceField(true);
		}
	}

	/// <summary>
	/// Restores the generic name, so the field pushes every drone again if it is reused.
	/// </summary>
	public void DeactivateForceField()
	{
		this.activeForceField.name = "ForceField";
		this.activeForceField.gameObject.SetActive(false);
		this.activeForceField = null;
		this.isForceFieldActive = false;
	}

	public void ToggleForceField(bool visible)
	{
		if (this.activeForceField != null)
		{
			// Child 0 is the visible part of the field. Its collider and behaviour stay active.
			this.activeForceField.GetChild(0).gameObject.SetActive(visible);
		}
	}

	/// <summary>
	/// Spawns a rocket aimed at the other drone and registers it under the current id, then
	/// advances the counter and returns the id it used. Subtracting 90° turns the rocket's local up
	/// toward the target. A target straight to the right gives -90°.
	/// </summary>
	public ushort LaunchRocketToOpponent()
	{
		GameObject rocketGo = Instantiate(rocketPrefab);
		Rigidbody2D rocketRigidbody = rocketGo.GetComponent<Rigidbody2D>();

		rocketRigidbody.MovePosition(this.attachedRigidbody.position);

		ControlScript target = (playerType == PlayerType.Multiplayer) ? LevelManagerScript.instance.opponentDrone : LevelManagerScript.instance.myDrone;
		Vector3 diffrenceVector = target.transform.position - this.transform.position;
		diffrenceVector.Normalize();
		float angle_z = Mathf.Atan2(diffrenceVector.y, diffrenceVector.x) * Mathf.Rad2Deg;
		angle_z -= 90;

		rocketRigidbody.MoveRotation(angle_z);

		var activeRockets = LevelManagerScript.instance.activeRockets;
		rocketGo.GetComponent<RocketScript>().SetTarget(target.transform, target.playerType, this.transform, LevelManagerScript.instance.currentRocketId);
		activeRockets.Add(LevelManagerScript.instance.currentRocketId, rocketGo);

		LevelManagerScript.instance.currentRocketId += 1;
		return (ushort)(LevelManagerScript.instance.currentRocketId - 1);
	}

	/// <summary>
	/// ApplyControlForces at once switches to the weaker slowed-down pair, or back to the normal
	/// pair.
	/// </summary>
	public void SetSlowDown(bool state)
	{
		this.isSlowedDown = state;
		ApplyControlForces(this.isCrateAround);
	}

	public void SetControl(bool reverse)
	{
		controlMultiplier = reverse ? -1 : 1;
	}

	/// <summary>
	/// Depends on child order: the turret is child 0 of the gun, its image child 0, and the muzzle
	/// child 1.
	/// </summary>
	public void InitTurretGun()
	{
		turret = gatlingGunParent.transform.GetChild(0);
		turretImage = turret.GetChild(0);
		bulletInitialPosition = turret.GetChild(1);
		turretAmmoText = gatlingGunParent.GetComponentInChildren<TextMesh>();
	}

	/// <summary>
	/// An opponent's or AI's ammo is hidden unless the radar power-up is active. Counts below 5 are
	/// shown in red.
	/// </summary>
	public void SetTurretAmmo(int ammo)
	{
		if (turretAmmoText == null)
		{
			Debug.Log("turretAmmo text is null!");
			return;
		}

		if (playerType == PlayerType.Opponent || playerType == PlayerType.AI)
		{
			if (!PlayerData.RadarPowerUP.isActive)
			{
				turretAmmoText.text = string.Empty;
				return;
			}
		}

		turretAmmoText.text = ammo.ToString();
		if (ammo < 5)
		{
			turretAmmoText.color = Color.red;
		}
		else
		{
			turretAmmoText.color = Color.white;
		}
	}

	/// <summary>
	/// The local drone locks onto the opponent, unless the opponent is camouflaged and radar is
	/// off, in which case it turns the gun back off. Other drones aim at the local drone using the
	/// opponent's machine-gun ammo.
	/// </summary>
	public void SetTurretGun(bool state)
	{
		gatlingGunParent.SetActive(state);
		if (state)
		{
			if (playerType == PlayerType.Multiplayer)
			{
				turretTarget = LevelManagerScript.instance.opponentDrone.transform;
				PowerUpsManager.instance.ActivateMachineGunLock(turretTarget);
				if (PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.Camouflage) != null && 
					!PlayerData.RadarPowerUP.isActive)
				{
					gatlingGunParent.SetActive(false);
					turretTarget = null;
					PowerUpsManager.instance.DeactivateMachineGunLock();
					LevelManagerScript.instance.ShowMessage("Opponent is invisible. Unable to lock target", 2f, 0f, true, false);
				}
				else
				{
					LevelManagerScript.instance.ShowMessage("Machine Gun Activated. Target Locked.", 2f, 0f, false, false);
					SetTurretAmmo(PlayerData.MachineGunPowerUp.currentValue);
				}
			}
			else
			{
				turretTarget = LevelManagerScript.instance.myDrone.transform;
				SetTurretAmmo(PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.MachineGun).currentValue);
			}
		}
		else
		{
			PowerUpsManager.instance.DeactivateMachineGunLock();
			turretTarget = null;
			SetTurretAmmo(0);
		}
	}

	/// <summary>
	/// Fires a pooled bullet along the muzzle's local up, kicks the turret image 0.2 back for
	/// recoil and uses one round. The local drone deactivates its machine gun at zero ammo. For
	/// other drones only an AI deactivates it here.
	/// </summary>
	public void ShootBullet()
	{
		Rigidbody2D bullet = PowerUpsManager.instance.GetFreeBullet();
		if (bullet == null)
		{
			Debug.Log("Bullet is null!");
			return;
		}

		bullet.transform.position = bulletInitialPosition.position;
		bullet.transform.rotation = bulletInitialPosition.rotation;
		bullet.gameObject.SetActive(true);

		bullet.AddRelativeForce(new Vector2(0, PowerUpsManager.instance.bulletShootForce), ForceMode2D.Impulse);

		turretImage.Translate(0, -0.2f, 0);
		isMachineGunInRecoil = true;
		recoilDampSpeed = Vector2.zero;

		int ammoCount = 0;
		if (playerType == PlayerType.Multiplayer)
		{
			PowerUp machineGunPowerUp = PlayerData.MachineGunPowerUp;
			machineGunPowerUp.currentValue -= 1;
			machineGunPowerUp.UpdateProgressImage();
			machineGunPowerUp.isActive = machineGunPowerUp.currentValue > 0;

			if (!machineGunPowerUp.isActive)
			{
				PowerUpsManager.instance.DeactivateMyPowerUp(machineGunPowerUp);
			}
			ammoCount = machineGunPowerUp.currentValue;
		}
		else
		{
			PowerUp machineGunPowerUp = PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.MachineGun);
			if (machineGunPowerUp == null)
			{
				Debug.Log("Opponent machine gun is null!");
				return;
			}
			machineGunPowerUp.currentValue -= 1;
			machineGunPowerUp.UpdateProgressImage();
			machineGunPowerUp.isActive = machineGunPowerUp.currentValue > 0;
			if (playerType == PlayerType.AI && !machineGunPowerUp.isActive)
			{
				PowerUpsManager.instance.DeactivateOpponentPowerUp(machineGunPowerUp);
			}
			ammoCount = machineGunPowerUp.currentValue;
		}

		SetTurretAmmo(ammoCount);
	}

	/// <summary>
	/// Points the turret's local up at the target with the same Atan2 minus 90° rule as rockets.
	/// Recoil ends only when SmoothDamp returns the image exactly to zero.
	/// </summary>
	private void UpdateGatlingGunAim()
	{
		if (turretTarget != null)
		{
			gatlingDiff = turretTarget.position - transform.position;
			gatlingDiff.Normalize();
			gatlingRotation_z = Mathf.Atan2(gatlingDiff.y, gatlingDiff.x) * Mathf.Rad2Deg;

			gatlingRotation_z -= 90;
			turret.eulerAngles = new Vector3(0f, 0f, gatlingRotation_z);

			if (isMachineGunInRecoil)
			{
				turretImage.localPosition = Vector2.SmoothDamp(turretImage.localPosition, Vector2.zero, ref recoilDampSpeed, recoilDampTime);
				if (turretImage.localPosition == Vector3.zero)
				{
					isMachineGunInRecoil = false;
				}
			}

		}
	}

	/// <summary>
	/// Keeps power-up particles on the drone. Any particle whose object was hidden, or whose
	/// power-up is no longer active, is stopped and dropped after the loop.
	/// </summary>
	private void UpdateActivePowerUpParticles()
	{
		if (activeParticlePowerUps.Count == 0)
		{
			return;
		}

		foreach (KeyValuePair<PowerUp, ParticleSystem> powerUpPair in activeParticlePowerUps)
		{
			if (!powerUpPair.Value.gameObject.activeSelf || !powerUpPair.Key.isActive)
			{
				powerUpPair.Value.Stop();
				powerUpPair.Value.gameObject.SetActive(false);
				particlesForDeletion.Add(powerUpPair.Key);
			}
			else
			{
				powerUpPair.Value.transform.position = this.transform.position;
			}
		}

		if (particlesForDeletion.Count == 0)
		{
			return;
		}

		int length = particlesForDeletion.Count;
		for (int i = 0; i < length; i++)
		{
			activeParticlePowerUps.Remove(particlesForDeletion[i]);
		}
		particlesForDeletion.Clear();
	}

	/// <summary>
	/// Restarts the particle at the drone. A null powerUp plays it without tracking. A power-up
	/// already tracked keeps its first particle.
	/// </summary>
	public void ActivateParticlePowerUp(PowerUp powerUp, ParticleSystem particle)
	{
		if (particle == null)
		{
			Debug.LogWarning("Particle null");
			return;
		}

		particle.gameObject.SetActive(true);
		particle.Stop();
		particle.Play(true);
		particle.transform.position = this.transform.position;
		if (powerUp != null && !activeParticlePowerUps.ContainsKey(powerUp))
		{
			activeParticlePowerUps.Add(powerUp, particle);
		}
	}

	/// <summary>
	/// Only hides the particles. UpdateActivePowerUpParticles drops them on the next LateUpdate.
	/// </summary>
	public void DeactivatePowerUpParticle(PowerUpType powerUpType)
	{
		foreach (var particle in activeParticlePowerUps)
		{
			if (particle.Key.type == powerUpType)
			{
				particle.Value.gameObject.SetActive(false);
			}
		}
	}

	public void ShowSpawnEffect()
	{
		this.respawnParticle.gameObject.SetActive(true);
		this.respawnParticle.Stop();
		this.respawnParticle.Play();
		AudioManager.PlaySound(Sounds.Spawn, volumeScale: 0.35f);
	}

	/// <summary>
	/// Uses the shared camouflage particle from PowerUpsManager and restarts it at the drone.
	/// </summary>
	public void StartSelfCamouflageEffect()
	{
		if (camouflagePrefabParticle == null)
		{
			camouflagePrefabParticle = PowerUpsManager.instance.camouflageParticle;
		}
		if (camouflagePrefabParticle == null)
		{
			Debug.Log("camouflagePrefabParticle == null");
			return;
		}

		camouflagePrefabParticle.gameObject.SetActive(true);
		camouflagePrefabParticle.Stop();
		camouflagePrefabParticle.Play(true);
		camouflagePrefabParticle.transform.position = this.transform.position;
	}
	/// <summary>
	/// Local Multiplayer drone only. While camouflage is active, PingPong over one second swings
	/// the sprites between 0.2 alpha and opaque white. Once it ends, the colors are reset and the
	/// particle hidden, but only while that particle is still shown.
	/// </summary>
	private void UpdateCamouflageParticlePosition()
	{
		if (playerType != PlayerType.Multiplayer)
		{
			return;
		}

		if (PlayerData.CamouflagePowerUp == null)
		{
			return;
		}

		if (!PlayerData.CamouflagePowerUp.isActive)
		{
			if (this.camouflagePrefabParticle != null &&
				this.camouflagePrefabParticle.gameObject.activeSelf)
			{
				SetDroneSpritesColor(Color.white);
				this.camouflagePrefabParticle.gameObject.SetActive(false);
			}
			return;
		}

		if (this.camouflagePrefabParticle != null)
		{
			this.camouflagePrefabParticle.transform.position = this.transform.position;
		}

		SetDroneSpritesColor(Color.Lerp(this.camouflagedColor, Color.white, Mathf.PingPong(Time.time, 1)));
	}

	private void SetDroneSpritesColor(Color newColor)
	{
		if (droneSpritesLength == 0)
		{
			droneSpritesLength = droneSprites.Length;
		}

		for (int i = 0; i < droneSpritesLength; i++)
		{
			droneSprites[i].color = newColor;
		}
	}
}

/// <summary>
/// FixedUpdate reads input for SinglePlayer and Multiplayer, smooths Opponent toward network poses,
/// and only clamps AI. Tutorial matches none of these branches.
/// </summary>
public enum PlayerType
{
	SinglePlayer, Multiplayer, Opponent, AI, Tutorial
}
