/*
 * Runs one duel scene. Awake computes the drone clamp rectangle, indexes the scene's crates and
 * shows the loading screen. In tutorial state 1 it starts an AI match at once; otherwise the scene
 * waits until ApplyGameRules or ApplyGameRulesWithAI picks which of the two drones is the local
 * one. From then on a coroutine ticks once a second to drive the clock, stun updates and respawn
 * countdowns. Only the side whose CommunicationScript.instance.isLeader is true spawns items,
 * broadcasts moving crates and decides when the duel ends. Incoming handlers (damage, crate pickup
 * and delivery, collectables) update the opponent drone and call CheckDuelEnd. An ending flows
 * through DuelOverDelay into ShowGameOverMenu, which settles rank and stats, then to the menu
 * scene or the victory toolbox.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class LevelManagerScript : MonoBehaviour
{
    /// <summary>
    /// True only when the opponent drone's viewport position lies strictly inside 0..1 on both
    /// axes; a point exactly on an edge, such as x = 1.0, counts as off screen. It reads instance
    /// and opponentDrone, so it can only be used after Awake has run and the rules have picked the
    /// opponent.
    /// </summary>
    public static bool AreBothPlayerOnScreen
    {
        get
        {
            Vector2 viewPos = instance.cameraScript.cam.WorldToViewportPoint(instance.opponentDrone.transform.position);
			return (viewPos.x < 1 && viewPos.x > 0 && viewPos.y < 1 && viewPos.y > 0);
        }
    }

    /// <summary>
    /// Assigned in Awake after the login redirect check, so when Awake sends the player to the menu
    /// scene this stays unset for that scene.
    /// </summary>
    public static LevelManagerScript instance;

    public CameraScript cameraScript;
    /// <summary>
    /// Only indices 0 and 1 are used: the local drone is at gameRules.myDrone and the opponent at 1
    /// minus that. spawnParticles, levelCrateZones and suddenDeathEvents are indexed the same way
    /// and must be ordered to match.
    /// </summary>
    public ControlScript[] drones;
    public ParticleSystem[] spawnParticles;
    public ControlScript myDrone;
    public ControlScript opponentDrone;
    public Text txtTimer;
    public GameObject timerParent;
    public GameObject btnForfit;
    public Image imgTimer;
    /// <summary>
    /// Both are bytes, so the clock holds at most 255 seconds. UpdateTimer shows them as
    /// minutes:seconds, so the default 150 reads "2:30".
    /// </summary>
    public byte timer, duelTime = 150;
    public GameObject btnPause, LeftHUD, RightHUD, GameOveMenu, confetti;
    public Text txtResolution;
    public Sprite winIcon;
    public Sprite looseIcon;
    public Image imgStatusIcon;
    public GameObject pauseMenu;

    [System.NonSerialized]
    public float clampMinX, clampMaxX, clampMinY, clampMaxY;
    public GameObject heliClampZone;
    public GameObject[] levelCollectables;

    //Crates spawning
    private int currentCrateId = 0;
    public GameObject cratePrefab;
    public Transform levelCratesParent;
    public GameObject respawnCratePrefab;
	public CrateZoneScript[] levelCrateZones;
    public int crateSpawnTimeMin = 40;
    public int crateSpawnTimeMax = 50;
    /// <summary>
    /// Crates keyed by the number after the underscore in their object name. Spawn and move
    /// messages carry the id as a byte.
    /// </summary>
    public Dictionary<int, Rigidbody2D> levelCrates = new Dictionary<int, Rigidbody2D>();
    /// <summary>
    /// Pending crate respawns. UpdateCrateSpawn counts them down once a second and removes each one
    /// when its crate appears.
    /// </summary>
    public List<SpawnInfo> spawningCrates = new List<SpawnInfo>();

    //Power Up spawning
    private int currentPowerUpId = 0;
    public GameObject powerUpPrefab;
    public GameObject respawnPowerUpPrefab;
    public Transform levelPowerUpsParent;
    public int powerUpSpawnTimeMin = 40;
    public int powerUpSpawnTimeMax = 50;
    /// <summary>
    /// Power-ups keyed by the numeric suffix of their name. GeneratePowerUp and RemovePowerUp keep
    /// this in step with the objects under levelPowerUpsParent.
    /// </summary>
    public Dictionary<int, Transform> levelPowerUps = new Dictionary<int, Transform>();
    /// <summary>
    /// Effect prefab placed at the spot of every crate or power-up spawn.
    /// </summary>
    public GameObject collectableSpawnPfb;
    public List<SpawnInfo> spawningPowerUps = new List<SpawnInfo>();

    //Moving Crates
    [System.NonSerialized]
    public List<byte> movingCrates = new List<byte>();
    /// <summary>
    /// Reusable buffer. UpdateMovingCrates clears and refills it each frame before sending it.
    /// </summary>
    public List<MovingCrateInfo> movingCratesSendList = new List<MovingCrateInfo>();
    /// <summary>
    /// Compared with the squared speed, so crates slower than about 0.316 units per second (the
    /// square root of 0.1) drop out of syncing.
    /// </summary>
    private float movingCrateVelocityThreshold = 0.1f;

    public Dictionary<ushort, GameObject> activeRockets = new Dictionary<ushort, GameObject>();
    public ushort currentRocketId = 2;

    /// <summary>
    /// One flag per entry of levelCollectables, allocated in Awake with the same length.
    /// </summary>
    public bool[] collectedBatteries;

    public GameObject polyNav;
    public EndDuelType duelEndType;
    /// <summary>
    /// isGameOver stops both timer loops once StopAllControl runs. duelEndCalled makes sure the
    /// ending sequence (DuelOverDelay) starts only once, whether it comes from the timer, sudden
    /// death or a forfeit.
    /// </summary>
    private bool isGameOver = false, duelEndCalled = false;
    public static bool isTutorial = false;

    public GameObject loadingScreen;
    public Text txtLoadingScreenProgress;
    public Image imgLoadingScreenImageProgress;
    public FadeOutScript fadeOutScript;

    /// <summary>
    /// Chooses which of the two splash images under the loading screen's first child is shown:
    /// child 0 when PlayerData.iPadRatio is set, else child 1.
    /// </summary>
    private int splashChildIndex;
    private Transform splashImageParent;

    public Text txtGameMessage;
    public RollingNumberEffect rlnRewardPoints;
    public GameObject transperantBackround;
    public Color messageColorYellow, messageColorRed;

    public Transform damagePoolParent;
    /// <summary>
    /// Damage animators gathered from damagePoolParent's children. GetFreeDamage hands out the
    /// first inactive one.
    /// </summary>
    Animator[] damagePool;

    public Rigidbody2D rotatingPlatform;
    /// <summary>
    /// Last rotation the leader sent for the platform, so an update is sent only when the rotation
    /// changes.
    /// </summary>
    float lastRotatingPlatformRotation;
    
    public Transform suddenDeathCameraTarget;
    public SuddenDeathEventScript[] suddenDeathEvents;

    /// <summary>
    /// refUpperUIDampSpeed is the velocity that SmoothDamp carries from frame to frame.
    /// upperUIDampTarget is the y the upper HUD slides toward while isUpperUIMoving is set.
    /// </summary>
    float refUpperUIDampSpeed, upperUIDampTarget;
    bool isUpperUIMoving;
    private float upperUIDampTime = 0.3f;
    public RectTransform upperUIRect;

    public Text txtGameOverMenuButton;

    public ToolboxRewardWindow victoryToolboxWindow;
    public GameObject freeToolboxOfferWindow;
    public GameObject noVideoAvailable;

    /// <summary>
    /// Ordering matters here: splashImageParent and splashChildIndex are set before any
    /// SetLoadingScreenState call, and instance is set before the tutorial branch calls
    /// ApplyGameRulesWithAI.
    /// </summary>
    void Awake()
    {
        // A player who is not logged in but is past tutorial state 4 is sent back to the menu, and
        // nothing else in the scene is initialized.
        if (!PlayerData.isLoggedIn && PlayerData.TutorialState > 4)
        {
            SceneManager.LoadScene("MenuScene");
            return;
        }

        splashImageParent = loadingScreen.transform.GetChild(0);
        splashChildIndex = PlayerData.iPadRatio ? 0 : 1;

        instance = this;
        // Each bound is the zone centre plus or minus half its scale. For example, x = 0 with
        // scale x = 20 gives clampMinX -10 and clampMaxX 10.
        clampMinX = heliClampZone.transform.position.x - heliClampZone.transform.localScale.x / 2;
        clampMaxX = heliClampZone.transform.position.x + heliClampZone.transform.localScale.x / 2;
        clampMinY = heliClampZone.transform.position.y - heliClampZone.transform.localScale.y / 2;
        clampMaxY = heliClampZone.transform.position.y + heliClampZone.transform.localScale.y / 2;

        // Single-player levels skip crate indexing and the loading screen. For other levels the
        // screen shows a random progress value; the integer Random.Range excludes its upper bound,
        // so it is 40 to 69 percent.
        if (myDrone == null || myDrone.playerType != PlayerType.SinglePlayer)
        {
            InitLevelCrates();
            SetLoadingScreenState(true, UnityEngine.Random.Range(40, 70));
        }

        collectedBatteries = new bool[levelCollectables.Length];

        InitDamagePool();

        // Tutorial state 0 stamps the crate-chest epoch and hides the loading screen. State 1
        // builds a fixed opponent profile and applies AI rules right here in Awake, so that match
        // is already running before Start.
        if (PlayerData.TutorialState == 0)
        {
            PlayerData.UnlockCratesChestEpoch = PlayerData.ToUnixTime(DateTime.Now);
            SetLoadingScreenState(false, 100);
        }
        else if (PlayerData.TutorialState == 1)
        {
            Debug.Log("Tutorial State");
            PlayerData.InitStaticData();
            PlayerData.SelectedDroneIndex = 0;
            PlayerData.OpponentDroneProfile = DroneData.GetNewDroneProfile(1, 1, 1);
            PlayerData.IsStunHandActive = true;
            LevelManagerScript.isTutorial = true;
            PlayerData.GetSetMyActivatedPowerUps();
            ApplyGameRulesWithAI();
        }
    }

    void Start()
    {
        // Sends an analytics event that includes the active scene's name, then starts the battle
        // music.
        Mixpanel.SendEvent("Level " + SceneManager.GetActiveScene().name + " started");
        AudioManager.PlayMusic(Sounds.BattleTheme);
    }

    /// <summary>
    /// Draws the clamp rectangle in the editor. It recomputes the bounds on every draw so the box
    /// follows edits to heliClampZone even when Awake has not run.
    /// </summary>
    public void OnDrawGizmos()
    {
        if (heliClampZone != null)
        {
            Gizmos.color = Color.blue;
            clampMinX = heliClampZone.transform.position.x - heliClampZone.transform.localScale.x / 2;
            clampMaxX = heliClampZone.transform.position.x + heliClampZone.transform.localScale.x / 2;
            clampMinY = heliClampZone.transform.position.y - heliClampZone.transform.localScale.y / 2;
            clampMaxY = heliClampZone.transform.position.y + heliClampZone.transform.localScale.y / 2;

            Gizmos.DrawLine(new Vector3(clampMinX, clampMinY), new Vector3(clampMaxX, clampMinY));
            Gizmos.DrawLine(new Vector3(clampMinX, clampMaxY), new Vector3(clampMaxX, clampMaxY));
            Gizmos.DrawLine(new Vector3(clampMinX, clampMinY), new Vector3(clampMinX, clampMaxY));
            Gizmos.DrawLine(new Vector3(clampMaxX, clampMinY), new Vector3(clampMaxX, clampMaxY));
        }
    }

    void Update()
    {
        // Crate syncing and the HUD slide both need per-frame work, unlike the once-a-second duel
        // tick.
        UpdateMovingCrates();
        UpdateUpperUIMovement();
    }

    /// <summary>
    /// Sets up a networked duel from the rules the match sent. gameRules.myDrone picks the local
    /// drone, and every paired array uses 1 minus that index for the opponent. isLeader is stored
    /// before DuelTimer starts and before InitRotationPlatform, because both read it. Only the
    /// leader starts the countdown here.
    /// </summary>
    public void ApplyGameRules(GameRules gameRules)
    {
        PlayerData.ClearAllPowerUpImages();
        SetLoadingScreenState(false, 100);
        fadeOutScript.StartFadeOut();

        myDrone = drones[gameRules.myDrone];
        opponentDrone = drones[1 - gameRules.myDrone];

        // Only the opponent's starting position is initialized here; the local drone keeps its
        // scene position.
        opponentDrone.InitOpponentPosition();

        myDrone.respawnParticle = spawnParticles[gameRules.myDrone];
        opponentDrone.respawnParticle = spawnParticles[1 - gameRules.myDrone];
        myDrone.ShowSpawnEffect();
        opponentDrone.ShowSpawnEffect();

        myDrone.playerType = PlayerType.Multiplayer;
        opponentDrone.playerType = PlayerType.Opponent;

        cameraScript.helicopter = myDrone.transform;

        myDrone.areGameRulesApplied = true;
        opponentDrone.areGameRulesApplied = true;

        opponentDrone.PopulateHUD(PlayerData.OpponentName);
        myDrone.PopulateHUD(PlayerData.MyName);

        CommunicationScript.instance.isLeader = gameRules.isLeader;

        // The sudden-death event at the local drone's index reports a win, and the one at the
        // opponent's index reports a loss.
        suddenDeathEvents[gameRules.myDrone].onHitEvent.AddListener(OnWinViaSuddenDeath);
        suddenDeathEvents[1 - gameRules.myDrone].onHitEvent.AddListener(OnLoseViaSuddenDeath);

        if (gameRules.isLeader)
        {
            StartCoroutine(DuelTimer(duelTime));
        }

        // Networked duels drop the polyNav object. The AI setup keeps it, and the AI's aiNav uses
        // it.
        Destroy(polyNav);

        myDrone.SetHook(0);
        myDrone.SetBatteryMagnet(false);
        myDrone.StopHoverDrone();
        DroneData.AssembleANDSetDroneInGame(PlayerData.SelectedDrone, myDrone);
        myDrone.SetAudio(true);

        PlayerData.SetMyActivePowerUps();

        opponentDrone.SetHook(0);
        opponentDrone.SetBatteryMagnet(false);
        opponentDrone.StopHoverDrone();
        Debug.Log("PlayerData.OpponentDroneProfile Apply Game Rules : " + PlayerData.OpponentDroneProfile.ToString());
        DroneData.AssembleANDSetDroneInGame(PlayerData.OpponentDroneProfile, opponentDrone);
        opponentDrone.SetAudio(true);

        PowerUpsManager.instance.ActivateAndSetAllPowerUps(gameRules);

        myDrone.ApplyControlForces(false);
        opponentDrone.ApplyControlForces(false);

        // Power-ups whose ids are listed in gameRules.removedPowerUps are taken off the map at the
        // start. On the leader they are queued to respawn later through RemovePowerUp.
        InitLevelPowerUps(gameRules.removedPowerUps);

        // Each side's own crate zone is tinted green and the opponent's zone red.
        levelCrateZones[gameRules.myDrone].GetComponent<SpriteRenderer>().color = Color.green;
        levelCrateZones[1-gameRules.myDrone].GetComponent<SpriteRenderer>().color = Color.red;

        ShowMessage("Deliver more crates than your opponent!", 3);

        InitRotationPlatform();
    }

    /// <summary>
    /// Sets up a match against an AI opponent. The local side is always the leader, so it runs the
    /// timer, spawns items and decides the end. Outside the tutorial the local drone's index is
    /// random: values 50 to 99 of Random.Range(0, 100) choose drone 1, which is half the range. In
    /// the tutorial it is always drone 0.
    /// </summary>
    public void ApplyGameRulesWithAI()
    {
        PlayerData.ClearAllPowerUpImages();
        SetLoadingScreenState(false, 100);
        fadeOutScript.StartFadeOut();

		int myDroneIndex = (!isTutorial && UnityEngine.Random.Range(0, 100) >= 50) ? 1 : 0;

        myDrone = drones[myDroneIndex];
        opponentDrone = drones[1-myDroneIndex];

        // The drone the player controls loses its AI navigator; the opponent keeps its aiNav to
        // drive the bot.
        myDrone.aiNav.DestroyMe();

        myDrone.respawnParticle = spawnParticles[myDroneIndex];
        opponentDrone.respawnParticle = spawnParticles[1 - myDroneIndex];
        myDrone.ShowSpawnEffect();
        opponentDrone.ShowSpawnEffect();

        myDrone.playerType = PlayerType.Multiplayer;
        opponentDrone.playerType = PlayerType.AI;

        cameraScript.helicopter = myDrone.transform;

        myDrone.areGameRulesApplied = true;
        opponentDrone.areGameRulesApplied = true;

        myDrone.PopulateHUD(PlayerData.MyName);
        opponentDrone.PopulateHUD(PlayerData.OpponentName);

        CommunicationScript.instance.isLeader = true;
        myDrone.isAgainstAI = true;

        myDrone.SetHook(0);
        myDrone.SetBatteryMagnet(false);
        myDrone.StopHoverDrone();
        DroneData.AssembleANDSetDroneInGame(PlayerData.SelectedDrone, myDrone);
        myDrone.SetAudio(true);

        opponentDrone.SetHook(0);
        opponentDrone.SetBatteryMagnet(false);
        opponentDrone.StopHoverDrone();
        DroneData.AssembleANDSetDroneInGame(PlayerData.OpponentDroneProfile, opponentDrone);
        opponentDrone.SetAudio(true);

        PlayerData.SetMyActivePowerUps();
        PlayerData.SetAIActivePowerUps(PlayerData.OpponentDroneProfile);

        suddenDeathEvents[myDroneIndex].onHitEvent.AddListener(OnWinViaSuddenDeath);
        suddenDeathEvents[1 - myDroneIndex].onHitEvent.AddListener(OnLoseViaSuddenDeath);

        // StartCoroutine runs DuelTimerAI up to its first yield straight away, so the first tick
        // happens before the power-ups are activated on the next line.
        StartCoroutine(DuelTimerAI(duelTime));
        // A GameRules object is built locally because no match rules arrive here; it has no
        // opponent-activated power-ups.
        PowerUpsManager.instance.ActivateAndSetAllPowerUps(new GameRules { myDrone = (byte)myDroneIndex, isLeader = true, opponentActivatedPowerUps = null });
        myDrone.ApplyControlForces(false);
        opponentDrone.ApplyControlForces(false);
        // The list of power-ups to remove comes from PlayerData.GetRandoms instead of from network
        // rules.
        InitLevelPowerUps(PlayerData.GetRandoms(0, 5, 3));
        levelCrateZones[myDroneIndex].GetComponent<SpriteRenderer>().color = Color.green;
        levelCrateZones[1 - myDroneIndex].GetComponent<SpriteRenderer>().color = Color.red;
        // The AI is told where its own delivery zone is, the one tinted red for the player.
        opponentDrone.aiNav.SetCrateZonePosition(levelCrateZones[1 - myDroneIndex].transform.position);
        ShowMessage("Deliver more crates than your opponent!", 3);

        InitRotationPlatform();
    }

    public void UpdateOpponentPosition(PositionData positionData)
    {
        // Position updates that arrive before the rules have chosen the opponent drone are
        // dropped.
        if (opponentDrone != null)
        {
            opponentDrone.UpdatePosition(new Vector2(positionData.position_x, positionData.position_y), positionData.rotation);
        }
    }

    /// <summary>
    /// Once-a-second duel loop for AI and tutorial matches. In the tutorial it ignores the
    /// connection state and the game-over flag. With 150 seconds the display goes 2:30, 2:29, …
    /// 0:01; timer then reaches 0, the loop ends after its wait, and UpdateTimer(0) shows 0:00.
    /// </summary>
    IEnumerator DuelTimerAI(byte seconds)
    {
        UpdateTimer(seconds);

        while (timer != 0 && (isTutorial || (CommunicationScript.instance.isRunning && !isGameOver)))
        {
            UpdateTimer(timer);

            if (timer > 0)
            {
                timer--;
            }

            opponentDrone.UpdateStun();
            myDrone.UpdateStun();

            UpdateCrateSpawn();
            UpdatePowerUpsSpawn();

            yield return new WaitForSeconds(1);
        }

        // The final 0:00 display and stopping control happen before the outcome is decided.
        // Tutorial state 1 hands the ending to TutorialScript; other matches go through
        // CheckDuelEnd.
        UpdateTimer(0);
        StopAllControl();

        if (isTutorial)
        {
            Debug.Log("Duel is over tutorial");
            if (PlayerData.TutorialState == 1)
            {
                TutorialScript.instance.EndOfLevel();
            }
        }
        else
        {
            CheckDuelEnd();
        }
    }

    /// <summary>
    /// The leader's networked clock. Each tick broadcasts the value being shown before it is
    /// decremented, so the other side sees the same seconds. Stun and spawn updates run only while
    /// time remains.
    /// </summary>
    IEnumerator DuelTimer(byte seconds)
    {
        UpdateTimer(seconds);

        // The loop also stops early if the connection stops running or StopAllControl has set
        // isGameOver.
        while (timer != 0 && (CommunicationScript.instance.isRunning && !isGameOver))
        {
            UpdateTimer(timer);
            CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate { context = DuelUpdateContext.RemainingTime, remainingTime = timer }, true);

            if (timer > 0)
            {
                timer--;
                opponentDrone.UpdateStun();
                myDrone.UpdateStun();
                UpdateCrateSpawn();
                UpdatePowerUpsSpawn();
            }

            yield return new WaitForSeconds(1);
        }

        UpdateTimer(0);
        StopAllControl();
        CheckDuelEnd();
    }

    /// <summary>
    /// Only the leader decides the ending, and only once, because duelEndCalled stays set. It is
    /// called after the timer, after damage and after crate deliveries, but HasDuelEnded reports an
    /// ending only once timer has reached 0.
    /// </summary>
    public void CheckDuelEnd()
    {
        if (!CommunicationScript.instance.isLeader || duelEndCalled)
        {
            return;
        }
        // The out argument writes straight into the duelEndType field, so the field is overwritten
        // with TimerEnds on every call even when the duel continues.
        if (HasDuelEnded(out duelEndType))
        {
            duelEndCalled = true;
            StartCoroutine(DuelOverDelay());
        }
    }

    /// <summary>
    /// Shows the reason for the ending, waits, and then finishes the duel. Sudden-death endings
    /// wait 3.5 s, matching the 3.5 s message shown by OnWinViaSuddenDeath and
    /// OnLoseViaSuddenDeath, and other endings wait 1.5 s. The end is sent only to a human
    /// opponent, before control stops and the menu opens.
    /// </summary>
    IEnumerator DuelOverDelay()
    {
        float timeDelay = 1.5f;

        switch (duelEndType)
        {
            case EndDuelType.TimerEnds:
            case EndDuelType.TimerEndsSameState:
                ShowMessage("Time is up!", 2);
                break;
            case EndDuelType.CratesEnds:
            case EndDuelType.CratesEndsSameState:
                ShowMessage("All crates are delivered!", 2);
                break;
            case EndDuelType.SuddenDeathLoose:
            case EndDuelType.SuddenDeathWin:
                timeDelay = 3.5f;
                break;
            default:
                break;
        }
        
        yield return new WaitForSeconds(timeDelay);
        
        if (opponentDrone.playerType != PlayerType.AI)
        {
            CommunicationScript.instance.SendEndDuel(duelEndType);
        }

        StopAllControl();
        ShowGameOverMenu();
    }

    /// <summary>
    /// Looks only at the clock. At 0, 3 crates against 2 gives TimerEnds and 2 against 2 gives
    /// TimerEndsSameState. Before that it returns false with TimerEnds as the out value.
    /// </summary>
    private bool HasDuelEnded(out EndDuelType endType)
    {
        if (timer <= 0)
        {
            if (myDrone.deliveredCrates != opponentDrone.deliveredCrates)
            {
                endType = EndDuelType.TimerEnds;
            }
            else
            {
                endType = EndDuelType.TimerEndsSameState;
            }
            return true;
        }
        endType = EndDuelType.TimerEnds;
        return false;
    }

    /// <summary>
    /// Setting isGameOver also ends whichever timer coroutine is running.
    /// </summary>
    public void StopAllControl()
    {
        myDrone.StopControl();
        opponentDrone.StopControl();
        this.isGameOver = true;
    }

    /// <summary>
    /// Refreshes the clock. At exactly 11 seconds the text and icon turn red, and that colour is
    /// never reset here. Every call at 11 or less starts a pulse through myDrone, so myDrone must
    /// already be set. 75 is shown as "1:15" and 5 as "0:05". The same value is passed to
    /// PowerUpsManager for power-ups that depend on time.
    /// </summary>
    public void UpdateTimer(byte time)
    {
        if (time == 11)
        {
            txtTimer.color = Color.red;
            imgTimer.color = Color.red;
        }

        if (time <= 11)
        {
            StartCoroutine(myDrone.StartSinglePulse(timerParent.transform, 0.1f, 1.5f));
        }

        timer = time;
        txtTimer.text = string.Format("{0}:{1:00}", timer / 60, timer % 60);

        PowerUpsManager.instance.UpdateTimeDependentPowerUps(time);
    }

    /// <summary>
    /// A damage marker is spawned on the opponent only when damageCoordinate_x is below 255; health
    /// is updated either way. The drone explodes at 0 or less.
    /// </summary>
    public void DealDamageOpponent(DuelUpdate data)
    {
        if (data.damageCoordinate_x < 255)
        {
            opponentDrone.SpawnDamage(new Vector2(data.damageCoordinate_x, data.damageCoordinate_y));
        }
        opponentDrone.UpdateHealth(data.healthOpponent);
        if (data.healthOpponent <= 0)
        {
            opponentDrone.Explode();
        }

        PowerUpsManager.instance.FlashOpponentCamouflageIfActive();
        CheckDuelEnd();
    }

    /// <summary>
    /// Applies the local drone's health first, then reuses DealDamageOpponent for the opponent. So
    /// camouflage flashing runs twice in one call, and CheckDuelEnd runs once.
    /// </summary>
    public void DealDamageEachOther(DuelUpdate data)
    {
		myDrone.UpdateHealth (data.healthMe);

		if (data.healthMe <= 0) {
			myDrone.Explode ();
		}

		PowerUpsManager.instance.FlashOpponentCamouflageIfActive ();
        DealDamageOpponent(data);
    }

    /// <summary>
    /// The opponent's point total is taken from the message even when the id is out of range,
    /// because the bounds check comes after it. The collectable object is destroyed, but its slot
    /// in the array stays.
    /// </summary>
    public void OpponentCollectedPoint(byte id, byte sessionPoints)
    {
        opponentDrone.sessionPoints = sessionPoints;
        opponentDrone.UpdateSessionPointsText();

        if (levelCollectables.Length <= id)
        {
            Debug.Log("Collectable id is out of index");
            return;
        }
        Destroy(levelCollectables[id]);
    }

    #region Crates
    /// <summary>
    /// Indexes the crates placed in the scene by their name suffix and starts currentCrateId at the
    /// child count. With 6 children, the first respawned crate gets id 7. Two crates with the same
    /// suffix would make Dictionary.Add throw.
    /// </summary>
    void InitLevelCrates()
    {
        currentCrateId = levelCratesParent.childCount;
        for (int i = 0; i < currentCrateId; i++)
        {
            Rigidbody2D crate = levelCratesParent.GetChild(i).GetComponent<Rigidbody2D>();
            levelCrates.Add(GetItemNameId(crate.name), crate);
        }
    }

    /// <summary>
    /// The leader's once-a-second respawn tick. The cutoff rises as timer falls: with spawnTime 40,
    /// the first tick sets 1 - 39/40 = 0.025 and timer 0 sets 1.0. When a countdown ends, the crate
    /// gets the next id, a human opponent is told where it spawned, and the entry is removed; the
    /// loop steps back with i-- so the next entry isn't skipped.
    /// </summary>
    void UpdateCrateSpawn()
    {
        if (!CommunicationScript.instance.isLeader)
        {
            return;
        }
        for (int i = 0; i < spawningCrates.Count; i++)
        {
            SpawnInfo spawningobj = spawningCrates[i];
            spawningobj.timer--;
            spawningobj.meshRenderer.material.SetFloat("_Cutoff", 1 - (float)spawningobj.timer / spawningobj.spawnTime);
            if (spawningobj.timer <= 0)
            {
                currentCrateId++;

                GenerateCrate(spawningobj.position, currentCrateId);

                if (!myDrone.isAgainstAI)
                {
                    CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate
                    {
                        context = DuelUpdateContext.SpawnCrate,
                        crateId = (byte)currentCrateId,
                        crateCoordinates_x = spawningobj.position.x,
                        crateCoordinates_y = spawningobj.position.y
                    }, false);
                }
                
                Destroy(spawningobj.respawnPrefab);
                spawningCrates.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Creates a crate named "crate_{id}" so that GetItemNameId can read the id back, and registers
    /// it in levelCrates under that id. The crate is not parented to levelCratesParent. An id that
    /// is already registered makes Add throw.
    /// </summary>
    public void GenerateCrate(Vector2 position, int id)
    {
        GameObject newLandmark = Instantiate(collectableSpawnPfb);
        newLandmark.transform.position = position;

        GameObject newCrate = Instantiate(cratePrefab);
        newCrate.name = string.Format("crate_{0}", id);
        Rigidbody2D crate = newCrate.GetComponent<Rigidbody2D>();
        crate.isKinematic = true;

        newCrate.transform.position = position;

        crate.isKinematic = false;
        levelCrates.Add(id, crate);
        AudioManager.PlaySound(Sounds.Spawn, 1.5f);
    }

    /// <summary>
    /// The respawn point is where the crate's body is at the moment it is picked up. The delay is
    /// 40 to 49 seconds with the defaults, because the integer Random.Range excludes its maximum.
    /// </summary>
    public void AddCrateSpawn(int crateId)
    {
        Vector2 position = levelCrates[crateId].position;
        GameObject spawningPrefab = Instantiate(respawnCratePrefab, position, Quaternion.identity);
        spawningCrates.Add(new SpawnInfo(position, UnityEngine.Random.Range(crateSpawnTimeMin, crateSpawnTimeMax), spawningPrefab));
    }

    /// <summary>
    /// The null test also catches crates whose objects have been destroyed, since Unity's == treats
    /// those as null. Only the leader queues the respawn, because only the leader runs spawn
    /// countdowns.
    /// </summary>
    public void AttachCrateToOpponent(byte crateId)
    {
        if (!levelCrates.ContainsKey(crateId))
        {
            Debug.Log("level crates does not contains crate id : " + crateId);
            return;
        }

        if (levelCrates[crateId] == null)
        {
            Debug.Log("AttachCrateToOpponent crate is null : " + crateId);
            return;
        }

        opponentDrone.GetCrate(levelCrates[crateId]);

        if (CommunicationScript.instance.isLeader)
        {
            AddCrateSpawn(crateId);
        }
    }

    /// <summary>
    /// Rejects unknown crates and out-of-range zones before touching anything. The zone plays the
    /// delivery using the crate's child at index 1 and its transform. The opponent's delivered
    /// count and points are set to the values in the message rather than added to.
    /// </summary>
    public void DeliverOpponentCrate(byte crateId, byte zoneId, byte deliveredCrates, byte sessionPoints)
    {
        if (!levelCrates.ContainsKey(crateId))
        {
            Debug.Log("level crates does not contains crate id : " + crateId);
            return;
        }
        if (levelCrateZones.Length <= zoneId)
        {
            Debug.Log("Zone id is out of index");
            return;
        }
        var zone = levelCrateZones[zoneId];
        zone.DeliverCrateForOpponent(levelCrates[crateId].transform.GetChild(1).transform);
        StartCoroutine(zone.DeliverCrate(levelCrates[crateId].transform, crateId));

        opponentDrone.UpdateDeliveredCrates(deliveredCrates);
        opponentDrone.sessionPoints = sessionPoints;
        opponentDrone.UpdateSessionPointsText();

        CheckDuelEnd();
    }
    #endregion

    #region Power ups
    /// <summary>
    /// Records each power-up's starting position so it can respawn there, and skips ids already
    /// registered so Dictionary.Add cannot throw. currentPowerUpId starts at the child count so new
    /// ids follow the scene's ones. Tutorial matches keep every power-up.
    /// </summary>
    void InitLevelPowerUps(byte[] powerUpsToRemove)
    {
        Debug.Log("InitLevelPowerUps");
        currentPowerUpId = levelPowerUpsParent.childCount;
        for (int i = 0; i < currentPowerUpId; i++)
        {
            Transform powerUp = levelPowerUpsParent.GetChild(i);
            powerUp.GetComponent<PowerUpScript>().initPosition = powerUp.transform.position;
            if (levelPowerUps.ContainsKey(GetItemNameId(powerUp.name)))
            {
                continue;
            }

            levelPowerUps.Add(GetItemNameId(powerUp.name), powerUp);
        }

        if (isTutorial)
        {
            return;
        }

        for (int i = 0; i < powerUpsToRemove.Length; i++)
        {
            RemovePowerUp(powerUpsToRemove[i]);
        }
    }

    /// <summary>
    /// Unknown ids are ignored. On the leader, a removed power-up either gives TutorialScript the
    /// id plus 1 and its position (tutorial state 1) or is queued to respawn. Either way it needs
    /// the object, so this comes before Destroy.
    /// </summary>
    public void RemovePowerUp(int id)
    {
        if (!levelPowerUps.ContainsKey(id))
        {
            return;
        }

        if (CommunicationScript.instance.isLeader)
        {
            if (PlayerData.TutorialState == 1)
            {
                TutorialScript.instance.powerUpId = id + 1;
                TutorialScript.instance.powerUpSpawnPosition = levelPowerUps[id].position;
            }
            else
            {
                AddPowerUpSpawn(id);
            }
        }

        Destroy(levelPowerUps[id].gameObject);
        levelPowerUps.Remove(id);
    }

    /// <summary>
    /// Same countdown as UpdateCrateSpawn. The message is built after GeneratePowerUp, so it
    /// carries currentPowerUpId after any bump made to avoid an id clash.
    /// </summary>
    void UpdatePowerUpsSpawn()
    {
        if (!CommunicationScript.instance.isLeader)
        {
            return;
        }
        for (int i = 0; i < spawningPowerUps.Count; i++)
        {
            SpawnInfo spawningobj = spawningPowerUps[i];
            spawningobj.timer--;
            spawningobj.meshRenderer.material.SetFloat("_Cutoff", 1 - (float)spawningobj.timer / spawningobj.spawnTime);
            if (spawningobj.timer <= 0)
            {
                currentPowerUpId++;

                GeneratePowerUp(spawningobj.position, currentPowerUpId);

                if (!myDrone.isAgainstAI)
                {
                    CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate
                    {
                        context = DuelUpdateContext.SpawnPowerUP,
                        powerUpId = (byte)currentPowerUpId,
                        powerUpCoordinate_x = spawningobj.position.x,
                        powerUpCoordinate_y = spawningobj.position.y
                    }, false);
                }
                
                Destroy(spawningobj.respawnPrefab);
                spawningPowerUps.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// If the requested id is already used, both the id and currentPowerUpId move up by one and the
    /// name is updated; only that one extra step is tried. For example, if 5 is taken the power-up
    /// becomes PowerUp_6. worldPositionStays keeps the spawn spot when it is parented.
    /// </summary>
    public void GeneratePowerUp(Vector2 position, int id)
    {
        GameObject newLandmark = Instantiate(collectableSpawnPfb);
        newLandmark.transform.position = position;

        GameObject newPowerUp = Instantiate(powerUpPrefab);
        newPowerUp.transform.position = position;
        newPowerUp.GetComponent<PowerUpScript>().initPosition = position;
        newPowerUp.name = string.Format("PowerUp_{0}", id);

        if (levelPowerUps.ContainsKey(id))
        {
            currentPowerUpId++;
            id++;
            newPowerUp.name = string.Format("PowerUp_{0}", id);
        }

        levelPowerUps.Add(id, newPowerUp.transform);
        newPowerUp.transform.SetParent(levelPowerUpsParent, true);
        AudioManager.PlaySound(Sounds.Spawn, 2);
    }

    /// <summary>
    /// Unlike crates, a power-up respawns at its recorded starting position, not where it was taken
    /// from.
    /// </summary>
    public void AddPowerUpSpawn(int powerUpId)
    {
        Vector2 position = levelPowerUps[powerUpId].GetComponent<PowerUpScript>().initPosition;
        GameObject spawningPrefab = Instantiate(respawnPowerUpPrefab, position, Quaternion.identity);
        spawningPowerUps.Add(new SpawnInfo(position, UnityEngine.Random.Range(powerUpSpawnTimeMin, powerUpSpawnTimeMax), spawningPrefab));
    }
    #endregion

    /// <summary>
    /// Ids outside the array are ignored without any log.
    /// </summary>
    public void UpdateCollectedBatteries(byte id)
    {
        if (id >= collectedBatteries.Length)
        {
            return;
        }
        collectedBatteries[id] = true;
    }

    /// <summary>
    /// Sends the collectable flying to the opponent drone. Out-of-range ids are logged and ignored.
    /// </summary>
    public void ReserveGoodForOpponent(byte id)
    {
        if (id >= levelCollectables.Length)
        {
            Debug.Log("Reserve good id is bigger");
            return;
        }
        var point = levelCollectables[id].GetComponent<PointScript>();
        point.MoveTo(opponentDrone.transform, opponentDrone);
    }

    /// <summary>
    /// Same as ReserveGoodForOpponent but for power-ups, looked up by id in levelPowerUps.
    /// </summary>
    public void ReservePowerUpForOpponent(byte id)
    {
        if (!levelPowerUps.ContainsKey(id))
        {
            Debug.Log("power up Id not found");
            return;
        }
        var powerUp = levelPowerUps[id].GetComponent<PowerUpScript>();
        powerUp.MoveTo(opponentDrone.transform, opponentDrone);
    }

    /// <summary>
    /// Settles the duel once. Tutorial states 0 and 1 and a menu that is already open both return
    /// early. When data is given, its end type and numbers fill the end HUD. The crate comparison
    /// below still uses the drones' own deliveredCrates fields.
    /// </summary>
    public void ShowGameOverMenu(EndDuelData data = null)
    {
        if (PlayerData.TutorialState == 0 || PlayerData.TutorialState == 1)
        {
            return;
        }

        if (GameOveMenu.activeSelf)
        {
            return;
        }

        if (btnPause != null)
        {
            btnPause.SetActive(false);
        }

        PowerUpsManager.instance.DeactivateAllMyPowerUps(true);

        GameOveMenu.SetActive(true);
        transperantBackround.SetActive(true);
        LeftHUD.SetActive(false);
        RightHUD.SetActive(false);
        timerParent.SetActive(false);
        btnForfit.SetActive(false);

        // ServerLost and unlisted types leave both gains at 0, so the rank increments below change
        // nothing.
        int myGainedRank = 0;
        int opponentGainedRank = 0;

        if (data != null)
        {
            duelEndType = data.type;
            myDrone.PopulateEndGameHUD(data.myDeliveredCrates, data.myHealth, true);
            opponentDrone.PopulateEndGameHUD(data.opponentDeliveredCrates, data.opponentHealth, true);
        }
        else
        {
            myDrone.PopulateEndGameHUD(myDrone.deliveredCrates, (byte)myDrone.health, true);
            opponentDrone.PopulateEndGameHUD(opponentDrone.deliveredCrates, (byte)opponentDrone.health, true);
        }

		Debug.Log ("ShowGameOverMenu : " + duelEndType);
		MenuSceneScript.newRank = true;

        switch (duelEndType)
        {
            // Strictly more delivered crates is a win. The else branch covers fewer or equal
            // crates.
            case EndDuelType.TimerEnds:
            case EndDuelType.CratesEnds:
                if (myDrone.deliveredCrates > opponentDrone.deliveredCrates)
                {
                    myGainedRank = PlayerData.GainedRankWin;
                    opponentGainedRank = PlayerData.GainedRankLoose;
                    PlayerData.Wins++;
                    txtResolution.text = "You Win!";
					PlayerData.OpponentLosses++;
					MenuSceneScript.newWins = true;
                }
                else
                {
                    myGainedRank = PlayerData.GainedRankLoose;
                    opponentGainedRank = PlayerData.GainedRankWin;
                    PlayerData.Losses++;
                    txtResolution.text = "You lose";
                    PlayerData.OpponentWins++;
					MenuSceneScript.newLosses = true;
                }
                break;
            case EndDuelType.OpponentDies:
                // The local player wins when the opponent's health is 0 or less. If both drones
                // are down, the one that died first loses: for example, the opponent at 10.2 s and
                // the local drone at 10.5 s counts as a win.
                bool iWin = opponentDrone.health <= 0;
                if ((myDrone.health <=0 && opponentDrone.health <=0))
                {
                    iWin = opponentDrone.deadTimeStamp < myDrone.deadTimeStamp;
                }

                if (iWin) 
                {
                    myGainedRank = PlayerData.GainedRankWin;
                    opponentGainedRank = PlayerData.GainedRankLoose;
                    txtResolution.text = "Your enemy crashed. You win!";
                    PlayerData.Wins++;
                    PlayerData.OpponentLosses++;
					MenuSceneScript.newWins = true;
                }
                else
                {
                    myGainedRank = PlayerData.GainedRankLoose;
                    opponentGainedRank = PlayerData.GainedRankWin;
                    txtResolution.text = "You crashed. You lose!";
                    PlayerData.Losses++;
                    PlayerData.OpponentWins++;
					MenuSceneScript.newLosses = true;
                }
                break;
            case EndDuelType.BothPlayersDies:
                myGainedRank = PlayerData.gainedRankDraw;
                opponentGainedRank = PlayerData.gainedRankDraw;
                txtResolution.text = "Tie! Both players crashed";
                break;
            case EndDuelType.TimerEndsSameState:
                myGainedRank = PlayerData.gainedRankDraw;
                opponentGainedRank = PlayerData.gainedRankDraw;
                txtResolution.text = "Time is up. It's a tie!";
                break;
            case EndDuelType.CratesEndsSameState:
                myGainedRank = PlayerData.gainedRankDraw;
                opponentGainedRank = PlayerData.gainedRankDraw;
                txtResolution.text = "All crates moved. It's a tie!";
                break;
            case EndDuelType.SuddenDeathLoose:
                myGainedRank = PlayerData.GainedRankLooseSuddenDeath;
                opponentGainedRank = PlayerData.GainedRankWinSuddenDeath;
                PlayerData.IncrementSuddenLosses(1);
                PlayerData.Losses++;
                txtResolution.text = "You Lost via Sudden Death";
                PlayerData.OpponentWins++;
                
				MenuSceneScript.newLosses = true;
                break;
            case EndDuelType.SuddenDeathWin:
                myGainedRank = PlayerData.GainedRankWinSuddenDeath;
                opponentGainedRank = PlayerData.GainedRankLooseSuddenDeath;
                PlayerData.IncrementSuddenWins(1);
                PlayerData.Wins++;
                txtResolution.text = "You Win via Sudden Death!";
                PlayerData.OpponentLosses++;

				MenuSceneScript.newWins = true;
                break;
            // A forfeit by the opponent counts as a local win. The opponent's delivered-crates and
            // rank rows on the end HUD are hidden.
            case EndDuelType.OpponentUnreachable:
                myGainedRank = PlayerData.GainedRankWin;
                opponentGainedRank = PlayerData.GainedRankLoose;
                txtResolution.text = "Your enemy forfeit. You win!";
                PlayerData.Wins++;
                MenuSceneScript.newWins = true;
                opponentDrone.hudScript.txtEndGameDeliveredCrates.gameObject.SetActive(false);
                opponentDrone.hudScript.rlnEndGameGainedRank.gameObject.SetActive(false);
                break;
            case EndDuelType.ServerLost:
                txtResolution.text = "Server is unreachable. Check your internet connectivity";
                myDrone.hudScript.endGameHUD.gameObject.SetActive(false);
                opponentDrone.hudScript.endGameHUD.gameObject.SetActive(false);
                break;
            default:
                break;
        }

        // Both players' overall and daily ranks move by the gains chosen above.
        PlayerData.IncrementRank(myGainedRank);
        PlayerData.IncrementDailyRank(myGainedRank);

        PlayerData.IncrementOpponentRank(opponentGainedRank);
        PlayerData.IncrementOpponentDailyRank(opponentGainedRank);

        // The icon follows the static MenuSceneScript result flags. When neither flag is set, as
        // in draws, the icon is hidden.
        if (MenuSceneScript.newWins)
        {
            imgStatusIcon.sprite = winIcon;

            PlayerData.IncrementAchievement(Achievements.win_battles, 1);
        }
        else if (MenuSceneScript.newLosses)
        {
            imgStatusIcon.sprite = looseIcon;
        }
        else
        {
            imgStatusIcon.gameObject.SetActive(false);
        }

        myDrone.gainedRank = myGainedRank;
        opponentDrone.gainedRank = opponentGainedRank;

        // Delivered crates count toward the crate chest only when the current chest cycle has run
        // out.
        if (PlayerData.RemainingTimeUntillNextCratesChestCycle <= 0)
        {
            PlayerData.GatheredChestCrates += myDrone.deliveredCrates;
        }

        // Stats are sent only after the tutorial. A loss in tutorial state 3 relabels the button
        // "Rematch", and BacktoMainMenu handles that same case.
        if (PlayerData.TutorialState > 3)
        {
            UpdatePHPAndTCPStats();
        }
        else if (PlayerData.TutorialState == 3 && !MenuSceneScript.newWins)
        {
            txtGameOverMenuButton.text = "Rematch";
        }

        CommunicationScript.instance.isPlayingRightNow = false;

        UIHelpScript.instance.RemoveHand(1);
        UIHelpScript.instance.RemoveHand(2);

        PlayerData.IncrementAchievement(Achievements.battles, 1);
    }

    /// <summary>
    /// Hiding only turns the root off. Showing also picks the splash image by splashChildIndex and
    /// sets the progress, so 55 shows "55%" with a fill of 0.55.
    /// </summary>
    void SetLoadingScreenState(bool active, int progress)
    {
        loadingScreen.SetActive(active);
        if (active)
        {
            splashImageParent.GetChild(splashChildIndex).gameObject.SetActive(active);
            splashImageParent.GetChild(1 - splashChildIndex).gameObject.SetActive(!active);

            txtLoadingScreenProgress.text = progress + "%";
            imgLoadingScreenImageProgress.fillAmount = progress / 100.0f;
        }
    }

    /// <summary>
    /// A loss in tutorial state 3 resets the player's rank and map, sets up a fixed opponent
    /// profile with no power-ups, and reloads the tutorial level as an AI match. A win opens the
    /// victory toolbox, whose Done button loads the menu; anything else goes straight to the menu.
    /// </summary>
    public void BacktoMainMenu()
    {
        if (PlayerData.TutorialState == 3 && !MenuSceneScript.newWins)
        {
            CommunicationScript.instance.isLoadingSceneToPlayWithAI = true;
            PlayerData.UnlockedMapId = 0;
            PlayerData.Rank = 0;
            PlayerData.OpponentName = "Trainer Don";
            PlayerData.OpponentRank = 1200;
            PlayerData.OpponentWins = 200;
            PlayerData.OpponentLosses = 25;
            PlayerData.OpponentDroneProfile = DroneData.GetNewDroneProfile(1, 1, 1);
            PlayerData.RocketPowerUp.isActive = false;
            PlayerData.HealthPowerUp.isActive = false;
            PlayerData.StunPowerUp.isActive = false;
            LevelManagerScript.isTutorial = false;
            LoadLevel("Tutorial_2");
            return;
        }

        if (MenuSceneScript.newWins)
        {
            ShowVictoryToolbox();
        }
        else
        {
            LoadLevel("MenuScene");
        }
    }

    public void LoadLevel(string levelName)
    {
        StartCoroutine(LoadScene(levelName));
    }

    /// <summary>
    /// Waiting one frame lets the loading screen draw before the synchronous LoadScene call blocks.
    /// </summary>
    IEnumerator LoadScene(string levelName)
    {
        SetLoadingScreenState(true, 0);
        yield return new WaitForEndOfFrame();

        SceneManager.LoadScene(levelName);
    }

    /// <summary>
    /// Toggles the static pause flag. Only the local drone's body is frozen, by making it
    /// kinematic, and its audio follows the flag.
    /// </summary>
    public void OnPauseSinglePlayer()
    {
        ControlScript.isGamePaused = !ControlScript.isGamePaused;
        myDrone.attachedRigidbody.isKinematic = ControlScript.isGamePaused;

        myDrone.SetAudio(!ControlScript.isGamePaused);
    }

    public void OnNextLevelClicked()
    {
        Mixpanel.SendEvent("Clicked for more levels");
    }

    void OnApplicationQuit()
    {
        PlayerData.UpdateOverAllPlayTime();
    }

    /// <summary>
    /// Returns the integer after the first underscore: "crate_12" gives 12 and "crate_4_x" gives 4.
    /// A name with no underscore gives -1, and a non-numeric second part makes int.Parse throw
    /// FormatException.
    /// </summary>
    public static int GetItemNameId(string name)
    {
        if (!name.Contains("_"))
        {
            Debug.LogFormat("Item {0} does not contains id", name);
            return -1;
        }
        return int.Parse(name.Split('_')[1]);
    }

    /// <summary>
    /// Freezes an AI opponent's body and stops its navigator. A human opponent is left alone.
    /// </summary>
    public void DeactivateOpponentAI()
    {
        if (opponentDrone != null && opponentDrone.playerType == PlayerType.AI)
        {
            opponentDrone.attachedRigidbody.isKinematic = true;
            opponentDrone.aiNav.enabled = false;
        }
    }

    /// <summary>
    /// Pausing zeroes gravity and velocity, turns off rule-driven control and starts
    /// KeepMyDroneSteady. Resuming sets gravity back to 0.2, which is also the value that ends that
    /// loop.
    /// </summary>
    public void OnMultiplayerPause(bool isPaused)
    {
        if (isPaused)
        {
            myDrone.attachedRigidbody.gravityScale = 0;
            myDrone.attachedRigidbody.velocity = Vector2.zero;
            myDrone.areGameRulesApplied = false;
            StartCoroutine(KeepMyDroneSteady());
            pauseMenu.SetActive(true);
        }
        else
        {
            myDrone.attachedRigidbody.gravityScale = 0.2f;
            myDrone.areGameRulesApplied = true;
            pauseMenu.SetActive(false);
        }
    }

    /// <summary>
    /// duelEndCalled is set first so that a later CheckDuelEnd cannot start a second ending. The
    /// forfeiting player takes the sudden-death loss rank, and the opponent gets the sudden-death
    /// win rank added directly to its rank fields. Stats are sent before the opponent data is
    /// cleared and the menu is loaded.
    /// </summary>
    public void OnForfitClicked()
    {
        duelEndCalled = true;
        //Send end game command to opponent
        if (opponentDrone.playerType != PlayerType.AI)
        {
            CommunicationScript.instance.SendEndDuel(EndDuelType.OpponentUnreachable);
        }
        //Deactivate all my power ups
        PowerUpsManager.instance.DeactivateAllMyPowerUps(true);

        //Calculate myself result
        MenuSceneScript.newRank = true;
        MenuSceneScript.newLosses = true;
        PlayerData.Losses++;
        
		PlayerData.IncrementRank (PlayerData.GainedRankLooseSuddenDeath);
        PlayerData.IncrementDailyRank(PlayerData.GainedRankLooseSuddenDeath);

        PlayerData.OpponentWins++;
		PlayerData.OpponentRank += (uint)PlayerData.GainedRankWinSuddenDeath;
        PlayerData.OpponentDailyRank += (uint)PlayerData.GainedRankWinSuddenDeath;

        //Send Stats
        UpdatePHPAndTCPStats();
        CommunicationScript.instance.isPlayingRightNow = false;
        //Load menu scene
        StartCoroutine(StopAndLoadMenuScene());
    }

    /// <summary>
    /// Skips everything before tutorial state 4; the forfeit path relies on this check. For an AI
    /// opponent its updated record is also sent, with points fixed at 0. The opponent data is
    /// cleared last because the AI message reads it.
    /// </summary>
    void UpdatePHPAndTCPStats()
    {
        if (PlayerData.TutorialState < 4)
        {
            return;
        }
        //Send my stats
        WebCommunication.instance.SendStats();
        CommunicationScript.UpdatePlayerStats();

        if (opponentDrone == null)
        {
            Debug.Log("opponentDrone == null!!");
        }
        if (opponentDrone != null && opponentDrone.playerType == PlayerType.AI)
        {
            //Send opponent AI State
            WebCommunication.instance.SendAIStats();
            CommunicationScript.instance.SendMessage(NetworkCommand.AI_PlayerDataUpdate, new AI_PlayerDataUpdate
            {
                id = PlayerData.OpponentId,
                points = 0,
                rank = PlayerData.OpponentRank,
                losses = PlayerData.OpponentLosses,
                wins = PlayerData.OpponentWins,
            }, false);
        }

        //Clear opponent
        PlayerData.ClearOpponentData();
    }

    /// <summary>
    /// Setting areGameRulesApplied ends a running KeepMyDroneSteady loop. The short wait and the
    /// end-of-frame yield let that loop and the physics settle before control stops and the menu
    /// loads.
    /// </summary>
    IEnumerator StopAndLoadMenuScene()
    {
        myDrone.areGameRulesApplied = true;
        yield return new WaitForSeconds(0.1f);
        StopAllControl();
        yield return new WaitForEndOfFrame();
        LoadLevel("MenuScene");
    }

    /// <summary>
    /// Runs while paused: each frame it zeroes the drone's motion. Against a human it also keeps
    /// sending the frozen position so the opponent sees it held in place. It ends when control is
    /// restored, gravity reaches 0.2 or the drone is destroyed.
    /// </summary>
    IEnumerator KeepMyDroneSteady()
    {
        while (myDrone != null && myDrone.areGameRulesApplied == false && myDrone.attachedRigidbody.gravityScale < 0.2f)
        {
            myDrone.attachedRigidbody.velocity = Vector2.zero;
            myDrone.attachedRigidbody.angularVelocity = 0;

            if (!myDrone.isAgainstAI)
            {
                CommunicationScript.instance.SendMessage(
                    NetworkCommand.UpdatePosition,
                    new PositionData
                    {
                        position_x = myDrone.attachedRigidbody.position.x,
                        position_y = myDrone.attachedRigidbody.position.y,
                        rotation = myDrone.attachedRigidbody.rotation
                    },
                    true);
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Skips the end-of-game HUD animation on both sides.
    /// </summary>
    public void OnSkipAnimationClicked()
    {
        myDrone.hudScript.OnSkipClicked();
        opponentDrone.hudScript.OnSkipClicked();
    }

    #region Victory Toolbox

    /// <summary>
    /// Grants the win chest. Each non-zero reward type raises its menu flag and is added to the
    /// player's stock, and the stats are sent once at the end. It is called after a win or after a
    /// fully watched ad.
    /// </summary>
    void ShowVictoryToolbox()
    {
        if (freeToolboxOfferWindow != null)
        {
            freeToolboxOfferWindow.SetActive(false);
        }
        GameOveMenu.SetActive(false);
        AudioManager.PlaySound(Sounds.OpenToolbox, 1f);
        Price rewards = PlayerData.GetWinChestPrize();
		if (rewards.bolts != 0)
		{
			MenuSceneScript.newBolts = true;
			PlayerData.IncrementBolts ((int)rewards.bolts);
		}
		if (rewards.propellers !=0)
		{
			MenuSceneScript.newProppelers = true;
			PlayerData.Propellers+=rewards.propellers;
		}
		if (rewards.nuts !=0)
		{
			MenuSceneScript.newNuts = true;
			PlayerData.Nuts+=rewards.nuts;
		}
        if (rewards.batteries != 0)
		{
			MenuSceneScript.newBattery = true;
			// The prize's battery value only decides whether batteries are granted. The amount is
			// rolled again from the player's win range, with the integer maximum excluded.
			rewards.batteries = (uint) UnityEngine.Random.Range(PlayerData.MinRewardWinBattle, PlayerData.MaxRewardWinBattle);
			PlayerData.IncrementPoints((int)rewards.batteries);
		}
		WebCommunication.instance.SendStats ();
        victoryToolboxWindow.rewardItemOne = (int)rewards.batteries;
        victoryToolboxWindow.rewardItemTwo = (int)rewards.bolts;
        victoryToolboxWindow.rewardItemThree = (int)rewards.nuts;
        victoryToolboxWindow.rewardItemFour = (int)rewards.propellers;
        victoryToolboxWindow.gameObject.SetActive(true);
        }
    /// <summary>
    /// In tutorial state 3 this finishes the tutorial: it unlocks drones 1 to 3 and the map flag,
    /// moves to state 4, clears registration and restarts the crate-chest epoch. Every path then
    /// loads the menu.
    /// </summary>
    public void OnVictoryToolboxDoneClicked()
    {
        if (PlayerData.TutorialState == 3)
        {
            PlayerData.HasUnlockedNewMap = true;
            PlayerData.HasUnlockedNewDrones = true;

            DroneData.allDrones[1].IsNewlyUnlocked = true;
            DroneData.allDrones[2].IsNewlyUnlocked = true;
            DroneData.allDrones[3].IsNewlyUnlocked = true;
            PlayerData.UnlockedMapId = 0;
            PlayerData.TutorialState = 4;
            PlayerData.IsRegistered = false;
            PlayerData.UnlockCratesChestEpoch = PlayerData.ToUnixTime(DateTime.Now);
        }
        LoadLevel("MenuScene");
    }
    #endregion

    #region Communication Distinct
    /// <summary>
    /// Leader-only, every frame. Each tracked crate that is still moving fast enough is packed into
    /// one batched MoveCrate message. Slower crates leave the list, so it empties as crates come to
    /// rest. For example, a velocity of (0.2, 0.2) has a squared speed of 0.08, which is below 0.1,
    /// so that crate is removed.
    /// </summary>
    void UpdateMovingCrates()
    {
        if (CommunicationScript.instance == null || !CommunicationScript.instance.isLeader || movingCrates.Count == 0)
        {
            return;
        }
        movingCratesSendList.Clear();
        for (int i = 0; i < movingCrates.Count; i++)
        {
            byte crateId = movingCrates[i];
            if (!levelCrates.ContainsKey(crateId))
            {
                Debug.Log("Crate Id not found in levelCrates");
                continue;
            }
            var crate = levelCrates[crateId];

            if (crate.velocity.sqrMagnitude > movingCrateVelocityThreshold)
            {
                MovingCrateInfo newMovingCrate = new MovingCrateInfo
                {
                    crateId = crateId,
                    coordinateX = crate.position.x,
                    coordinateY = crate.position.y,
                    rotation = crate.rotation
                };
                movingCratesSendList.Add(newMovingCrate);
            }
            else
            {
                movingCrates.RemoveAt(i);
                i--;
            }
        }
        if (movingCratesSendList.Count > 0)
        {
            CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate
            {
                context = DuelUpdateContext.MoveCrate,
                movingCrates = movingCratesSendList,
            }, false);
        }
    }

    /// <summary>
    /// Applies the leader's crate positions through MovePosition and MoveRotation, which move the
    /// bodies on the next physics step. Null entries and unknown ids are skipped. The list passed
    /// in is cleared afterward, so the caller must not reuse its contents.
    /// </summary>
    public void SetMovingCrates(List<MovingCrateInfo> allmovingCrates)
    {
        if (allmovingCrates == null)
        {
            Debug.Log("All moving crates is null");
            return;
        }

        var allmovingCratesLen = allmovingCrates.Count;
        if (allmovingCratesLen == 0)
        {
            Debug.Log("All moving crates count is 0");
            return;
        }

        for (int i = 0; i < allmovingCratesLen; i++)
        {
            MovingCrateInfo crateMovingInfo = allmovingCrates[i];
            if (crateMovingInfo == null)
            {
                Debug.Log("crateMovingInfo is null. Index : " + i);
                continue;
            }

            if (!levelCrates.ContainsKey(crateMovingInfo.crateId))
            {
                Debug.Log("Crate Id not found in levelCrates. Index : " + i);
                continue;
            }

            var crate = levelCrates[crateMovingInfo.crateId];

            crate.MovePosition(new Vector2(crateMovingInfo.coordinateX, crateMovingInfo.coordinateY));
            crate.MoveRotation(crateMovingInfo.rotation);
        }
        allmovingCrates.Clear();
    }
    #endregion

    #region Utility
    /// <summary>
    /// Sets the text and colour at once, but KeepAlive only shows the message after timeDelay and
    /// hides it timeOnScreen seconds later. pulseOnce resets the scale and forces a pulse even if
    /// one is already running.
    /// </summary>
    public void ShowMessage(string message, float timeOnScreen, float timeDelay = 0, bool redColor = false, bool pulseOnce = false)
    {
        txtGameMessage.text = message;
        txtGameMessage.color = redColor ? messageColorRed : messageColorYellow;

        StartCoroutine(KeepAlive(txtGameMessage.gameObject, timeOnScreen, timeDelay));
        if (pulseOnce)
        {
            txtGameMessage.transform.localScale = Vector3.one;
            StartCoroutine(StartSinglePulse(txtGameMessage.transform, speed: 0.1f, scaleFactor: 2, skipCheck: true));
        }
    }

    private IEnumerator KeepAlive(GameObject go, float time, float delay)
    {
        yield return new WaitForSeconds(delay);
        go.SetActive(true);
        yield return new WaitForSeconds(time);
        go.SetActive(false);
    }

    /// <summary>
    /// Unless skipCheck is set, it pulses only from a scale of exactly one, so repeated calls
    /// during a pulse do nothing. MoveTowards limits the whole 3D step to speed, so each axis
    /// changes by speed/√3: with 0.1 that is about 0.058 per fixed step, or roughly 18 steps to
    /// grow from 1 to 2. The shrink stops at 1.05 and then snaps to exactly one.
    /// </summary>
    public IEnumerator StartSinglePulse(Transform target, float speed = 0.1f, float scaleFactor = 2.0f, bool skipCheck = false)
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
    /// Without a parent the pool is never allocated. Otherwise each child's Animator fills one
    /// slot, in child order.
    /// </summary>
    void InitDamagePool()
    {
        if (damagePoolParent == null)
        {
            return;
        }
        var damagePoolLen = damagePoolParent.childCount;
        damagePool = new Animator[damagePoolLen];
        for (int i = 0; i < damagePoolLen; i++)
        {
            damagePool[i] = damagePoolParent.GetChild(i).GetComponent<Animator>();
        }
    }

    /// <summary>
    /// Returns the first inactive animator; the caller claims it by activating its object. Returns
    /// null when every one is busy.
    /// </summary>
    public Animator GetFreeDamage()
    {
        var damageLen = damagePool.Length;
        for (int i = 0; i < damageLen; i++)
        {
            Animator damage = damagePool[i];
            if (!damage.gameObject.activeSelf)
            {
                return damage;
            }
        }
        Debug.Log("No free damage prefabs");
        return null;
    }

    /// <summary>
    /// Leader-only, and only in networked duels. A rotation is sent only when it differs from the
    /// last one sent.
    /// </summary>
    void UpdateRotatingPlatform()
    {
        if (!CommunicationScript.instance.isLeader)
        {
            return;
        }

        if (!myDrone.isAgainstAI && lastRotatingPlatformRotation != rotatingPlatform.rotation)
        {
            lastRotatingPlatformRotation = rotatingPlatform.rotation;
            CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate
            {
                context = DuelUpdateContext.RotatingPlatformUpdate,
                rotatingPlatformRotation = rotatingPlatform.rotation
            }, false);
        }
    }

    public void SetRotatingPlatformRotation(float rotation)
    {
        // Applies a rotation received from the leader. MoveRotation turns the kinematic body on
        // the next physics step.
        rotatingPlatform.MoveRotation(rotation);
    }

    /// <summary>
    /// On a follower the platform is made kinematic and its first two SpringJoint2D components are
    /// disabled, so only the leader's physics turns it and followers copy the rotation. The object
    /// needs at least two such joints.
    /// </summary>
    void InitRotationPlatform()
    {
        if (!CommunicationScript.instance.isLeader)
        {
            rotatingPlatform.isKinematic = true;
            var rotatingPlatformJoints = rotatingPlatform.GetComponents<SpringJoint2D>();
            for (int i = 0; i < 2; i++)
            {
                rotatingPlatformJoints[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Ignored once the clock has run out or the end menu is open. Both sides show the message and
    /// point the camera at the sudden-death target, but only the leader sets the result and starts
    /// the ending.
    /// </summary>
    void OnWinViaSuddenDeath()
    {
        if (timer <= 0 || GameOveMenu.activeSelf)
        {
            return;
        }
        ShowMessage("You win via sudden death!", 3.5f);
        cameraScript.helicopter = suddenDeathCameraTarget;
        if (!CommunicationScript.instance.isLeader)
        {
            return;
        }
        duelEndType = EndDuelType.SuddenDeathWin;
        duelEndCalled = true;
        StartCoroutine(DuelOverDelay());
    }

    /// <summary>
    /// Mirror of OnWinViaSuddenDeath for the local loss, shown in red.
    /// </summary>
    void OnLoseViaSuddenDeath()
    {
        if (timer <= 0 || GameOveMenu.activeSelf)
        {
            return;
        }
        ShowMessage("You lost via sudden death!", 3.5f, redColor: true);
        cameraScript.helicopter = suddenDeathCameraTarget;
        if (!CommunicationScript.instance.isLeader)
        {
            return;
        }
        duelEndType = EndDuelType.SuddenDeathLoose;
        duelEndCalled = true;
        StartCoroutine(DuelOverDelay());
    }

    /// <summary>
    /// Slides the upper HUD up by 1.5 times its height, so a 100-unit-tall bar moves to y 150.
    /// </summary>
    public void HideALLHUD()
    {
        myDrone.hudScript.HideHUD();
        opponentDrone.hudScript.HideHUD();

        upperUIDampTarget = upperUIRect.rect.height * 1.5f;
        isUpperUIMoving = true;
    }

    public void ShowALLHUD()
    {
        myDrone.hudScript.ShowHUD();
        opponentDrone.hudScript.ShowHUD();

        upperUIDampTarget = 0;
        isUpperUIMoving = true;
    }

    /// <summary>
    /// SmoothDamp moves the bar toward its target over about 0.3 s. Once it is within 0.5 units it
    /// snaps to the target and stops. x is always forced to 0.
    /// </summary>
    void UpdateUpperUIMovement()
    {
        if (!isUpperUIMoving)
        {
            return;
        }
        if (Mathf.Abs(upperUIRect.anchoredPosition.y - upperUIDampTarget) > 0.5f)
        {
            upperUIRect.anchoredPosition = new Vector2(0, Mathf.SmoothDamp(upperUIRect.anchoredPosition.y, upperUIDampTarget, ref refUpperUIDampSpeed, upperUIDampTime));
        }
        else
        {
            isUpperUIMoving = false;
            upperUIRect.anchoredPosition = new Vector2(0, upperUIDampTarget);
        }
    }

    /// <summary>
    /// Offers the free toolbox only after the tutorial, only to a player who did not win, and only
    /// when an ad is ready.
    /// </summary>
    public void CheckForVideoAd()
    {
        if (PlayerData.TutorialState < 4)
        {
            return;
        }
        if (MenuSceneScript.newWins)
        {
            return;
        }

        if (Advertisement.IsReady("rewardedVideo") || Advertisement.IsReady())
        {
            freeToolboxOfferWindow.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Prefers the rewarded placement, falls back to the default one and otherwise shows the
    /// no-video notice. isInAdVideo is set before Show so the menu knows an ad is playing.
    /// </summary>
    public void OnFreeVideoAdClicked()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            MenuSceneScript.isInAdVideo = true;
            Debug.Log("Show add rewarded after battle");
            Mixpanel.SendEvent("Show add rewarded");
            var options = new ShowOptions { resultCallback = AdCallbackhandler };
            Advertisement.Show("rewardedVideo", options);
        }
        else if (Advertisement.IsReady())
        {
            MenuSceneScript.isInAdVideo = true;
            Debug.Log("Show add default after battle");
            Mixpanel.SendEvent("Show add default");
            var options = new ShowOptions { resultCallback = AdCallbackhandler };
            Advertisement.Show(string.Empty, options);
        }
        else
        {
            MenuSceneScript.isInAdVideo = false;
            noVideoAvailable.SetActive(true);
            Debug.Log("No add");
            Mixpanel.SendEvent("NO add returned");
        }
    }

    /// <summary>
    /// Only a finished ad closes the offer and grants the toolbox. When an ad is skipped or fails,
    /// nothing changes and the offer window stays open.
    /// </summary>
    private void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished after battle. Rewarding player...");
                freeToolboxOfferWindow.gameObject.SetActive(false);
                ShowVictoryToolbox();
                break;

            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;

            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }
    #endregion
}

/// <summary>
/// A crate or power-up waiting to respawn: its timer counts down once a second from spawnTime,
/// while the respawn marker's renderer fades in.
/// </summary>
public class SpawnInfo
{
    public Vector2 position;
    public int timer;
    public int spawnTime;
    public GameObject respawnPrefab;
    public Renderer meshRenderer;

    /// <summary>
    /// timer starts equal to spawnTime, so the first cutoff value written is 0. meshRenderer is the
    /// first Renderer found in the marker's hierarchy.
    /// </summary>
    public SpawnInfo(Vector2 position, int spawnTime, GameObject respawnPrefab)
    {
        this.position = position;
        this.timer = spawnTime;
        this.spawnTime = spawnTime;
        this.respawnPrefab = respawnPrefab;
        this.meshRenderer = respawnPrefab.GetComponentInChildren<Renderer>();
    }
}
