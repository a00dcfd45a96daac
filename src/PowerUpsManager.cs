/*
 * Runs the power-up side of a two-drone duel. It keeps a list of the local player's active
 * power-ups and one for the opponent's, applies each effect to the two ControlScript drones on
 * activation, undoes it on deactivation, and shows up to two entries per side in HUD slots.
 * Power-ups arrive at match start through ActivateAndSetAllPowerUps, during play through
 * ActivateRandomPowerUp or ActivateTutorialPowerUp, and for a networked opponent through
 * AddOpponentPowerUps, UseOpponentPowerUp and DeactivateOpponentPowerUp. Timed power-ups are
 * ticked by UpdateTimeDependentPowerUps, while tap-driven ones lose one charge per use and report
 * each use to the peer as a DuelUpdate message. Each frame, Update and LateUpdate handle touch
 * raycasts, the portal map camera zoom and its idle timer, and lock icons that follow their
 * targets.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

//Contains everything related to power-ups
public class PowerUpsManager : MonoBehaviour {
	/// <summary>
	/// Static handle assigned in Awake, so whichever instance awoke last is the one other scripts
	/// reach.
	/// </summary>
	public static PowerUpsManager instance;

	/// <summary>
	/// Marker that LateUpdate moves onto opponentRocketHandTarget each frame. It hides itself once
	/// that target is missing or inactive.
	/// </summary>
	public UnityEngine.Transform opponentRocketHand;
	Transform opponentRocketHandTarget;
	/// <summary>
	/// The left and right arrays each hold two slots, index 0 and 1. SetPowerUpImages decides which
	/// side belongs to the local player.
	/// </summary>
	public Image[] leftPowerUpImages;
	public Image[] rightPowerUpImages;
	public ButtonStateManager[] leftButtonStateManagers;
	public ButtonStateManager[] rightButtonStateManagers;
	public Sprite[] allPowerUpSprites;
	/// <summary>
	/// One click event per local slot, taken from the local side's ButtonStateManagers.
	/// ApplyPowerUpImages rebinds their listeners every time the slots are refreshed.
	/// </summary>
	UnityEngine.Events.UnityEvent[] myClickListeners = new UnityEngine.Events.UnityEvent[2];

	/// <summary>
	/// Newly activated entries are inserted at index 0, so index 0 is the newest. Only indices 0
	/// and 1 get a HUD slot.
	/// </summary>
	public List<PowerUp> opponentActivatedPowerUps = new List<PowerUp>();
	public List<PowerUp> myActivatedPowerUps = new List<PowerUp>();

	/// <summary>
	/// Filled lazily on the first camouflage toggle, including inactive children, and reused
	/// afterwards.
	/// </summary>
	SpriteRenderer[] opponentSpriteRenderers;
	UnityEngine.GameObject opponentStuntTarget, opponentStunHand;
	Image[] myImages, opponentImages;
	int raycastMask;

	[System.NonSerialized] public bool opponentIsUsingCamouflage;
	/// <summary>
	/// True while the local Stun power-up is active. ProcessScreenTouch only reacts to taps on the
	/// opponent's StuntTarget while it is set.
	/// </summary>
	bool hasStunt;
	public Transform portalJumpMapCenter;
	public CameraScript cameraScript;
	Camera mainCam;
	/// <summary>
	/// isCameraZooming drives UpdatePortalZoom toward cameraZoomTargetSize. isCameraPortalIdleing
	/// runs the countdown that returns the camera from the map view.
	/// </summary>
	bool isCameraZooming, isCameraPortalIdleing;
	float cameraZoomTargetSize, portalJumpCameraSpeed, portalIdleCameraTimer;
	float portalJumpCameraMovingTime = 0.25f, portalIdleCameraTime = 4f;
	float camMinSize = 6f;

	public UnityEngine.GameObject myPortalsParent, mapPortalHand, enemyPortalsParent, enemyMapPortalHand;
	public Transform rocketLock, reverseControlIcon, bulletsParent, machineGunLock;
	ControlScript myDrone, opponentDrone;
	[System.NonSerialized] public float bulletShootForce = 420f;

	public UnityEngine.GameObject tntPrefab;
	/// <summary>
	/// Bomb planted for the opponent side, held until ExplodeTNTBomb is called.
	/// </summary>
	UnityEngine.GameObject lastTNTToExplode;
	public UnityEngine.GameObject[] forceFields;
	UnityEngine.GameObject tmpForceField;
	Transform rocketTarget, reverseControlTarget, machineGunTarget;

	/// <summary>
	/// Allocated at once but filled a few entries per frame by InitBulletPool.
	/// </summary>
	Rigidbody2D[] bulletsPool;

	public ParticleSystem[] healthPowerUps, camouflagePowerUps, magnetPowerUps, portalJumpPowerUps;
	public ParticleSystem camouflageParticle;
	public ParticleSystem[] overclockPowerUps, slowDownPowerUps, reparDronesPowerUps, damageDronesPowerUps, enemTeleportPowerUps, radarRingsPowerUps;
	/// <summary>
	/// Maps a power-up type to its pool of particle systems. A pool entry counts as free while its
	/// GameObject is inactive.
	/// </summary>
	public Dictionary<PowerUpType, ParticleSystem[]> particlesPool = new Dictionary<PowerUpType, ParticleSystem[]>();


	/// <summary>
	/// Zoomed-out map size chosen by aspect ratio. For example, 1920x1080 gives 1.78, which is at
	/// least 1.4, so the size is 11.3; 1024x768 gives 1.33, so it is 13.
	/// </summary>
	private float camMaxSize{
		get {
			if ((float)Screen.width / (float)Screen.height >= 1.4f){
				return 11.3f;
			}
			return 13f ; 
		}
	}
	//Set some fields and start the bullet pool coroutine
	void Awake () {
		// Assigned before anything else so code reaching PowerUpsManager.instance during the same
		// startup sees this object.
		instance = this;
		mainCam = Camera.main;
		// Bit mask with one bit per layer, so the touch raycast only hits stun targets, portals
		// and rockets.
		raycastMask = (1 << LayerMask.NameToLayer("StuntCollider")) | (1 << LayerMask.NameToLayer("PortalLayer")) | (1 << LayerMask.NameToLayer("Rocket"));
		// The coroutine runs synchronously up to its first yield, then adds bullets over following
		// frames.
		StartCoroutine(InitBulletPool());
		// Must run before any GetFreePowerUpParticle call. Dictionary.Add throws if Awake ran
		// twice on the same dictionary.
		InitPowerUpsPartcilePool();
	}
 
	/// <summary>
	/// Camera zoom runs before the idle timer so a zoom that ends this frame starts its countdown
	/// before it is checked.
	/// </summary>
	void Update () {
		//Portal jump zoom
		UpdatePortalZoom();
		UpdatePortalIdleTimer();
		UpdateTouchControls();

	}

	/// <summary>
	/// Runs after all Update calls, so lock icons and the opponent rocket hand land on positions
	/// that have already moved this frame.
	/// </summary>
	void LateUpdate () {
		//Locks
		UdpateRocketLock();
		UpdateMachineGunLock();
		UpdateReverseControlIcon();

		UpdateRocketPowerUp();
		UpdateOpponentRocketHand();
	}
	
	/// <summary>
	/// Call order matters here. The drones must be fetched first, and SetPowerUpImages must pick
	/// the local and opponent slot arrays before any activation calls ApplyPowerUpImages.
	/// </summary>
	public void ActivateAndSetAllPowerUps (GameRules gameRules) {
		myDrone = LevelManagerScript.instance.myDrone;
		opponentDrone = LevelManagerScript.instance.opponentDrone;
		SetPowerUpImages(gameRules.myDrone);
		AddOpponentPowerUps(gameRules.opponentActivatedPowerUps);
		ApplyMyPowerUps();
		// The local drone's own stun target and hand are removed because only the opponent's can
		// be tapped.
		Destroy(myDrone.transform.Find("StuntTarget").gameObject);
		Destroy(myDrone.transform.Find("StunHand").gameObject);
	}

	/// <summary>
	/// Each key is a PowerUpType cast to byte and each value is its level. A null dictionary adds
	/// nothing.
	/// </summary>
	public void AddOpponentPowerUps (Dictionary<byte, byte> opponentPowerUps) {

		//Activate opponent power ups
		if (opponentPowerUps == null)
			return;
		foreach (var item in opponentPowerUps) {
			ActivateOpponentPowerUp((PowerUpType)item.Key, item.Value);
		}
	}

	//Set power up images acording to my drone
	public void SetPowerUpImages (byte myDroneIndex) {
		// Drone index 0 means the local player owns the left slots; any other value means the
		// right slots.
		if (myDroneIndex == 0) {
			myImages = leftPowerUpImages;
			opponentImages = rightPowerUpImages;
			for (int i = 0; i < 2 ; i++) {
				// Only the local side keeps its ButtonStateManagers, so only local slots can be
				// clicked.
				myClickListeners[i] = leftButtonStateManagers[i].OnClickDown;
				Destroy(rightButtonStateManagers[i]);
				// In each slot, child 0 is the fill image. Child 1 is the rotating tap indicator,
				// which the opponent's slot loses, and child 2 is removed from the local slot.
				Destroy(opponentImages[i].transform.GetChild(1).gameObject);
				Destroy(myImages[i].transform.GetChild(2).gameObject);
			}
		}else{
			myImages = rightPowerUpImages;
			opponentImages = leftPowerUpImages;
			for (int i = 0; i < 2 ; i++) {
				myClickListeners[i] = rightButtonStateManagers[i].OnClickDown;
				Destroy(leftButtonStateManagers[i]);
				Destroy(opponentImages[i].transform.GetChild(1).gameObject);
				Destroy(myImages[i].transform.GetChild(2).gameObject);
			}
		}
		ApplyPowerUpImages();
	}

	//apply power ups to images
	public void ApplyPowerUpImages () {
		// For each of the two slots, an active entry is bound to the slot's fill image (child 0).
		// Its fill is reset to 0 and then refilled by UpdateAllPowerUpImages at the end. Empty
		// slots are hidden and their click listeners cleared.
		for (int i = 0; i < 2 ; i++) {
			//My images
			if (myActivatedPowerUps.Count > i) {
				myImages[i].gameObject.SetActive(true);
				myImages[i].transform.localScale = Vector3.one;
				myActivatedPowerUps[i].imgCurrentValue = myImages[i].transform.GetChild(0).GetComponent<Image>();
				myActivatedPowerUps[i].imgCurrentValue.fillAmount = 0;

				myActivatedPowerUps[i].imgCurrentValue.sprite = allPowerUpSprites[(int)myActivatedPowerUps[i].type];
				myImages[i].sprite = myActivatedPowerUps[i].imgCurrentValue.sprite;
				// Rebinds the click listener every refresh, because the entry in a given slot
				// changes whenever a power-up is inserted or removed.
				AddPowerUpOnClickAction(myClickListeners[i], myActivatedPowerUps[i].type, myImages[i].transform.GetChild(1).gameObject);
			}else{
				myImages[i].gameObject.SetActive(false);
				myImages[i].transform.localScale = Vector3.one;
				myClickListeners[i].RemoveAllListeners();
			}
			//Opponent images
			if (opponentActivatedPowerUps.Count > i) {
				opponentImages[i].gameObject.SetActive(true);
				opponentImages[i].transform.localScale = Vector3.one;
				opponentActivatedPowerUps[i].imgCurrentValue = opponentImages[i].transform.GetChild(0).GetComponent<Image>();
				opponentActivatedPowerUps[i].imgCurrentValue.fillAmount = 0;

				opponentActivatedPowerUps[i].imgCurrentValue.sprite = allPowerUpSprites[(int)opponentActivatedPowerUps[i].type];
				opponentImages[i].sprite = opponentActivatedPowerUps[i].imgCurrentValue.sprite;
			}else{
				opponentImages[i].gameObject.SetActive(false);
				opponentImages[i].transform.localScale = Vector3.one;
			}
		}
		UpdateAllPowerUpImages();
		// Tutorial hands are placed on slot positions, so they are redrawn after the slots are
		// rebound.
		UpdateShowedPowerUpTutorialHands();
	}

	/// <summary>
	/// Only tap-driven types (portal jump, bomb, rocket, enemy teleport, machine gun) get a click
	/// action and a visible rotating indicator. Any other type leaves the slot with no listener.
	/// </summary>
	void AddPowerUpOnClickAction (UnityEngine.Events.UnityEvent listener, PowerUpType powerUpType, UnityEngine.GameObject rotatingImage) {
		listener.RemoveAllListeners();
		switch (powerUpType) {
			case PowerUpType.PortalJump:
				listener.AddListener(PortalJumpClickAction);
				rotatingImage.SetActive(true);
				break;
			case PowerUpType.Bomb:
				listener.AddListener(BombClickAction);
				rotatingImage.SetActive(true);
				break;
			case PowerUpType.Rocket:
				listener.AddListener(RocketClickAction);
				rotatingImage.SetActive(true);
				break;
			case PowerUpType.EnemyTeleport:
				listener.AddListener(EnemyPortalJumpAction);
				rotatingImage.SetActive(true);
				break;
			case PowerUpType.MachineGun:
				listener.AddListener(MachineGunClickAction);
				rotatingImage.SetActive(true);
				break;
			default:
				rotatingImage.SetActive(false);
				break;
		}
		
	}

	//Update drone health and alike 
	public void UpdateTimeDependentPowerUps (byte time) {
		// Ticks every timed power-up on both sides from the clock value time. Charge-based types
		// are excluded because their value only changes when used.
		PowerUp activePowerUp;
		for (int i = 0; i < myActivatedPowerUps.Count; i++) {
			activePowerUp = myActivatedPowerUps[i];
			
			if (activePowerUp.isActive && activePowerUp.type != PowerUpType.Stun && activePowerUp.type != PowerUpType.PortalJump && activePowerUp.type != PowerUpType.Bomb
				&& activePowerUp.type != PowerUpType.Rocket && activePowerUp.type != PowerUpType.EnemyTeleport && activePowerUp.type != PowerUpType.MachineGun) {
				// Remaining value is the initial amount minus the time elapsed since activation.
				// With CurrentInitialValue 10, startTime 60 and time 55, currentValue becomes 10 -
				// 5 = 5, and it reaches 0 when time is 50.
				activePowerUp.currentValue = activePowerUp.CurrentInitialValue - (activePowerUp.startTime - time);
				activePowerUp.UpdateProgressImage();
				activePowerUp.isActive = activePowerUp.currentValue > 0;

				// Holding the B key prints the values that feed the formula above.
				if (Input.GetKey(KeyCode.B)) {
					Debug.Log("myActivatedPowerUps : " + activePowerUp.type)	;
					Debug.Log("currentValue : " + activePowerUp.currentValue);
					Debug.Log("CurrentInitialValue : " + activePowerUp.CurrentInitialValue);
					Debug.Log("startTime : " + activePowerUp.startTime);
					Debug.Log("time : " + time);
				}
				
				if (!activePowerUp.isActive) {
					DeactivateMyPowerUp(activePowerUp);
					// DeactivateMyPowerUp removes the entry from the list, which shifts the next
					// entry into index i. Stepping back one keeps that entry from being skipped.
					i--;
				}
			}
		}

		for (int i = 0; i < opponentActivatedPowerUps.Count; i++) {
			activePowerUp = opponentActivatedPowerUps[i];

			if (activePowerUp.isActive && activePowerUp.type != PowerUpType.Stun && activePowerUp.type != PowerUpType.PortalJump && activePowerUp.type != PowerUpType.Bomb
				&& activePowerUp.type != PowerUpType.Rocket && activePowerUp.type != PowerUpType.EnemyTeleport && activePowerUp.type != PowerUpType.MachineGun) {
				activePowerUp.currentValue = activePowerUp.CurrentInitialValue - (activePowerUp.startTime - time);
				activePowerUp.UpdateProgressImage();

				// Only an AI opponent's power-ups expire here. A networked opponent's entry keeps
				// updating its image but stays active until DeactivateOpponentPowerUp is called
				// for it.
				if (opponentDrone.playerType == PlayerType.AI) {
					activePowerUp.isActive = activePowerUp.currentValue > 0;
					if (!activePowerUp.isActive) {
						DeactivateOpponentPowerUp(activePowerUp);
						i--;
					}
				}
			}
		}
	}

	//Update image fill amount
	public void UpdateAllPowerUpImages () {
		// Refreshes the fill image of every active entry on both sides. ApplyPowerUpImages depends
		// on it after resetting fills to zero.
		int count = myActivatedPowerUps.Count;
		for (int i = 0; i < count; i++) {
			if (myActivatedPowerUps[i].isActive) {
				myActivatedPowerUps[i].UpdateProgressImage();
			}
		}
		count = opponentActivatedPowerUps.Count;
		for (int i = 0; i < count; i++) {
			if (opponentActivatedPowerUps[i].isActive){
				opponentActivatedPowerUps[i].UpdateProgressImage();
			}
		}
	}

	//Get power up
	public PowerUp GetOpponentActivePowerUp (PowerUpType type) {
		PowerUp powerUp;
		for (int i = 0; i < opponentActivatedPowerUps.Count; i++) {
			powerUp = opponentActivatedPowerUps[i];
			if (powerUp.type == type && powerUp.isActive) {
				return powerUp;
			}
		}
		return null;
	}
	/// <summary>
	/// Reactivates every local entry, which resets each start time and value, and then applies the
	/// state that depends on the whole set.
	/// </summary>
	public void ApplyMyPowerUps () {
		//Activate power ups

		int myActivatePowerUpsCount = myActivatedPowerUps.Count;
		for (int i = 0; i < myActivatePowerUpsCount; i++) {
			ActivateMyPowerUp(myActivatedPowerUps[i]);
		}

		//Check to see if the opponent has radar or not
		opponentDrone.SetHUDVisibillity(PlayerData.RadarPowerUP.isActive);

		//Disable or enable stunt and stun hand
		if (!hasStunt) {
			// The opponent's stun target and hand are hidden unless a Stun activation above set
			// hasStunt.
			opponentDrone.transform.Find("StuntTarget").gameObject.SetActive(false);
			opponentDrone.transform.Find("StunHand").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Restarts every opponent entry through the PowerUp overload, resetting start times without
	/// adding new entries.
	/// </summary>
	public void ApplyOpponentPowerUps () {
		//Activate opponent power ups
		int opponentActivatePowerUpsCount = opponentActivatedPowerUps.Count;
		for (int i = 0; i < opponentActivatePowerUpsCount; i++) {
			ActivateOpponentPowerUp(opponentActivatedPowerUps[i]);
		}
	}

	//Activate opponent power up which comes with byte type and byte level
	public void ActivateOpponentPowerUp (PowerUpType type, byte level) {
		// Builds a fresh entry. It is added to the list before activation so that
		// ApplyPowerUpImages, called inside, can bind its slot image before the pulse animation
		// reads it.
		PowerUp powerUp = new PowerUp();
		powerUp.InitPowerUp(type, level);
		powerUp.isActive = true;

		opponentActivatedPowerUps.Add(powerUp);
		ActivateOpponentPowerUp(powerUp);
	}

	//Activate opponent power up
	public void ActivateOpponentPowerUp (PowerUp powerUp) {
		// Applies one opponent power-up. Several cases depend on the local Radar: with Radar on,
		// opponent health and particles are revealed and camouflage has no visual effect. Types
		// that target the local player (SlowDown, ReverseControl, DamageDrones) act on myDrone
		// instead.
		powerUp.ResetStartTime();
		powerUp.ResetCurrentValue();
		powerUp.isActive = true;

		switch (powerUp.type) {
			case PowerUpType.Health:
				opponentDrone.UpdateHealth(10);
				if (PlayerData.RadarPowerUP.isActive) {
					opponentDrone.imgHUDHealth.GetChild(0).gameObject.SetActive(true);
					opponentDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
				}
				break;
			case PowerUpType.Camouflage:
				// Camouflage hides the opponent's sprites, force field and effect particles. It
				// also drops any local rocket lock, since the target can no longer be seen.
				if (!PlayerData.RadarPowerUP.isActive) {
					opponentIsUsingCamouflage = true;
					ActivateOpponentCamouflage();
					if (GetOpponentActivePowerUp(PowerUpType.ForceField) != null) {
						opponentDrone.ToggleForceField(false);	
					}
					opponentDrone.DeactivatePowerUpParticle(PowerUpType.Overclock);
					opponentDrone.DeactivatePowerUpParticle(PowerUpType.DamageDrones);
					opponentDrone.DeactivatePowerUpParticle(PowerUpType.RepairDrones);
					opponentDrone.DeactivatePowerUpParticle(PowerUpType.SlowDown);
					opponentDrone.DeactivatePowerUpParticle(PowerUpType.Magnet);
					opponentDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
					if (PlayerData.RocketPowerUp.isActive) {
						LevelManagerScript.instance.ShowMessage("Unable to lock target.", 2f, 0.5f, true);
						DeactivateRocketLock();
					}
				}
				if (PlayerData.MachineGunPowerUp.isActive) {
					myDrone.SetTurretGun(true);
				}
				break;
			case PowerUpType.Radar:
				if (PlayerData.RadarPowerUP.isActive) {
					opponentDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
				}
				break;
			case PowerUpType.Magnet:
				opponentDrone.SetHook(1);
				opponentDrone.SetBatteryMagnet(true);
				if (GetOpponentActivePowerUp(PowerUpType.Camouflage) == null) {
					opponentDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
				}
				break;
			case PowerUpType.ForceField:
				opponentDrone.ActivateForceField(GetFreeForceField().transform);
				if (GetOpponentActivePowerUp(PowerUpType.Camouflage) != null) {
					opponentDrone.ToggleForceField(false);	
				}
				break;
			case PowerUpType.Overclock:
				if (GetOpponentActivePowerUp(PowerUpType.Camouflage) == null) {
					opponentDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
				}
				break;
			case PowerUpType.SlowDown:
				myDrone.SetSlowDown(true);
				myDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
				break;
			case PowerUpType.RepairDrones:
				if (PlayerData.RadarPowerUP.isActive) {
					opponentDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
				}
				// Only an AI opponent repairs itself locally. For a networked opponent, health
				// arrives through UseOpponentPowerUp's RepairDrones case instead.
				if (opponentDrone.playerType == PlayerType.AI) {
					StartCoroutine(StartRepairDrone(opponentDrone, GetOpponentActivePowerUp(PowerUpType.RepairDrones)));
				}
				break;
			case PowerUpType.ReverseControl:
				myDrone.SetControl(true);
				LevelManagerScript.instance.ShowMessage("Reverse control activated!", 2f, 0f, true);
				reverseControlIcon.gameObject.SetActive(true);
				// LateUpdate keeps the reverse-control icon on the local drone until the power-up
				// ends.
				reverseControlTarget = myDrone.transform;
				break;
			case PowerUpType.DamageDrones:
				myDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
				// The damage loop reads the power-up back from the list, so it stops once that
				// entry goes inactive.
				StartCoroutine(StartDamageDrones(myDrone, GetOpponentActivePowerUp(PowerUpType.DamageDrones)));
				break;
			case PowerUpType.MachineGun:
				opponentDrone.SetTurretGun(true);
				break;
			default:
				break;
		}
		// Slots are refreshed first because the pulse animation below runs on the slot parent of
		// imgCurrentValue, which only ApplyPowerUpImages assigns.
		ApplyPowerUpImages();
		Animator anim = powerUp.imgCurrentValue.transform.parent.GetComponent<Animator>();
		// The slot is re-enabled and its scale reset in case an earlier refresh left it hidden or
		// shrunk, so the pulse is visible.
		if (!powerUp.imgCurrentValue.rectTransform.parent.gameObject.activeSelf) {
			powerUp.imgCurrentValue.rectTransform.parent.gameObject.SetActive(true);
		}
		powerUp.imgCurrentValue.transform.parent.localScale = Vector3.one;
		anim.Play("OnePulseAnimation");
	}

	public void ActivateMyPowerUp (PowerUp powerUp) {
		// Resets start time and value and refreshes the slots before the switch. The Rocket and
		// PortalJump cases read this power-up's slot image position for tutorial hands.
		powerUp.ResetStartTime();
		powerUp.ResetCurrentValue();
		powerUp.isActive = true;
		ApplyPowerUpImages();

		switch (powerUp.type) {
			case PowerUpType.Health:
				// Health is raised to twice the selected drone's base value. DeactivateMyPowerUp
				// sets it back to the base value.
				myDrone.UpdateHealth(PlayerData.SelectedDrone.Health * 2);
				myDrone.imgHUDHealth.GetChild(0).gameObject.SetActive(true);
				myDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
				break;
			case PowerUpType.Camouflage:
				myDrone.StartSelfCamouflageEffect();
				LevelManagerScript.instance.ShowMessage("Camouflage activated.", 1.5f, 0f, false);
				break;
			case PowerUpType.Stun:
				hasStunt = true;
				// The opponent's stun target and hand are looked up once and cached for later
				// toggling.
				if (opponentStuntTarget == null || opponentStunHand == null) {
					opponentStuntTarget = opponentDrone.transform.Find("StuntTarget").gameObject;
					opponentStunHand = opponentDrone.transform.Find("StunHand").gameObject;
				}
				if (!PlayerData.IsStunHandActive) {
					opponentStunHand.SetActive(false);
				}else{
					// Both stay hidden while the opponent is already stunned.
					// StopPowerUpOnOpponent shows them again when the stun ends.
					opponentStunHand.SetActive(!opponentDrone.isStunned);
				}
				opponentStuntTarget.gameObject.SetActive(!opponentDrone.isStunned);

				break;
			case PowerUpType.Magnet:
				myDrone.SetHook(1);
				myDrone.SetBatteryMagnet(true);
				myDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
				break;
			case PowerUpType.Radar:
				// Radar reveals the opponent's HUD and force field, cancels camouflage visuals,
				// and syncs the opponent's turret ammo display from that power-up's remaining
				// value.
				opponentDrone.SetHUDVisibillity(true);
				if (GetOpponentActivePowerUp(PowerUpType.ForceField) != null) {
					opponentDrone.ToggleForceField(true);	
				}
				if (GetOpponentActivePowerUp(PowerUpType.Camouflage) != null) {
					DeactivateOpponentCamouflage();
					if (PlayerData.MachineGunPowerUp.isActive) {
						myDrone.SetTurretGun(true);
					}
				}
				PowerUp opponentMG = GetOpponentActivePowerUp(PowerUpType.MachineGun);
				if (opponentMG != null) {
					opponentDrone.SetTurretAmmo(opponentMG.currentValue);
				}
				myDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
				break;
			case PowerUpType.PortalJump:
				StartCoroutine(EnablePortalJump());
				break;
			case PowerUpType.Overclock:
				myDrone.hasBoostPowerUp = true;
				myDrone.ApplyControlForces(myDrone.isCrateAround);
				myDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
				break;
			case PowerUpType.SlowDown:
				opponentDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
				break;
			case PowerUpType.ForceField:
				myDrone.ActivateForceField(GetFreeForceField().transform);
				break;
			case PowerUpType.Rocket:
				// A lock is possible only if the opponent is visible, meaning not camouflaged or
				// local Radar on, and both drones are on screen. UpdateRocketPowerUp later retries
				// the on-screen condition every tenth frame.
				if (GetOpponentActivePowerUp(PowerUpType.Camouflage) == null || PlayerData.RadarPowerUP.isActive) {
					if (LevelManagerScript.AreBothPlayerOnScreen) {
						ActivateRocketLock(opponentDrone.transform);
						LevelManagerScript.instance.ShowMessage("Rocket target Locked. Fire at will", 2f, 0.5f, false);	
					}else{
						LevelManagerScript.instance.ShowMessage("Rocket target out of range.", 1f, 0f, true);
					}

				}else{
					LevelManagerScript.instance.ShowMessage("Unable to lock target.", 2f, 0.5f, true);
					DeactivateRocketLock();
				}
				if (PlayerData.IsRocketHandActive) {
					UIHelpScript.instance.ShowStaticHand(PlayerData.RocketPowerUp.imgCurrentValue.transform.position, 1, -1f);
				}
				
				break;
			case PowerUpType.RepairDrones:
				StartCoroutine(StartRepairDrone(myDrone, PlayerData.RepairDronesPowerUp));
				myDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
				break;
			case PowerUpType.EnemyTeleport:
				StartCoroutine(EnableEnemyPortalJump());
				break;
			case PowerUpType.DamageDrones:
				// The damage particle is skipped while the opponent is camouflaged, so it cannot
				// give away the opponent's position.
				if (!opponentIsUsingCamouflage) {
					opponentDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
				}
				// The damage loop runs here only against an AI opponent.
				if (opponentDrone.playerType == PlayerType.AI) {
					StartCoroutine(StartDamageDrones(opponentDrone, PlayerData.DamageDronesPowerUp));
				}
				break;
			case PowerUpType.MachineGun:
				myDrone.SetTurretGun(true);
				break;
			default:
				break;
		}
		// Same slot pulse as for opponent activations. The slot was already bound by the
		// ApplyPowerUpImages call above.
		Animator anim = powerUp.imgCurrentValue.transform.parent.GetComponent<Animator>();
		if (!powerUp.imgCurrentValue.rectTransform.parent.gameObject.activeSelf) {
			powerUp.imgCurrentValue.rectTransform.parent.gameObject.SetActive(true);
		}
		powerUp.imgCurrentValue.transform.parent.localScale = Vector3.one;
		anim.Play("OnePulseAnimation");
	}

	/// <summary>
	/// Replays a power-up the networked opponent used, using the data packed into its DuelUpdate.
	/// </summary>
	public void UseOpponentPowerUp (DuelUpdate data) {
		PowerUpType type = (PowerUpType)data.powerUpType;

		switch (type) {
			case PowerUpType.Stun:
				StunMyDrone();
				break;
			case PowerUpType.PortalJump:
				MovePlayerViaPortal(opponentDrone, new Vector2(data.portalDestinationX, data.portalDestinationY));
				break;
			case PowerUpType.Rocket:
				PowerUp opponentRocket = GetOpponentActivePowerUp(PowerUpType.Rocket);
				if (opponentRocket == null) {
					Debug.Log("Opponent rocket is null!");
				}else{
					// A charge is spent on the opponent's rocket if one is found, but the rocket
					// is launched and counted even when none is found.
					opponentRocket.currentValue--;
					opponentRocket.UpdateProgressImage();
					if (opponentDrone.playerType == PlayerType.AI) {
						opponentRocket.isActive = opponentRocket.currentValue > 0;
						if (!opponentRocket.isActive) {
							DeactivateOpponentPowerUp(opponentRocket);
						}
					}
				}
				opponentDrone.LaunchRocketToOpponent();
				PlayerData.IncrementFiredOpponentRockets();
				break;
			case PowerUpType.RepairDrones:
				// The sender swaps the two health fields (see StartRepairDrone), so healthMe
				// already refers to the local drone here.
				myDrone.UpdateHealth(data.healthMe);
				opponentDrone.UpdateHealth(data.healthOpponent);
				break;
			case PowerUpType.EnemyTeleport:
				MoveEnemyPlayerViaPortal(myDrone, new Vector2(data.portalDestinationX, data.portalDestinationY));
				break;
			case PowerUpType.MachineGun:
				opponentDrone.ShootBullet();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Handles the end of an opponent-side effect. For Stun, the opponent is released, and the
	/// local stun target reappears if the local Stun still has charges.
	/// </summary>
	public void StopPowerUpOnOpponent (DuelUpdate data) {
		if (data.powerUpType == (byte)PowerUpType.Stun) {
			opponentDrone.UnStun();
			if (PlayerData.StunPowerUp.isActive) {
				if (PlayerData.IsStunHandActive && opponentStunHand != null) {
					opponentStunHand.SetActive(true);
				}
				opponentStuntTarget.SetActive(true);
			}
		}else if(data.powerUpType == (byte)PowerUpType.Rocket){
			Dictionary<ushort, UnityEngine.GameObject> activeRockets = LevelManagerScript.instance.activeRockets;
			// An unknown rocket id is logged and ignored, so health is not synced in that case.
			if (!activeRockets.ContainsKey(data.rocketId)) {
				Debug.Log("No such rocket id here : "  + data.rocketId);
				return;
			}
			RocketScript opponentRocket = activeRockets[data.rocketId].GetComponent<RocketScript>();
			opponentRocket.ExplodeRocket();
			myDrone.UpdateHealth(data.healthMe);
			opponentDrone.UpdateHealth(data.healthOpponent);
		}
	}

	//Deactivate opponent power up
	public void DeactivateOpponentPowerUp (byte type) {
		PowerUp powerUp;
		int activatedPowerUpCount = opponentActivatedPowerUps.Count;
		for (int i = 0; i < activatedPowerUpCount; i ++) {
			powerUp = opponentActivatedPowerUps[i];
			if ((byte)powerUp.type == type) {
				DeactivateOpponentPowerUp(powerUp);
				break;
			}
		}
	}

	/// <summary>
	/// Clears the entry, removes it from the list, then undoes its effect. Because it is removed
	/// first, lookups inside the switch see the list without it.
	/// </summary>
	public void DeactivateOpponentPowerUp (PowerUp powerUp) {
		powerUp.isActive = false;
		powerUp.currentValue = 0;
		powerUp.UpdateProgressImage();
		powerUp.imgCurrentValue = null;
		opponentActivatedPowerUps.Remove(powerUp);

		switch (powerUp.type) {
			case PowerUpType.Health:
				opponentDrone.UpdateHealth(5);
				break;
			case PowerUpType.Camouflage:
				// Ending camouflage restores the opponent's sprites and force field, and the
				// overclock, damage and magnet particles. It relocks the local rocket if both
				// drones are on screen and plays the camouflage particle once as the reveal.
				DeactivateOpponentCamouflage();
				opponentIsUsingCamouflage = false;
				if (GetOpponentActivePowerUp(PowerUpType.ForceField) != null) {
					opponentDrone.ToggleForceField(true);	
				}
				PowerUp overClockPowerUp = GetOpponentActivePowerUp(PowerUpType.Overclock);
				if (overClockPowerUp != null) {
					opponentDrone.ActivateParticlePowerUp(overClockPowerUp, GetFreePowerUpParticle(PowerUpType.Overclock));
				}
				if (PlayerData.DamageDronesPowerUp.isActive) {
					opponentDrone.ActivateParticlePowerUp(PlayerData.DamageDronesPowerUp, GetFreePowerUpParticle(PowerUpType.DamageDrones));
				}
				if (PlayerData.RocketPowerUp.isActive) {
					if (LevelManagerScript.AreBothPlayerOnScreen) {
						ActivateRocketLock(opponentDrone.transform);
						LevelManagerScript.instance.ShowMessage("Rocket target Locked. Fire at will", 2f, 0.5f, false);
					}else{
						LevelManagerScript.instance.ShowMessage("Rocket target out of range.", 1f, 0f, true);
					}
				}
				if (PlayerData.MachineGunPowerUp.isActive) {
					myDrone.SetTurretGun(true);
				}
				PowerUp opponentPowerUp = GetOpponentActivePowerUp(PowerUpType.Magnet);
				if (opponentPowerUp != null) {
					opponentDrone.ActivateParticlePowerUp(opponentPowerUp, GetFreePowerUpParticle(PowerUpType.Magnet));
				}
				opponentDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(PowerUpType.Camouflage));
				break;
			case PowerUpType.Magnet:
				opponentDrone.SetHook(0);
				opponentDrone.SetBatteryMagnet(false);
				break;
			case PowerUpType.ForceField:
				opponentDrone.DeactivateForceField();
				break;
			case PowerUpType.SlowDown:
				myDrone.SetSlowDown(false);
				break;
			case PowerUpType.ReverseControl:
				myDrone.SetControl(false);
				LevelManagerScript.instance.ShowMessage("Reverse control over!", 2f, 0f, false);
				reverseControlIcon.gameObject.SetActive(false);
				reverseControlTarget = null;
				break;
			case PowerUpType.MachineGun:
				opponentDrone.SetTurretGun(false);
				break;
			default:
				break;
		}
		ApplyPowerUpImages();
	}

	public void DeactivateMyPowerUp (PowerUp powerUp) {
		powerUp.currentValue = 0;
		powerUp.UpdateProgressImage();
		powerUp.isActive = false;
		powerUp.imgCurrentValue = null;

		switch (powerUp.type) {
			case PowerUpType.Health:
				// Health is restored to the drone's base value, and the HUD health tint is set to
				// the fixed red used for normal health.
				myDrone.UpdateHealth(PlayerData.SelectedDrone.Health);
				myDrone.imgHUDHealth.GetChild(0).gameObject.SetActive(false);
				myDrone.imgHUDHealth.GetComponent<Image>().color = new Color(1f, 0f, 0f, 0.66f);
				break;
			case PowerUpType.Stun:
				// Uses the objects cached when Stun was activated.
				opponentStunHand.gameObject.SetActive(false);
				opponentStuntTarget.gameObject.SetActive(false);
				hasStunt = false;
				break;
			case PowerUpType.Magnet:
				myDrone.SetHook(0);
				myDrone.SetBatteryMagnet(false);
				break;
			case PowerUpType.Radar:
				opponentDrone.SetHUDVisibillity(false);
				// Losing Radar while the opponent is camouflaged hides the opponent again and
				// withdraws the local rocket lock.
				if (GetOpponentActivePowerUp(PowerUpType.Camouflage) != null) {
					ActivateOpponentCamouflage();
					if (GetOpponentActivePowerUp(PowerUpType.ForceField) != null) {
						opponentDrone.ToggleForceField(false);
					}
					if (PlayerData.RocketPowerUp.isActive) {
						LevelManagerScript.instance.ShowMessage("Unable to lock rocket target.", 2f, 0.5f, true);
						DeactivateRocketLock();
					}
					if (PlayerData.MachineGunPowerUp.isActive) {
						myDrone.SetTurretGun(true);
					}

				}
				break;
			case PowerUpType.PortalJump:
				UIHelpScript.instance.RemoveHand(2);
				break;
			case PowerUpType.Overclock:
				myDrone.hasBoostPowerUp = false;
				myDrone.ApplyControlForces(myDrone.isCrateAround);
				// Ending overclock reapplies the opponent's SlowDown if it is still active.
				if (GetOpponentActivePowerUp(PowerUpType.SlowDown) != null) {
					myDrone.SetSlowDown(true);
				}
				break;
			case PowerUpType.ForceField:
				myDrone.DeactivateForceField();
				break;
			case PowerUpType.Rocket:
				DeactivateRocketLock();
				break;
			case PowerUpType.MachineGun:
				myDrone.SetTurretGun(false);
				break;
			default:
				break;
		}

		// Only a networked opponent is told. An AI opponent needs no message.
		if (opponentDrone.playerType == PlayerType.Opponent) {
			CommunicationScript.instance.SendMessage( NetworkCommand.DuelUpdate, 
				new DuelUpdate {
								context = DuelUpdateContext.DeactivatePowerUp,
								powerUpType = (byte)powerUp.type,
							} );
		}

		// Removed after the switch, so effect code above still sees this entry in the list.
		myActivatedPowerUps.Remove(powerUp);
		ApplyPowerUpImages();
	}

	//Deactivate all my power ups
	public void DeactivateAllMyPowerUps (bool forced = false) {
		PowerUp powerUp;
		for (int i = myActivatedPowerUps.Count - 1; i >= 0; i--) {
			powerUp = myActivatedPowerUps[i];
			powerUp.currentValue = 0;
			powerUp.UpdateProgressImage();
			powerUp.isActive = false;
			DeactivateMyPowerUp(powerUp);
		}
		UIHelpScript.instance.RemoveHand(2);
		UIHelpScript.instance.RemoveHand(3);
		if (forced) {
			PlayerData.DeactivateAllPowerUps();
		}
		// Logged as a check: the loop above should leave the list empty.
		if (myActivatedPowerUps.Count > 0) {
			Debug.Log("MY activated power ups are above zero");
		}
	}

	//Deactivate opponent power up
	public void DeactivateAllOpponentPowerUps () {
		// Backwards for the same reason as above: DeactivateOpponentPowerUp removes each entry.
		PowerUp powerUp;
		for (int i = opponentActivatedPowerUps.Count - 1; i >= 0; i--) {
			powerUp = opponentActivatedPowerUps[i];
			powerUp.currentValue = 0;
			powerUp.UpdateProgressImage();
			powerUp.isActive = false;
			DeactivateOpponentPowerUp(powerUp);
		}
		if (opponentActivatedPowerUps.Count > 0) {
			Debug.Log("Opponent activated power ups are above zero");
		}
	}

	/// <summary>
	/// Grants a random power-up to the local player (Multiplayer) or to an AI opponent, holding at
	/// most two. Types already held are excluded, the oldest entry (last index) is dropped when two
	/// are held, and the new one goes to index 0. For example, [Magnet, Radar] excludes both, drops
	/// Radar and becomes [New, Magnet].
	/// </summary>
	public void ActivateRandomPowerUp (PlayerType playerType) {
		if (playerType == PlayerType.Multiplayer) {
			//Negate same type power up
			List<PowerUpType> excludes = null;
			if  (myActivatedPowerUps.Count > 0) {
				excludes = new List<PowerUpType>();
				int myActivatedPowerUpsCount = myActivatedPowerUps.Count;
				for (int i = 0; i < myActivatedPowerUpsCount; i++) {
					excludes.Add(myActivatedPowerUps[i].type);
				}
				if (myActivatedPowerUps.Count > 1) {
					DeactivateMyPowerUp(myActivatedPowerUps[myActivatedPowerUps.Count - 1]);
				}
			}

			//Actiavte random on
			PowerUp powerUp = PlayerData.GetOneRandomPowerUp(excludes, true);
			// Inserted at index 0 before activation so ApplyPowerUpImages binds it to slot 0.
			myActivatedPowerUps.Insert(0, powerUp);
			ActivateMyPowerUp(powerUp);
			UpdateAllPowerUpImages();

			// Only a networked opponent is told the type and level. An AI game stays local.
			if (!myDrone.isAgainstAI) {
				CommunicationScript.instance.SendMessage( NetworkCommand.DuelUpdate, 
					new DuelUpdate {
										context = DuelUpdateContext.ActivatePowerUp,
										powerUpType = (byte)powerUp.type,
										powerUpLevel = (byte)powerUp.currentLevel
									} );
			}
		}else if (playerType == PlayerType.AI){
			//Negate same type power up
			List<PowerUpType> excludes = null;
			if (opponentActivatedPowerUps.Count > 0) {
				excludes = new List<PowerUpType>();
				int opponentActivatedPowerUpsCount = opponentActivatedPowerUps.Count;
				for (int i = 0; i < opponentActivatedPowerUpsCount; i++) {
					excludes.Add(opponentActivatedPowerUps[i].type);
				}
				if (opponentActivatedPowerUps.Count > 1) {
					DeactivateOpponentPowerUp((byte)opponentActivatedPowerUps[opponentActivatedPowerUps.Count - 1].type);
				}
			}

			//Actiavte random on
			PowerUp powerUp = PlayerData.GetOneRandomPowerUp(excludes, false);
			opponentActivatedPowerUps.Insert(0, powerUp);
			ActivateOpponentPowerUp(powerUp);
			UpdateAllPowerUpImages();
		}
		
	}

	/// <summary>
	/// Like ActivateRandomPowerUp but with a chosen type. The oldest entry is still dropped first,
	/// and the call then returns without granting anything if that type was already held.
	/// </summary>
	public void ActivateTutorialPowerUp (PlayerType playerType, PowerUpType powerUpType, byte level = 0) {
		if (playerType == PlayerType.Multiplayer) {
			//Negate same type power up
			List<PowerUpType> excludes = null;
			if  (myActivatedPowerUps.Count > 0) {
				excludes = new List<PowerUpType>();
				int myActivatedPowerUpsCount = myActivatedPowerUps.Count;
				for (int i = 0; i < myActivatedPowerUpsCount; i++) {
					excludes.Add(myActivatedPowerUps[i].type);
				}
				if (myActivatedPowerUps.Count > 1) {
					DeactivateMyPowerUp(myActivatedPowerUps[myActivatedPowerUps.Count - 1]);
				}
				Debug.Log("excludes : " + excludes.Count);
				if (excludes.Contains(powerUpType)) {
					return;
				}
			}
			

			// Uses the shared PlayerData instance for this type, with its level forced to 0.
			PowerUp powerUp = PlayerData.AllPowerUps[(int)powerUpType];
			powerUp.currentLevel = 0;
			myActivatedPowerUps.Insert(0, powerUp);
			ActivateMyPowerUp(powerUp);
			UpdateAllPowerUpImages();

			//Do the trick to trigger rocket hint
			if (PlayerData.TutorialState == 1) {
				if (TutorialScript.instance.tutorialSubStage == 1) {
					TutorialScript.instance.tutorialSubStage = 2;
					TutorialScript.instance.EnableRocketHint();
				}
			}

		}else if (playerType == PlayerType.AI){
			//Negate same type power up
			List<PowerUpType> excludes = null;
			if (opponentActivatedPowerUps.Count > 0) {
				excludes = new List<PowerUpType>();
				int opponentActivatedPowerUpsCount = opponentActivatedPowerUps.Count;
				for (int i = 0; i < opponentActivatedPowerUpsCount; i++) {
					excludes.Add(opponentActivatedPowerUps[i].type);
				}
				if (opponentActivatedPowerUps.Count > 1) {
					DeactivateOpponentPowerUp((byte)opponentActivatedPowerUps[opponentActivatedPowerUps.Count - 1].type);
				}
				if (excludes.Contains(powerUpType)) {
					return;
				}
			}

			PowerUp powerUp = new PowerUp();
			powerUp.InitPowerUp(powerUpType, level);
			opponentActivatedPowerUps.Insert(0, powerUp);
			ActivateOpponentPowerUp(powerUp);
			UpdateAllPowerUpImages();
		}
	}

	//Touch input collider control for stunt, portal and such
	void UpdateTouchControls () {
		// In the editor, a left mouse click stands in for a touch. On device, every touch that
		// began this frame is processed, so several can be handled at once.
		if (Application.isEditor) {
			if (Input.GetMouseButtonDown(0)) {
				ProcessScreenTouch(Input.mousePosition);
			}
		}else if (Input.touchCount > 0){
			for (int i = 0; i < Input.touchCount; i++) {
				if (Input.GetTouch(i).phase == TouchPhase.Began) {
					ProcessScreenTouch(Input.GetTouch(i).position);
				}
			}
		}
	}

	//Process collider Touch input
	void ProcessScreenTouch (Vector2 position) {
		// A zero direction turns the raycast into a point query at the touched world position,
		// limited to the three layers in raycastMask.
		RaycastHit2D hit = Physics2D.Raycast((Vector3)Camera.main.ScreenToWorldPoint(position), Vector2.zero, 20, raycastMask);
		
		if (hit.collider != null) {
			if (hasStunt && hit.collider.name == "StuntTarget") {
				StunOpponentDrone();
				if (PlayerData.TutorialState == 1) {
					if (TutorialScript.instance.tutorialSubStage == 0) {
						TutorialScript.instance.EnableBubbleOne();
					}else if (TutorialScript.instance.tutorialSubStage == 3){
						TutorialScript.instance.EnableBubbleTwo();
					}
				}
			}else if(hit.collider.name == "PortalTarget"){
				// Tapping the portal target toggles the portal map view.
				OnPortalJumpMapView();
			}else if(hit.collider.name.Contains("EnemyPortal")){
				// Portal taps are ignored while the camera is still zooming.
				if (!isCameraZooming) {
					MoveEnemyPlayerViaPortal(opponentDrone, hit.collider.transform.position);
				}
			}else if(hit.collider.name.Contains("Portal")){
				if (!isCameraZooming) {
					MovePlayerViaPortal(myDrone, hit.collider.transform.position);
				}
			}else if(hit.collider.name == "Rocket"){
				// The rocket collider sits on a child, so the RocketScript is fetched from its
				// parent.
				hit.collider.transform.parent.GetComponent<RocketScript>().PrematureExplosion();
				PlayerData.IsRocketNeutralizeHandActive = false;
				LevelManagerScript.instance.ShowMessage("Missile stopped!", 1f, 0f, false);
			}
		}

	}

	/// <summary>
	/// Hides every opponent sprite renderer found at first use, any crate it carries (crate id 255
	/// is skipped) and its jet particles.
	/// </summary>
	public void ActivateOpponentCamouflage () {
		Debug.Log("ActivateOpponentCamouflage");
		if (opponentSpriteRenderers == null) {
			opponentSpriteRenderers =  opponentDrone.GetComponentsInChildren<SpriteRenderer>(true);
		}

		int length = opponentSpriteRenderers.Length;
		for (int i = 0; i < length; i++) {
			if (opponentSpriteRenderers[i] != null) {
				opponentSpriteRenderers[i].enabled = false;
			}
		}

		// The crate is not a child of the drone, so it is hidden separately through the level's
		// crate list.
		if (opponentDrone.hasCrateAttached && opponentDrone.hookScript.attachedCrateId != 255) {
			Debug.Log("hide crate");
			LevelManagerScript.instance.levelCrates[opponentDrone.hookScript.attachedCrateId].GetComponentInChildren<SpriteRenderer>().enabled = false;
		}

		if (opponentDrone.jetParticles != null) {
			length = opponentDrone.jetParticles.Length;
			for (int i = 0; i < length; i++) {
				opponentDrone.jetParticles[i].Stop();
			}
		}
		opponentIsUsingCamouflage = true;
	}

	/// <summary>
	/// Exact reverse of ActivateOpponentCamouflage, using the same cached renderers.
	/// </summary>
	public void DeactivateOpponentCamouflage () {
		if (opponentSpriteRenderers == null) {
			opponentSpriteRenderers =  opponentDrone.GetComponentsInChildren<SpriteRenderer>(true);
		}

		int length = opponentSpriteRenderers.Length;
		for (int i = 0; i < length; i++) {
			if (opponentSpriteRenderers[i] != null) {
				opponentSpriteRenderers[i].enabled = true;
			}
		}

		if (opponentDrone.hasCrateAttached && opponentDrone.hookScript.attachedCrateId != 255) {
			Debug.Log("show crate");
			LevelManagerScript.instance.levelCrates[opponentDrone.hookScript.attachedCrateId].GetComponentInChildren<SpriteRenderer>().enabled = true;
		}

		if (opponentDrone.jetParticles != null) {
			length = opponentDrone.jetParticles.Length;
			for (int i = 0; i < length; i++) {
				opponentDrone.jetParticles[i].Play();
			}
		}
		opponentIsUsingCamouflage = false;
	}

	/// <summary>
	/// Briefly reveals a camouflaged opponent. It does nothing if camouflage was never shown, since
	/// the renderer cache would still be empty.
	/// </summary>
	public void FlashOpponentCamouflageIfActive () {
		if (!opponentIsUsingCamouflage || opponentSpriteRenderers == null) {
			return;
		}
		StartCoroutine(FlashOpponentCamouflage());
	}

	IEnumerator FlashOpponentCamouflage () {
		DeactivateOpponentCamouflage();
		if (GetOpponentActivePowerUp(PowerUpType.ForceField) != null) {
			opponentDrone.ToggleForceField(true);	
		}
		// The opponent is revealed for half a second, then hidden again while its camouflage
		// lasts and my radar is off.
		yield return new WaitForSeconds(0.5f);
		// Stops here if camouflage ended or the local Radar was turned on during the half second,
		// so the opponent stays visible.
		if (GetOpponentActivePowerUp(PowerUpType.Camouflage) == null || PlayerData.RadarPowerUP.isActive) {
			yield break;
		}
		if (GetOpponentActivePowerUp(PowerUpType.ForceField) != null) {
			opponentDrone.ToggleForceField(false);	
		}
		ActivateOpponentCamouflage();
	}

	//Stun opponent
	public void StunOpponentDrone () {
		// Spends one local stun charge, tells a networked opponent, and hides the stun target
		// until StopPowerUpOnOpponent reports the stun is over.
		PowerUp stunPowerUp = PlayerData.StunPowerUp;
		stunPowerUp.currentValue--;
		stunPowerUp.UpdateProgressImage();
		stunPowerUp.isActive = stunPowerUp.currentValue > 0;

		//Send message to opponent
		if (LevelManagerScript.instance.opponentDrone.playerType == PlayerType.Opponent) {
			CommunicationScript.instance.SendMessage( NetworkCommand.DuelUpdate, 
				new DuelUpdate { context = DuelUpdateContext.UsePowerUp, powerUpType = (byte)PowerUpType.Stun } );
		}

		// On the last charge the power-up is removed, which also hides the target and hand. The
		// stun itself is still applied below.
		if (!stunPowerUp.isActive) {
			DeactivateMyPowerUp(stunPowerUp);
		}else{
			if (PlayerData.IsStunHandActive && opponentStunHand != null) {
				opponentStunHand.SetActive(false);
			}
			opponentStuntTarget.SetActive(false);
		}
		
		opponentDrone.Stun();
	}

	//Stun my drone
	public void StunMyDrone () {
		// The local drone is only stunned if the opponent holds an active Stun. An AI opponent's
		// last charge also removes its power-up.
		PowerUp opponentStun = GetOpponentActivePowerUp(PowerUpType.Stun);
		if (opponentStun != null) {
			opponentStun.currentValue--;
			opponentStun.UpdateProgressImage();
			if (opponentDrone.playerType == PlayerType.AI) {
				opponentStun.isActive = opponentStun.currentValue > 0;
				if (!opponentStun.isActive) {
					DeactivateOpponentPowerUp(opponentStun);
				}
			}

			myDrone.Stun();
		}
	}

	/// <summary>
	/// Waits until the end of the frame before reading the slot image position for the portal
	/// tutorial hand, index 2.
	/// </summary>
	IEnumerator EnablePortalJump () {
		if (PlayerData.IsPortalHandActive) {
			yield return new WaitForEndOfFrame();
			UIHelpScript.instance.ShowStaticHand(PlayerData.PortalJumpPowerUp.imgCurrentValue.transform.position, 2, -1f);
		}
	}

	/// <summary>
	/// Same for the enemy-teleport hand, index 3.
	/// </summary>
	IEnumerator EnableEnemyPortalJump () {
		if (PlayerData.IsEnemyMapPortalHandActive) {
			yield return new WaitForEndOfFrame();
			UIHelpScript.instance.ShowStaticHand(PlayerData.EnemyTeleportPowerUp.imgCurrentValue.transform.position, 3, -1f);
		}
	}
	/// <summary>
	/// Toggles between the normal view and the zoomed-out portal map, based on the current camera
	/// size. Above camMinSize it zooms back to the local drone, hides portals and stops hovering.
	/// Otherwise it zooms out on the map centre, hides the HUD, shows portals and keeps the drone
	/// hovering.
	/// </summary>
	public void OnPortalJumpMapView () {
		isCameraPortalIdleing = false;
		if (mainCam.orthographicSize > camMinSize) {
			LevelManagerScript.instance.ShowALLHUD();
			myPortalsParent.SetActive(false);

			cameraScript.helicopter = myDrone.transform;
			isCameraZooming = true;
			cameraZoomTargetSize = camMinSize;
			if (mapPortalHand != null) {
				Destroy(mapPortalHand);
			}
			myDrone.StopHoverDrone();
		}else{
			myPortalsParent.SetActive(true);

			LevelManagerScript.instance.HideALLHUD();
			cameraScript.helicopter = portalJumpMapCenter;
			isCameraZooming = true;
			cameraZoomTargetSize = camMaxSize;
			// The map tutorial hand is shown only once. Its flag is cleared right away, and later
			// openings destroy the hand.
			if (PlayerData.IsMapPortalHandActive) {
				PlayerData.IsMapPortalHandActive = false;
				mapPortalHand.SetActive(true);
			}else if (mapPortalHand != null) {
				Destroy(mapPortalHand);
			}
			myDrone.StartHoverDrone();
		}
	}

	/// <summary>
	/// Same toggle for the enemy-teleport map, with the camera follow speed halved during the zoom.
	/// UpdatePortalZoom restores it to 1.
	/// </summary>
	public void OnPortalEnemyJumpMapView () {
		isCameraPortalIdleing = false;
		if (mainCam.orthographicSize > camMinSize) {
			enemyPortalsParent.SetActive(false);
			LevelManagerScript.instance.ShowALLHUD();
			cameraScript.camSpeedMultiplier = 0.5f;
			cameraScript.helicopter = myDrone.transform;
			isCameraZooming = true;
			cameraZoomTargetSize = camMinSize;
			if (enemyMapPortalHand != null) {
				Destroy(enemyMapPortalHand);
			}
			myDrone.StopHoverDrone();
		}else{
			enemyPortalsParent.SetActive(true);
			LevelManagerScript.instance.HideALLHUD();
			cameraScript.camSpeedMultiplier = 0.5f;
			cameraScript.helicopter = portalJumpMapCenter;
			isCameraZooming = true;
			cameraZoomTargetSize = camMaxSize;
			if (PlayerData.IsEnemyMapPortalHandActive) {
				PlayerData.IsEnemyMapPortalHandActive = false;
				if (enemyMapPortalHand != null) {
					enemyMapPortalHand.SetActive(true);
				}
			}else if (enemyMapPortalHand != null) {
				Destroy(enemyMapPortalHand);
			}
			myDrone.StartHoverDrone();
		}
	}

	//Update portal jump zoom animation
	void UpdatePortalZoom () {
		// SmoothDamp eases the camera size toward the target in about portalJumpCameraMovingTime
		// (0.25 s), carrying its velocity between frames in portalJumpCameraSpeed.
		if (!isCameraZooming)
			return;
		mainCam.orthographicSize = Mathf.SmoothDamp(mainCam.orthographicSize, cameraZoomTargetSize, ref portalJumpCameraSpeed, portalJumpCameraMovingTime);

		// Within 0.1 of the target, the size snaps to the exact value and the zoom ends. If it
		// ended zoomed out, the 4-second idle countdown begins.
		if (Mathf.Abs(mainCam.orthographicSize - cameraZoomTargetSize) < 0.1f) {
			mainCam.orthographicSize = cameraZoomTargetSize;
			isCameraZooming = false;
			cameraScript.camSpeedMultiplier = 1;
			if (mainCam.orthographicSize > camMinSize) {
				portalIdleCameraTimer = portalIdleCameraTime;
				isCameraPortalIdleing = true;
			}
		}

	}

	//To return back to own drone view
	void UpdatePortalIdleTimer () {
		// After the countdown, whichever map is open is toggled. The toggle sees a size above
		// camMinSize and zooms back to the local drone.
		if (!isCameraPortalIdleing)
			return;

		portalIdleCameraTimer -= Time.deltaTime;

		if (portalIdleCameraTimer <= 0) {
			if (enemyPortalsParent.activeSelf) {
				OnPortalEnemyJumpMapView();
			}else{
				OnPortalJumpMapView();
			}
			isCameraPortalIdleing = false;
		}
	}
	/// <summary>
	/// Moves a drone through a portal and spends a charge. A Multiplayer drone is the local player,
	/// whose charge is spent and whose destination is sent to a networked peer. Any other drone is
	/// the opponent, whose charge is spent locally and expires only if it is an AI.
	/// </summary>
	public void MovePlayerViaPortal (ControlScript drone, Vector2 destinationCoordinates) {
		//P's own power up so deactivate it.
		if (drone.playerType == PlayerType.Multiplayer) {
			PowerUp portalJumPowerUp = PlayerData.PortalJumpPowerUp;
			portalJumPowerUp.currentValue--;
			portalJumPowerUp.UpdateProgressImage();
			portalJumPowerUp.isActive = portalJumPowerUp.currentValue > 0;
			if (!portalJumPowerUp.isActive) {
				DeactivateMyPowerUp(portalJumPowerUp);
			}

			if (!drone.isAgainstAI) {
				CommunicationScript.instance.SendMessage( NetworkCommand.DuelUpdate, 
					new DuelUpdate
						{
							context = DuelUpdateContext.UsePowerUp, 
							powerUpType = (byte)PowerUpType.PortalJump,
							portalDestinationX = destinationCoordinates.x,
							portalDestinationY = destinationCoordinates.y,
						} );
			}

			
		}else{//Opponent's power up so deactivate it only go animate the movement.
			PowerUp opponentPortalJump = GetOpponentActivePowerUp(PowerUpType.PortalJump);
			if (opponentPortalJump != null) {
				opponentPortalJump.currentValue--;
				opponentPortalJump.UpdateProgressImage();
				if (opponentDrone.playerType == PlayerType.AI) {
					opponentPortalJump.isActive = opponentPortalJump.currentValue > 0;
					if (!opponentPortalJump.isActive) {
						DeactivateOpponentPowerUp(opponentPortalJump);
					}
				}
			}
		}
		StartCoroutine(PortalMovePlayer(destinationCoordinates, drone));
	}
	/// <summary>
	/// Here drone is the drone being moved. If it is the local drone, the opponent used
	/// EnemyTeleport on it. Otherwise the local player is teleporting the opponent, so the local
	/// charge is spent and the destination sent.
	/// </summary>
	public void MoveEnemyPlayerViaPortal (ControlScript drone, Vector2 destinationCoordinates) {
		if (drone.playerType == PlayerType.Multiplayer) {
			PowerUp opponentTeleport = GetOpponentActivePowerUp(PowerUpType.EnemyTeleport);
			if (opponentTeleport != null) {
				opponentTeleport.currentValue--;
				opponentTeleport.UpdateProgressImage();
				if (opponentDrone.playerType == PlayerType.AI) {
					opponentTeleport.isActive = opponentTeleport.currentValue > 0;
					if (!opponentTeleport.isActive) {
						DeactivateOpponentPowerUp(opponentTeleport);
					}
				}
			}
			
		}else{
			PowerUp myEnemyTeleport = PlayerData.EnemyTeleportPowerUp;
			myEnemyTeleport.currentValue--;
			myEnemyTeleport.UpdateProgressImage();
			myEnemyTeleport.isActive = myEnemyTeleport.currentValue > 0;
			if (!myEnemyTeleport.isActive) {
				DeactivateMyPowerUp(myEnemyTeleport);
			}

			if (!drone.isAgainstAI) {
				CommunicationScript.instance.SendMessage( NetworkCommand.DuelUpdate, 
					new DuelUpdate
						{
							context = DuelUpdateContext.UsePowerUp, 
							powerUpType = (byte)PowerUpType.EnemyTeleport,
							portalDestinationX = destinationCoordinates.x,
							portalDestinationY = destinationCoordinates.y,
						} );
			}
		}
		StartCoroutine(EnemyPortalMovePlayer(destinationCoordinates, drone));
	}

	/// <summary>
	/// Hides and freezes the drone and temporarily parents any carried crate to it so the crate
	/// travels along. After three end-of-frame waits it places the drone at the destination, then
	/// restores the crate's parent and physics.
	/// </summary>
	IEnumerator PortalMovePlayer (Vector2 portalCoordinates, ControlScript drone) {
		AudioManager.PlaySound(Sounds.TeleportPowerUp, 1.0f);
		drone.ActivateParticlePowerUp(null, GetFreePowerUpParticle(PowerUpType.PortalJump));
		drone.isMovingViaPortal = true;
		drone.attachedRigidbody.angularVelocity = 0;
		drone.attachedRigidbody.velocity = Vector2.zero;
		drone.attachedRigidbody.Sleep();
		drone.gameObject.SetActive(false);
		
		Transform originalParent = null;
		if (drone.hasCrateAttached) {
			originalParent = drone.hookScript.attachedCrate.transform.parent;
			drone.hookScript.attachedCrate.transform.SetParent(drone.transform);
		}

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		drone.transform.position = portalCoordinates;
		drone.gameObject.SetActive(true);

		// Only the local player's jump came from the map view, so only that jump closes it.
		if (drone.playerType == PlayerType.Multiplayer) {
			OnPortalJumpMapView();
		}
		if (drone.hasCrateAttached) {
			drone.hookScript.attachedCrate.transform.SetParent(originalParent);
		}
		drone.attachedRigidbody.WakeUp();
		drone.attachedRigidbody.angularVelocity = 0;
		drone.attachedRigidbody.velocity = Vector2.zero;
		drone.isMovingViaPortal = false;
		if (drone.playerType == PlayerType.AI) {
			// Lets the AI navigator know its drone was moved.
			drone.aiNav.JustTeleported();
		}
		drone.ActivateParticlePowerUp(null, GetFreePowerUpParticle(PowerUpType.PortalJump));
	}

	/// <summary>
	/// Same as PortalMovePlayer but with enemy-teleport particles. The enemy map closes when the
	/// moved drone is not the local one, which is the case when the local player teleported the
	/// opponent.
	/// </summary>
	IEnumerator EnemyPortalMovePlayer (Vector2 portalCoordinates, ControlScript drone) {
		AudioManager.PlaySound(Sounds.TeleportPowerUp, 1.0f);
		drone.ActivateParticlePowerUp(null, GetFreePowerUpParticle(PowerUpType.EnemyTeleport));
		drone.isMovingViaPortal = true;
		drone.attachedRigidbody.angularVelocity = 0;
		drone.attachedRigidbody.velocity = Vector2.zero;
		drone.attachedRigidbody.Sleep();
		drone.gameObject.SetActive(false);
		
		Transform originalParent = null;
		if (drone.hasCrateAttached) {
			originalParent = drone.hookScript.attachedCrate.transform.parent;
			drone.hookScript.attachedCrate.transform.SetParent(drone.transform);
		}

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		drone.transform.position = portalCoordinates;
		drone.gameObject.SetActive(true);

		if (drone.playerType != PlayerType.Multiplayer) {
			OnPortalEnemyJumpMapView();
		}
		if (drone.hasCrateAttached) {
			drone.hookScript.attachedCrate.transform.SetParent(originalParent);
		}
		drone.attachedRigidbody.WakeUp();
		drone.attachedRigidbody.angularVelocity = 0;
		drone.attachedRigidbody.velocity = Vector2.zero;
		drone.isMovingViaPortal = false;
		if (drone.playerType == PlayerType.AI) {
			drone.aiNav.JustTeleported();
		}
		drone.ActivateParticlePowerUp(null, GetFreePowerUpParticle(PowerUpType.EnemyTeleport));
	}

	/// <summary>
	/// The portal tutorial hand is retired permanently on the first tap.
	/// </summary>
	void PortalJumpClickAction () {
		Debug.Log("Remove portal hand");
		PlayerData.IsPortalHandActive = false;
		UIHelpScript.instance.RemoveHand(2);
		OnPortalJumpMapView();
	}

	/// <summary>
	/// Spends one bomb charge and plants at the local drone's position. The last charge removes the
	/// power-up before the bomb is planted.
	/// </summary>
	void BombClickAction () {
		PowerUp bombPowerUp = PlayerData.BombPowerUp;
		bombPowerUp.currentValue--;
		bombPowerUp.UpdateProgressImage();
		bombPowerUp.isActive = bombPowerUp.currentValue > 0;
		if (!bombPowerUp.isActive) {
			DeactivateMyPowerUp(bombPowerUp);
		}
		PlantTNTBomb(PlayerType.Multiplayer);
		LevelManagerScript.instance.ShowMessage("Get out!", 2, 0);
	}

	/// <summary>
	/// Fires only when both drones are on screen and a rocket lock is showing. The peer is told
	/// before the local charge is spent.
	/// </summary>
	void RocketClickAction () {
		if (!LevelManagerScript.AreBothPlayerOnScreen) {
			LevelManagerScript.instance.ShowMessage("Target out of range.", 1f, 0f, true);
				return;
		}
		if (rocketTarget == null || !rocketLock.gameObject.activeSelf) {
			LevelManagerScript.instance.ShowMessage("Unable to lock target.", 1f, 0f, true);
			return;
		}
		if (!myDrone.isAgainstAI) {
			CommunicationScript.instance.SendMessage( NetworkCommand.DuelUpdate, 
			new DuelUpdate { context = DuelUpdateContext.UsePowerUp, powerUpType = (byte)PowerUpType.Rocket } );
		}
		
		PowerUp rocketPowerUp = PlayerData.RocketPowerUp;
		rocketPowerUp.currentValue--;
		rocketPowerUp.UpdateProgressImage();
		rocketPowerUp.isActive = rocketPowerUp.currentValue > 0;
		if (!rocketPowerUp.isActive) {
			DeactivateMyPowerUp(rocketPowerUp);
		}
		myDrone.LaunchRocketToOpponent();

		// During tutorial sub-stage 2, firing spawns the next tutorial power-up.
		if (PlayerData.TutorialState == 1) {
			if (TutorialScript.instance.tutorialSubStage == 2) {
				LevelManagerScript.instance.GeneratePowerUp(TutorialScript.instance.powerUpSpawnPosition, TutorialScript.instance.powerUpId);
			}
		}

		if (PlayerData.IsRocketHandActive) {
			PlayerData.IsRocketHandActive = false;
			UIHelpScript.instance.RemoveHand(1);
		}
	}

	void EnemyPortalJumpAction () {
		PlayerData.IsEnemyMapPortalHandActive = false;
		UIHelpScript.instance.RemoveHand(3);
		OnPortalEnemyJumpMapView();
	}

	/// <summary>
	/// No charge is spent here. Each tap plays the sound, shoots one bullet and tells a networked
	/// peer.
	/// </summary>
	void MachineGunClickAction () {
		AudioManager.PlaySound(Sounds.MachineGun, 1.0f);
		myDrone.ShootBullet();

		if (!myDrone.isAgainstAI) {
			CommunicationScript.instance.SendMessage( NetworkCommand.DuelUpdate, 
			new DuelUpdate { context = DuelUpdateContext.UsePowerUp, powerUpType = (byte)PowerUpType.MachineGun } );
		}
	}

	/// <summary>
	/// Plants at the local drone's position for Multiplayer, otherwise at the opponent's.
	/// </summary>
	public void PlantTNTBomb (PlayerType playerType) {
		StartCoroutine(PlantTNTBomb(playerType == PlayerType.Multiplayer ? myDrone.transform.position : opponentDrone.transform.position, playerType));
	}

	public void ExplodeTNTBomb () {
		if (lastTNTToExplode == null) {
			Debug.Log("TNT to explode is null");
			return;
		}
		StartCoroutine(ExplodeTNT(lastTNTToExplode));
	}

	/// <summary>
	/// Counts down 3, 2, 1 on the bomb's text, one second each, then hides the bomb sprite. A local
	/// bomb is announced on placement and explodes right away with a second message. The opponent's
	/// bomb waits in lastTNTToExplode for ExplodeTNTBomb.
	/// </summary>
	IEnumerator PlantTNTBomb (Vector2 coordinates, PlayerType playerType) {
		if (playerType == PlayerType.Multiplayer) {
			CommunicationScript.instance.SendMessage( NetworkCommand.DuelUpdate, 
			new DuelUpdate { context = DuelUpdateContext.PlantTNT } );
		}
		GameObject bomb = (GameObject)Instantiate(tntPrefab, coordinates, Quaternion.identity);
		TextMesh textComponent = bomb.GetComponentInChildren<TextMesh>();
		for (int i = 3; i > 0; i--) {
			textComponent.text = i.ToString();
			yield return new WaitForSeconds(1f);
		}
			
		bomb.GetComponent<SpriteRenderer>().enabled = false;
		textComponent.text = string.Empty;

		if (playerType == PlayerType.Multiplayer) {
			CommunicationScript.instance.SendMessage( NetworkCommand.DuelUpdate, 
			new DuelUpdate { context = DuelUpdateContext.ExplodeTNT } );
			StartCoroutine(ExplodeTNT(bomb));
		}else{
			lastTNTToExplode = bomb;
		}
	}

	/// <summary>
	/// Child 1 of the bomb is enabled as the explosion, and the bomb object is destroyed three
	/// seconds later.
	/// </summary>
	IEnumerator ExplodeTNT (GameObject bomb) {
		bomb.transform.GetChild(1).gameObject.SetActive(true);
		yield return new WaitForSeconds(3f);
		Destroy(bomb);
	}

	/// <summary>
	/// Checks only the first two force fields and returns the first inactive one, or null when both
	/// are in use.
	/// </summary>
	GameObject GetFreeForceField () {
		int forceFieldsCount = 2;
		GameObject forceField;
		for (int i = 0; i < forceFieldsCount; i++) {
			forceField = forceFields[i];
			if (!forceField.activeSelf) {
				return forceField;
			}
		}
		Debug.Log("All force fields are taken!");
		return null;
	}


	/// <summary>
	/// LateUpdate moves the lock icon onto the target while rocketTarget is set.
	/// </summary>
	public void ActivateRocketLock (Transform target) {
		rocketTarget = target;
		rocketLock.gameObject.SetActive(true);
	}

	public void DeactivateRocketLock () {
		rocketLock.gameObject.SetActive(false);
		rocketTarget = null;
	}

	void UdpateRocketLock () {
		if (rocketTarget == null)
			return;
		rocketLock.position = rocketTarget.position;
	}

	/// <summary>
	/// While the power-up stays active, adds one health every 1.5 s, clamped to 0..11, but only
	/// once game rules apply to the drone. For example, health 11 stays 11.
	/// </summary>
	IEnumerator StartRepairDrone (ControlScript drone, PowerUp powerUp) {
		if (powerUp == null) {
			Debug.Log("Repair power up is null! : " + drone.playerType);
			yield break;
		}
		while (powerUp.isActive) {
			if (drone.areGameRulesApplied) {
				int droneHealth = drone.health + 1;
				droneHealth = Mathf.Clamp(droneHealth, 0, 11);
				drone.UpdateHealth(droneHealth);
				// The health fields are swapped because the receiver's local drone is this side's
				// opponent.
				if (drone.playerType == PlayerType.Multiplayer && !myDrone.isAgainstAI) {
					CommunicationScript.instance.SendMessage( NetworkCommand.DuelUpdate, 
						new DuelUpdate { 
										context = DuelUpdateContext.UsePowerUp, 
										powerUpType = (byte)PowerUpType.RepairDrones,
										healthMe = (byte)opponentDrone.health,
										healthOpponent = (byte)myDrone.health,
									 } );
				}
			}
			yield return new WaitForSeconds(1.5f);
		}
	}
	/// <summary>
	/// Deals one damage every 1.5 s while the power-up stays active, and reports both health values
	/// to a networked peer the same swapped way.
	/// </summary>
	IEnumerator StartDamageDrones (ControlScript drone, PowerUp powerUp) {
		if (powerUp == null) {
			Debug.Log("Repair power up is null! : " + drone.playerType);
			yield break;
		}
		while (powerUp.isActive) {
			if (drone.areGameRulesApplied) {
				drone.DealOneDamage();
				if (drone.playerType == PlayerType.Multiplayer && !myDrone.isAgainstAI) {
					CommunicationScript.instance.SendMessage( NetworkCommand.DuelUpdate, 
						new DuelUpdate { 
										context = DuelUpdateContext.UsePowerUp, 
										powerUpType = (byte)PowerUpType.DamageDrones,
										healthMe = (byte)opponentDrone.health,
										healthOpponent = (byte)myDrone.health,
									 } );
				}
			}
			yield return new WaitForSeconds(1.5f);
		}
	}

	void UpdateReverseControlIcon () {
		if (reverseControlTarget != null) {
			reverseControlIcon.position = reverseControlTarget.position;
		}
	}

	/// <summary>
	/// Collects the Rigidbody2D of each child of bulletsParent. It yields after indices 0, 5, 10
	/// and so on, so a 12-bullet pool fills over three frames.
	/// </summary>
	IEnumerator InitBulletPool () {
		int count = bulletsParent.childCount;
		bulletsPool = new Rigidbody2D[count];
		for (int i = 0; i < count; i++) {
			bulletsPool[i] = bulletsParent.GetChild(i).GetComponent<Rigidbody2D>();
			if (i % 5 == 0) {
				yield return new WaitForEndOfFrame();
			}
		}
	}

	/// <summary>
	/// Returns the first bullet whose GameObject is inactive, or null when every bullet is in use.
	/// </summary>
	public Rigidbody2D GetFreeBullet () {

		int length = bulletsPool.Length;
		Rigidbody2D bullet;
		for (int i = 0; i < length; i++) {
			bullet = bulletsPool[i];
			if (!bullet.gameObject.activeSelf) {
				return bullet;
			}
		}
		return null;
	}

	public void ActivateMachineGunLock (Transform target) {
		machineGunTarget = target;
		machineGunLock.gameObject.SetActive(true);
	}

	public void DeactivateMachineGunLock () {
		machineGunLock.gameObject.SetActive(false);
		machineGunTarget = null;
	}

	/// <summary>
	/// Keeps the machine-gun lock icon on its target while one is set.
	/// </summary>
	void UpdateMachineGunLock () {
		if (machineGunTarget == null)
			return;
		machineGunLock.position = machineGunTarget.position;
	}

	/// <summary>
	/// Only these ten types have particle pools. Any other type, such as Stun or Rocket, makes
	/// GetFreePowerUpParticle log and return null.
	/// </summary>
	void InitPowerUpsPartcilePool () {
		particlesPool.Add(PowerUpType.Health, healthPowerUps);
		particlesPool.Add(PowerUpType.Camouflage, camouflagePowerUps);
		particlesPool.Add(PowerUpType.Magnet, magnetPowerUps);
		particlesPool.Add(PowerUpType.PortalJump, portalJumpPowerUps);
		particlesPool.Add(PowerUpType.Overclock, overclockPowerUps);
		particlesPool.Add(PowerUpType.SlowDown, slowDownPowerUps);
		particlesPool.Add(PowerUpType.RepairDrones, reparDronesPowerUps);
		particlesPool.Add(PowerUpType.DamageDrones, damageDronesPowerUps);
		particlesPool.Add(PowerUpType.EnemyTeleport, enemTeleportPowerUps);
		particlesPool.Add(PowerUpType.Radar, radarRingsPowerUps);
	}
	/// <summary>
	/// Returns the first inactive particle system pooled for the type, or null if the type is not
	/// registered, its array is null or every entry is active.
	/// </summary>
	public ParticleSystem GetFreePowerUpParticle (PowerUpType type) {
		if (!particlesPool.ContainsKey(type)) {
			Debug.Log("Particle not found : " + type);
			return null;
		}
		ParticleSystem[] particles = particlesPool[type];
		if (particles == null) {
			Debug.Log("Particle array is null : " + type);
			return null;
		}
		int count = particles.Length;
		ParticleSystem particle;
		for (int i = 0; i < count; i++) {
			particle = particles[i];
			if (!particle.gameObject.activeSelf) {
				return particle;
			}
		}
		Debug.Log("No free particle found : " + type);
		return null;
	}

	/// <summary>
	/// Each hand is removed and redrawn at its slot's current position, because ApplyPowerUpImages
	/// may have moved the power-up to a different slot.
	/// </summary>
	void UpdateShowedPowerUpTutorialHands () {
		//Update portal tutorial hand
		if (PlayerData.IsPortalHandActive && PlayerData.PortalJumpPowerUp.isActive) {
			UIHelpScript.instance.RemoveHand(2);
			UIHelpScript.instance.ShowStaticHand(PlayerData.PortalJumpPowerUp.imgCurrentValue.transform.position, 2, -1f);
		}else{
			UIHelpScript.instance.RemoveHand(2);
		}
		//Update teleport different view tutorial
		if (PlayerData.IsEnemyMapPortalHandActive && PlayerData.EnemyTeleportPowerUp.isActive) {
			UIHelpScript.instance.RemoveHand(3);
			UIHelpScript.instance.ShowStaticHand(PlayerData.EnemyTeleportPowerUp.imgCurrentValue.transform.position, 3, -1f);
		}else{
			UIHelpScript.instance.RemoveHand(3);
		}
	}

	/// <summary>
	/// Checked only every tenth frame. It keeps the rocket lock in step with whether both drones
	/// are on screen, but leaves it alone while a camouflaged opponent cannot be seen.
	/// </summary>
	void UpdateRocketPowerUp () {
		if (Time.frameCount % 10 != 0)
			return;
		if (!PlayerData.RocketPowerUp.isActive)
			return;
		if (GetOpponentActivePowerUp(PowerUpType.Camouflage) != null && !PlayerData.RadarPowerUP.isActive) {
			return;
		}
		if (LevelManagerScript.AreBothPlayerOnScreen && !rocketLock.gameObject.activeSelf) {
			ActivateRocketLock(opponentDrone.transform);
		}else if(!LevelManagerScript.AreBothPlayerOnScreen && rocketLock.gameObject.activeSelf) {
			DeactivateRocketLock();
		}
	}

	/// <summary>
	/// Follows the target while both the hand and its target are active. The hand is hidden as soon
	/// as the target is gone or inactive.
	/// </summary>
	void UpdateOpponentRocketHand () {
		if (opponentRocketHand == null)
			return;
		if (!opponentRocketHand.gameObject.activeSelf)
			return;
		if (opponentRocketHandTarget == null) {
			if (opponentRocketHand.gameObject.activeSelf) {
				opponentRocketHand.gameObject.SetActive(false);
			}
			return;
		}
		if (!opponentRocketHandTarget.gameObject.activeSelf && opponentRocketHand.gameObject.activeSelf) {
			opponentRocketHand.gameObject.SetActive(false);
			return;
		}
		opponentRocketHand.transform.position = opponentRocketHandTarget.transform.position;
	}

	/// <summary>
	/// Ignored when either the target or the hand object is missing.
	/// </summary>
	public void ActivateOpponentRocketHand(Transform target){
		if (target == null) 
			return;
		if (opponentRocketHand == null)
			return;
		opponentRocketHandTarget = target;
		opponentRocketHand.gameObject.SetActive(true);
	}
}
