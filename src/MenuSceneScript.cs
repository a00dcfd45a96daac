/*
 * Drives the main-menu scene: a splash screen whose load counter is raised by a chain of server
 * calls, the window switcher, registration and login, leaderboards, the drone shop and garage,
 * chests, maps, the shop, the tutorial and the friends list. Start checks the game version with
 * the web server, and InitScene then registers, logs in or checks the daily reward; each callback
 * adds to splashScreenPercent until SplashScreenLogic sees 100 and reveals the menu. FixedUpdate
 * runs four countdowns: daily ranklist, free chest, crates chest and idle button animations. Most
 * data lives in the static PlayerData and DroneData stores, which this script reads, changes and
 * mirrors into the UI. URL requests go through WebCommunication, while CommunicationScript carries
 * the live connection used for matchmaking, challenges and online checks.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuSceneScript : MonoBehaviour
{

    #region Config

    /// <summary>
    /// remainingTime is the number of seconds until the daily ranklist resets. Any value at or
    /// below -255 is an idle marker that UpdateDailyRemainingTime skips, and -256 is both the start
    /// value and the value it is set back to after each reward check. chestRewardRemainingTime is
    /// the free chest countdown in seconds; LoginCallback and the chest-time callback overwrite the
    /// serialized value, and -1 means the chest is open.
    /// </summary>
    [SerializeField] float remainingTime = -256, chestRewardRemainingTime = 20;

    /// <summary>
    /// Crates chest countdown in seconds. At or below zero UpdateCratesChestRewardTimer does
    /// nothing, so -1 keeps it idle until InitCratesChestReward copies a positive cycle time from
    /// PlayerData.
    /// </summary>
    [SerializeField] float cratesChestRemainingTime = -1;

    /// <summary>
    /// Smoothing time passed to Vector2.SmoothDamp when the side panels slide in or out; a larger
    /// value makes the slide slower.
    /// </summary>
    [SerializeField] float sideElementsDampTime = 0.2f;
    /// <summary>
    /// Bounds in seconds for the random wait between idle animations on the main window buttons.
    /// ResetMainButtonTimer draws a new wait each time one plays.
    /// </summary>
    [SerializeField] float mainButtonAnimationsTimerMin = 1.5f, mainButtonAnimationsTimerMax = 3.5f;

    /// <summary>
    /// Picks left in the power-up choice flow. OnPowerUpChoosed counts it down and locks the
    /// buttons when it reaches zero.
    /// </summary>
    byte remainingPowerUps = 2;

    /// <summary>
    /// When false, OnBatteryPackClicked grants the pack's batteries directly instead of starting a
    /// purchase through purchaseScript.
    /// </summary>
    public bool isUsingRealPayments;

    /// <summary>
    /// Drone indexes of the owned drones, in allDrones order, rebuilt by
    /// PopulateAllGarageDronesScroller. Position k in this list is also garage scroller child k and
    /// screen k + 1. Garage screens and drone indexes are converted in both directions through this
    /// list.
    /// </summary>
    List<int> boughtDronesIndexes = new List<int>();
    /// <summary>
    /// Part indexes offered in the garage body and base scrollers for the drone on screen: its own
    /// default part plus every non-default part. PopulateDroneGarageSingleDroneInfo rebuilds them,
    /// and scroller screen n shows entry n - 1.
    /// </summary>
    List<int> smallBodiesIndexes = new List<int>(), smallBasesIndexes = new List<int>();


    #endregion

    #region Script References
    /// <summary>
    /// Not serialized, so it has to be assigned from code at run time. Only the real-payment branch
    /// of OnBatteryPackClicked uses it.
    /// </summary>
    [System.NonSerialized]
    public Purchaser purchaseScript;
    #endregion

    #region Public References
    [Header("Pages")]
    public RectTransform mainWindow;
    public RectTransform multiplayerWindow;
    public RectTransform leaderBoardWindow;
    public RectTransform dailyLeaderBoardWindow;
    public RectTransform registerWindow;
    public RectTransform powerUpsWindow;
    public GameObject dronesShopWindow;
    public GameObject dronesGarageWindow;
    public GameObject shopWindow;
    public RectTransform achievementsWindow;
    public RectTransform mapsWindow;
    public RectTransform friendsWindow;
    public RectTransform settingsWindow;

    [Header("Header References")]
    public Text txtHeaderRank;
    public Transform hdrRankIcon;
    public Text txtHeaderPoints;
    public Transform hdrPointIcon;
    public Text txtHeaderName;
    public Text txtHeaderWins;
    public Transform hdrWinsIcon;
    public Text txtHeaderLosses;
    public Transform hdrLossesIcon;

    [Header("Register")]
    public InputField txtRegisterNickname;
    public InputField txtRegisterPassword;
    public Text txtRegisterButtonText;
    public Button btnRegister;

    [Header("Status Text")]
    public Text txtStatus;

    [Header("Multiplayer Window")]
    public Text txtMultiplayerStatus;
    public Text txtMultiplayerEstimatedTime;
    public Button btnCloseMultiplayer;
    public Text txtMultiplayerOpponentName;
    public Text txtMultiplayerOpponentRank, txtMultiplayerOpponentWins, txtMultiplayerOpponentLosses;
    public Text txtMulitplayerMapName;
    public Transform multiplayerDroneImagesParent;
    public GameObject multiplayerOpponentInfoParent;
    public Image imgMultplayerMap;
    public GameObject magnifyingGlass;
    /// <summary>
    /// Set while LookForOpponent polls for a match. Cleared when the poll ends with the multiplayer
    /// window still open.
    /// </summary>
    [System.NonSerialized]
    public bool isWaitingOpponent;
    /// <summary>
    /// Time.time when the multiplayer window last opened. Both multiplayer analytics events report
    /// the time since then as the wait for an opponent.
    /// </summary>
    float openMultiplayerTimeStamp;

    [Header("Leaderboard")]
    public GameObject txtLeaderBoardLoading;
    public GameObject leaderBoardScrollview;
    /// <summary>
    /// The first 50 rows under the leaderboard content. They are cached on the first GetHighScore
    /// call and reused for every later response.
    /// </summary>
    LeaderboardItem[] leaderBoardItems;

    [Header("Daily Leaderboard")]
    public ScrollerOptimization dailyScrollerOptimization;
    public Text txtLeaderBoardDailyLoading;
    public GameObject dailyLeaderBoardScrollview;
    /// <summary>
    /// Every row under the daily leaderboard content, cached once. Its length caps how many lines
    /// GetDailyHighscoreCallback can show.
    /// </summary>
    LeaderboardItem[] dailyLeaderBoardItems;
    public GameObject dailyRewardLeaderboardWonWindow;
    public Transform dailyRankRewardBackground;
    public RollingNumberEffect rlnDailyRewardLeaderboard;
    public Text txtDailyRemainingTime;
    public Text txtMyDailyRank;
    public Text[] dailyRanklistPrizes;
    /// <summary>
    /// Reused each fixed step to split remainingTime into hours, minutes and seconds for the daily
    /// timer label.
    /// </summary>
    System.TimeSpan dailyRanklistRemainingSpan;

    [Header("Window Popups")]
    public GameObject tutorialPopups;
    public GameObject chooseServer;

    [Header("Power Ups")]
    List<PowerUpType> menuOrderPowerUps;
    public PowerUpItem[] powerUpItems;
    public GameObject powerUpsHelp;
    public Text txtChoosePowerUps;
    public GameObject choosePowerUpDummyButton;
    public RectTransform choosePoweUpsWindow;
    public ButtonStateManager[] powerUpButtons;
    public GameObject[] helpPopups;
    public Slider soundsSlider, musicSlider;

    [Header("Server Update")]
    public GameObject versionMissmatchDialog;

    /// <summary>
    /// header values
    /// </summary>
    public static bool newRank, newBattery, newWins, newLosses, newBolts, newNuts, newProppelers;
    /// <summary>
    /// Static flag set before an ad, a real purchase, a Facebook login or an invite opens. It is
    /// cleared when no ad is available or when the friends list finishes loading.
    /// </summary>
    public static bool isInAdVideo;

    [Header("All upper values")]
    public Text txtPlayerBolts;
    public Text txtPlayerNuts;
    public Text txtPlayerPropellers;

    [Header("Drones Shop")]
    public ScrollerSnap droneShopScrollerSnap;
    public Text txtDroneShopDroneName;
    public Image imgDroneShopHealthBar, imgDroneShopPowerBar, imgDroneShopSpeedBar, imgDroneShopMassBar;
    public Image[] imgDroneShopSkills;
    public Button btnDroneShopBuy, btnDroneShopSelect;
    public Text txtDroneShopPriceBolts, txtDroneShopPriceNuts, txtDroneShopPricePropellers;
    public Text txtDroneShopArena;
    public GameObject droneShopArenaText;
    public GameObject newlyUnlockedDroneSign;
    public GameObject droneShopPriceParent;
    public Sprite[] allPowerUpsSprites;
    public GameObject btnDroneShopNextDrone, btnDroneShopPreviousDrone;
    public GameObject sellDroneDialog;
    public Text txtSellDialogMessage;
    public Text txtSellDialogBolts;
    public Text txtSellDialogNuts;
    public Text txtSellDialogPropellers;
    public GameObject btnSellDrone;
    /// <summary>
    /// True once the drone shop scroller has been filled. After that, PopulateDroneShop only
    /// scrolls to the selected drone.
    /// </summary>
    bool isDroneShopPopulated;
    /// <summary>
    /// Index into DroneData.allDrones of the drone shown in the open drone view. The shop and the
    /// garage set it from their screens, and every buy, sell, select, install, upgrade and power-up
    /// action works on it.
    /// </summary>
    int currentSelectedDroneIndex;
    /// <summary>
    /// Owned-drone count cached from DroneData.BoughtDrones. The sell button only shows when it is
    /// above one, so the last drone cannot be sold.
    /// </summary>
    int boughtDrones;

    [Header("Drones Garage")]
    public ScrollerSnap droneGarageScrollerSnap;
    public GameObject btnDroneGarageNextDrone, btnDroneGaragePreviousDrone;
    public Text txtDroneGarageSelectButton;
    /// <summary>
    /// False until the garage scroller is built. BuyDrone clears it so the next garage visit
    /// rebuilds the list with the new drone.
    /// </summary>
    bool isDroneGaragePopulated;
    public Text txtDroneGarageDroneName;
    public Image imgDroneGarageHealthBar, imgDroneGaragePowerBar, imgDroneGarageSpeedBar, imgDroneGarageMassBar;
    public Image[] imgDroneGarageSkills;
    public Text txtStatsTab;
    public Text txtBodyTab;
    public Text txtBaseTab;
    public Text txtUpgradeTab;
    public ButtonStateManager btnDroneGarageStatsTab;

    [Header("Custom Power Ups")]
    public Image imgPowerUpSelector;
    public Transform customPowerUpsParent;
    public RectTransform customPowerUpsWindow;
    public ButtonStateManager btnSelectCustomPowerUp;
    public Text txtCustomPowerUpInfo;
    public Text txtSutomPowerUpInfoTitle;
    /// <summary>
    /// Position in the current drone's supportedSkills that the custom power-up window is editing.
    /// </summary>
    int choosedCustomPowerUpSlotID;
    public PowerUpPopupScript powerUpPopupScript;

    [Header("Stats")]
    public Text txtLevelPowerStats;
    public Text txtLevelSpeedStats;

    [Header("Bodies")]
    public Image imgZeroSmallBody;
    public ScrollerSnap smallBodiesScrollerSnap;
    public Button btnSmallBodyInstall;
    public GameObject smallBodyBuyParent;
    /// <summary>
    /// Body part index that the body scroller currently shows; Install and Buy act on this part.
    /// </summary>
    int currentDroneGarageBodyIndex;
    public GameObject btnDroneGarageBodyNext, btnDroneGarageBodyPrevious;

    [Header("Bases")]
    public Image imgZeroSmallBase;
    public ScrollerSnap smallBasesScrollerSnap;
    public Button btnSmallBaseInstall;
    public GameObject smallBaseBuyParent;
    /// <summary>
    /// Base part index that the base scroller currently shows; Install and Buy act on this part.
    /// </summary>
    int currentDroneGarageBaseIndex;
    public GameObject btnDroneGarageBaseNext, btnDroneGarageBasePrevious;

    [Header("Upgrades")]
    public Image upgradesPowerBar, upgradesPowerBarNextLevel;
    public Text txtUpgradePowerLevel;
    public Text txtUpgradePowerLevelNext, txtUpgradePowerNextLevelGain, txtUpgradePowerLevelNextBtn;
    public Text txtUpgradePowerLevelNextPrice;
    public Button btnUpgradePower;
    public Image upgradesSpeedBar, upgradesSpeedBarNextLevel;
    public Text txtUpgradeSpeedLevel;
    public Text txtUpgradeSpeedLevelNext, txtUpgradeSpeedNextLevelGain, txtUpgradeSpeedLevelNextBtn;
    public Text txtUpgradeSpeedLevelNextPrice;
    public Button btnUpgradeSpeed;
    /// <summary>
    /// Handles of the running bar fill animations. A tab change uses them to stop the previous fill
    /// on the same image before it starts a new one.
    /// </summary>
    Coroutine healthCoroutine, powerCoroutine, speedCoroutine, massCoroutine;
    Coroutine powerUpgradeCoroutine, speedUpgradeCoroutine, powerUpgradeDefaultCoroutine, speedUpgradeDefaultCoroutine;
    /// <summary>
    /// Last garage tab opened: 0 stats, 1 body, 2 base, 3 upgrades. It is re-applied after every
    /// garage refresh.
    /// </summary>
    int currentGarageTab;

    [Header("Chests")]
    public RectTransform leftSideMenuParent;
    public RectTransform rightSideMenuParent;
    public Text txtChestRemainingTime;

    /// <summary>
    /// Reused each fixed step to format the free chest countdown.
    /// </summary>
    System.TimeSpan chestRemainingTimeSpan;
    public Animator animatorTimerChest;
    public ToolboxRewardWindow freeTimerToolboxWindow;
    public Text txtCratesChestText;
    public GameObject cratesChestIcon;
    public Animator animatorCratesChest;
    System.TimeSpan cratesRewardChestTimeSpan;
    public ToolboxRewardWindow cratesToolboxWindow;
    public ToolboxRewardWindow doubleToolboxWindow;
    /// <summary>
    /// SmoothDamp velocity state, one per side panel. It is zeroed at the start of each slide so an
    /// earlier slide's speed does not carry over.
    /// </summary>
    Vector2 refSideSpeedChestParent, refSideSpeedSideMenuParent;
    /// <summary>
    /// The side panel slide that is running now, kept so the next show or hide can stop it.
    /// </summary>
    Coroutine sideMovingEnumerator;

    [Header("Notifications")]
    public GameObject unclaimedAchievement;
    public GameObject newMapUnlockedNotification, newDroneUnlockedNotification, newDroneUnlockedNotificationMiddleMenu;

    [Header("Main Button Animations")]
    public Animator[] mainButtonAnimations;
    /// <summary>
    /// Seconds left until the next idle button animation; FixedUpdate counts it down.
    /// </summary>
    float mainButtonAnimationsTimer;

    [Header("Maps Window")]
    public Image imgMapsButtonProgress;
    public Image imgMapsButtonImage;
    public Text txtMapsButtonProgress;
    public Image imgMultiplayerMapImage;
    public Image[] allMapsProgressImages;
    public Text[] txtsMapsThresholds;
    public Text[] txtsMapsUnlockBonuses;
    public ScrollerSnap mapsScrollerSnap;
    public GameObject newMapRewardWindow;
    public Transform newMapRewardBackground;
    public RollingNumberEffect rlnNewMapRewardRollingText;
    public Transform mapEnvironmentParent;
    public Image mapPreviewImage;
    public ArenaDroneItemScript[] mapsDroneItems;
    public GameObject mapsWindowLoadingText;
    public GameObject mapsWindowSubParent;
    public Transform[] mapPowerUpsParents;

    /// <summary>
    /// splashScreenPercent, declared under this header, is the shared load counter;
    /// SplashScreenLogic keeps the splash up until it reaches 100 or more. InitScene adds 8, the
    /// daily reward callback 8, LoginCallback 12 and ConnectTCPCallback 30. While the splash is up,
    /// the shop scroller adds 1 per drone and the maps window 17. ConnectCallbackLogin, the
    /// chest-time callback, ShowRegisterWindow, a version mismatch and the tutorial set it straight
    /// to 100.
    /// </summary>
    [Header("Splash Screen")]
    [System.NonSerialized]
    public int splashScreenPercent;
    public Text txtSplashScreenProgress;
    public Image imgSplashScreenProgressBar;
    public GameObject splashScreen;
    public FadeOutScript fadeScript;
    /// <summary>
    /// 0 or 1, chosen in Awake from PlayerData.iPadRatio. The child of splashImageParent at this
    /// index is shown and the other child is hidden.
    /// </summary>
    int splashChildIndex;
    Transform splashImageParent;

    [Header("Shop Window")]
    public ShopItemsScript[] shopToolboxes;
    public ShopItemsScript[] shopBatteryPacks;

    [Header("Tutorial")]
    public GameObject tutorialPowerUpHandOne;
    public GameObject tutorialPowerUpHandTwo;
    public GameObject tutorialPowerUpHandThree;
    public GameObject multiplayerHand;

    [Header("Customization")]
    public GameObject customizationScreen;
    public ButtonStateManager wingsTabButton;

    [Header("Dialogs")]
    public GameObject noAddScreen;

    [Header("Facebook")]
    public GameObject btnFBConnect;
    public Text txtFacebookLoading;
    public Image barFacebookLoading;
    public GameObject btnFriendsWindowRefresh;
    public GameObject btnFriendsWindowInvite;
    public UIFacebookFriendItem[] facebookItems;
    List<FacebookProfileInfo> receivedFacebookFriends = new List<FacebookProfileInfo>();
    public GameObject friendsScroller;
    public GameObject noFriendsText;
    /// <summary>
    /// Set when the friend crosscheck finds no registered friends. The no-friends text appears once
    /// the online check answers.
    /// </summary>
    bool noFriends;
    public Text txtFriendsAutoRefresh;
    public Animator challengedPopup;
    public Text txtChallengePopup;
    public Text txtChallengePopupDeclineButton;
    /// <summary>
    /// Game ID of the player whose challenge popup is showing. It is sent back with the accept or
    /// decline message.
    /// </summary>
    uint challengerGameID;
    /// <summary>
    /// Loading percentage for the friends window. Each step of the profile, friend list, crosscheck
    /// and online check chain adds to it.
    /// </summary>
    int facebookLoadingPercent;
    public GameObject friendsHintScreen;

    [Header("Settings")]
    public Text txtSettingsFacebookButton;
    public Slider sldSettingsVolume;
    public Text txtSettingsVibrationsButton;

    [Header("Server Maintenance")]
    public GameObject serverMaintenanceScreen;

    [Header("Menu Names")]
    public GameObject menuNamesHints;

    [Header("Player profile")]
    public PlayerProfileWindow profileWindow;

    #endregion

    #region Default Unity Regions
    /// <summary>
    /// Makes sure the static player data exists before anything reads it, then picks the splash
    /// image for the screen shape. The splash coroutine it starts keeps running until the load
    /// counter reaches 100.
    /// </summary>
    void Awake()
    {
        if (!PlayerData.isInitialized)
        {
            PlayerData.InitStaticData();
        }
        splashImageParent = splashScreen.transform.GetChild(0);
        splashChildIndex = PlayerData.iPadRatio ? 0 : 1;
        StartCoroutine(SplashScreenLogic());
    }

    /// <summary>
    /// Either enters the tutorial flow or, once TutorialState reaches 4, sets up the full menu and
    /// starts the version check that begins the login chain. The power-up order list is built first
    /// because PopulatePowerUps indexes it.
    /// </summary>
    void Start()
    {
        AudioManager.PlayMusic(Sounds.MenuTheme);
        InitPowerUpsOrderList();
        // Tutorial states below 4 skip the version check and the login; InitTutorialStates drives
        // the splash counter itself.
        if (PlayerData.TutorialState < 4)
        {
            StartCoroutine(InitTutorialStates());
        }
        else
        {
            SetNotifications();
            InitCratesChestReward();
            StartCoroutine(PopulateMapsWindow());
            PopulateMapsBars();
            RePopulateAllDronesShopScroller();

            ShowMainWindow();

            // CommunicationScript reports matchmaking status through this script and its status
            // text. The reference is only filled when nothing is set yet.
            if (CommunicationScript.instance.menuScript == null)
            {
                CommunicationScript.instance.menuScript = this;
                CommunicationScript.instance.txtStatus = txtMultiplayerStatus;
            }

            // The server reply goes to InitScene, which compares it with the local version before
            // any login happens.
            WebCommunication.instance.Call(WebCommunication.instance.versionURL, new Dictionary<string, string>(), InitScene, false);
            ResetMainButtonTimer();
        }
        // Menu-name hints show here only for registered players with the ShowMenuNames setting on.
        // ShowRegisterWindow shows them to new players.
        if (PlayerData.ShowMenuNames && PlayerData.IsRegistered)
        {
            menuNamesHints.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// All four countdowns subtract Time.fixedDeltaTime, so they advance once per physics step
    /// rather than once per rendered frame.
    /// </summary>
    void FixedUpdate()
    {
        UpdateDailyRemainingTime();
        UpdateChestRewardTimer();
        UpdateMainButtonAnimations();
        UpdateCratesChestRewardTimer();
    }
    #endregion

    #region Splash Screen
    /// <summary>
    /// Shows or hides the splash. When shown, it activates the splash image for this screen shape
    /// and writes progress as text and as a 0–1 fill: 45 gives "45%" and a fill of 0.45. When
    /// hidden, progress is ignored.
    /// </summary>
    void SetSplashScreenState(bool active, int progress)
    {
        splashScreen.SetActive(active);
        if (active)
        {
            splashImageParent.GetChild(splashChildIndex).gameObject.SetActive(active);
            splashImageParent.GetChild(1 - splashChildIndex).gameObject.SetActive(!active);
        }
        if (active)
        {
            txtSplashScreenProgress.text = progress + "%";
            imgSplashScreenProgressBar.fillAmount = progress / 100f;
        }
    }

    /// <summary>
    /// Keeps the splash visible while splashScreenPercent climbs, then reveals the menu. Other load
    /// steps raise the counter; this loop only redraws it each frame. As a fallback, once seven
    /// seconds have passed since scene load and the tutorial is done, it forces the counter to 100
    /// and shows the maintenance screen if the live connection is not running.
    /// </summary>
    IEnumerator SplashScreenLogic()
    {
        // Random.Range with int arguments excludes the upper bound, so this first value is 10 to
        // 14. It stays on screen for one frame, until the loop writes the real counter.
        SetSplashScreenState(true, Random.Range(10, 15));
        // The first map environment stays hidden while loading; EnableEnvironment later turns on
        // the right one.
        mapEnvironmentParent.GetChild(0).gameObject.SetActive(false);
        yield return new WaitForEndOfFrame();
        while (splashScreenPercent < 100)
        {
            if (Time.timeSinceLevelLoad > 7 && PlayerData.TutorialState >= 4)
            {
                if (CommunicationScript.instance.isRunning)
                {
                    Debug.Log("Workaround");
                    splashScreenPercent = 100;
                    serverMaintenanceScreen.SetActive(false);
                }
                else
                {
                    Debug.Log("Server maintenance workaround");
                    splashScreenPercent = 100;
                    serverMaintenanceScreen.SetActive(true);
                }
            }
            SetSplashScreenState(true, splashScreenPercent);
            yield return new WaitForEndOfFrame();
        }

        SetSplashScreenState(true, splashScreenPercent);
        // Keeps the splash up at least 1.2 seconds after scene load: at 0.5 seconds it waits
        // another 0.7.
        if (Time.timeSinceLevelLoad < 1.2f)
        {
            yield return new WaitForSeconds(1.2f - Time.timeSinceLevelLoad);
        }
        // The environment is enabled one frame before the splash is hidden, so it is already drawn
        // when the fade starts.
        EnableEnvironment();
        yield return new WaitForEndOfFrame();

        SetSplashScreenState(false, 100);
        fadeScript.gameObject.SetActive(true);
        fadeScript.StartFadeOut();

        // The header is filled only now, so any rolling numbers run while they are visible.
        PopulateHeader();
        // At most one hint opens per launch, in this priority: the multiplayer hand, then
        // customization once LaunchCount is above 2, then the friends feature. Each flag is
        // cleared when its hint shows, so a hint appears only once.
        if (PlayerData.LaunchCount >= 1 && PlayerData.ShowMultiplayerHand)
        {
            PlayerData.ShowMultiplayerHand = false;
            multiplayerHand.SetActive(true);
        }
        else if (PlayerData.LaunchCount > 2 && PlayerData.ShowCustomization)
        {
            PlayerData.ShowCustomization = false;
            customizationScreen.SetActive(true);
        }
        else if (PlayerData.ShowFacebookFeature)
        {
            PlayerData.ShowFacebookFeature = false;
            friendsHintScreen.SetActive(true);
        }
    }
    #endregion

    #region DailyRanklistLogic

    /// <summary>
    /// Counts down to the daily ranklist reset. While the daily window is open it shows HH:MM:SS,
    /// or "Loading data..." once the time has run out. Two seconds past zero it asks the server for
    /// the daily reward and parks the timer at -256 until CheckDailyRankRewardCallback supplies a
    /// new time.
    /// </summary>
    void UpdateDailyRemainingTime()
    {
        if (remainingTime <= -255)
        {
            return;
        }
        remainingTime -= Time.fixedDeltaTime;
        if(dailyLeaderBoardWindow.gameObject.activeSelf)
        {
            if (remainingTime <= 0)
            {
                // The label is only written when it differs, so it is not reassigned on every
                // physics step.
                if (txtDailyRemainingTime.text != "Loading data...")
                {
                    txtDailyRemainingTime.text = "Loading data...";
                }
            }
            else
            {
                // 3725 seconds becomes 01:02:05.
                dailyRanklistRemainingSpan = System.TimeSpan.FromSeconds(remainingTime);
                txtDailyRemainingTime.text = string.Format("{0:00}:{1:00}:{2:00}", dailyRanklistRemainingSpan.Hours, dailyRanklistRemainingSpan.Minutes, dailyRanklistRemainingSpan.Seconds);
            }
        }
      
        if (remainingTime <= -2)
        {
            WebCommunication.instance.Call(WebCommunication.instance.checkDailyRankReward, new Dictionary<string, string>()
            {
                {"name" , PlayerData.MyName}
            }, CheckDailyRankRewardCallback);
            // Parking at -256 right after the request stops it from being sent again. The early
            // return at the top skips every step until the callback writes a new time.
            remainingTime = -256;
        }
    }

    /// <summary>
    /// The reply format is "amount_seconds": "150_3600" grants 150 points through ShowDailyReward
    /// and restarts the daily timer at one hour, and an amount of 0 only restarts the timer. "-2",
    /// or any reply without exactly two parts, changes nothing; that leaves the timer parked at
    /// -256 and stops the startup chain here.
    /// </summary>
    void CheckDailyRankRewardCallback(string text)
    {
        string[] parts = text.Split('_');
        if (text == "-2" || parts.Length != 2)
        {
            return;
        }
        int amount = int.Parse(parts[0]);
        remainingTime = float.Parse(parts[1]);
        if (amount != 0)
        {
            StartCoroutine(ShowDailyReward(amount));
        }

        // Besides handling the reward, this callback continues the startup chain: it adds 8 to the
        // load counter and requests the chest time, whose callback sets the counter to 100. It
        // does the same when the daily timer triggers it later, so the chest time is refreshed
        // then too.
        splashScreenPercent += 8;
        CallGetChestRewardRemainingTime();
    }
    #endregion

    #region Init Logic

    /// <summary>
    /// Handles the server version reply. Only a byte equal to PlayerData.version lets the menu
    /// continue. Anything else, a failed parse included, hides the main window, ends the splash and
    /// shows the version dialog.
    /// </summary>
    void InitScene(string versionResult)
    {
        if (byte.TryParse(versionResult, out byte serverVersion) && PlayerData.version == serverVersion)
        {
            splashScreenPercent += 8;
            Application.targetFrameRate = 60;
            SetRegisterButton(true);
            // New players stop at the register window. Init, which sets the sound sliders, runs
            // later from RegisterCallback.
            if (!PlayerData.IsRegistered)
            {
                ShowRegisterWindow(false);
                return;
            }
            else
            {
                // A registered player not yet logged in this session logs in with the stored name
                // and hashed password. A player who is already logged in only needs the daily
                // reward check, which continues the chain.
                if (!PlayerData.isLoggedIn)
                {
                    Login(true);
                }
                else
                {
                    WebCommunication.instance.Call(WebCommunication.instance.checkDailyRankReward, new Dictionary<string, string>()
                {
                    {"name" , PlayerData.MyName}
                }, CheckDailyRankRewardCallback);
                }
            }
            // Only registered players reach this point.
            Init();
        }
        else
        {
            mainWindow.gameObject.SetActive(false);
            splashScreenPercent = 100;
            versionMissmatchDialog.SetActive(true);
        }
    }


    /// <summary>
    /// Copies the stored sound and music volumes into their sliders.
    /// </summary>
    void Init()
    {
        soundsSlider.value = PlayerData.SoundsVolume;
        musicSlider.value = PlayerData.MusicVolume;
    }

    /// <summary>
    /// Writes every header and currency value from PlayerData. When a value's static new* flag is
    /// set, its icon pulses and its RollingNumberEffect rolls to the new number. Otherwise the text
    /// is set directly and currentNumber is synced, so a later roll starts from the shown value.
    /// The flags are static, so they can be set before this menu reads them, and all of them are
    /// cleared here: each change animates once.
    /// </summary>
    public void PopulateHeader()
    {
        if (newRank)
        {
            StartCoroutine(StartSinglePulse(hdrRankIcon, 0.1f));
            txtHeaderRank.GetComponent<RollingNumberEffect>().UpdateNumber(PlayerData.Rank);
        }
        else
        {
            txtHeaderRank.text = PlayerData.Rank.ToString();
            txtHeaderRank.GetComponent<RollingNumberEffect>().currentNumber = PlayerData.Rank;
        }
        if (newBattery)
        {
            RefreshAllPowerUpItems();
            StartCoroutine(StartSinglePulse(hdrPointIcon, 0.1f));
            txtHeaderPoints.GetComponent<RollingNumberEffect>().UpdateNumber(PlayerData.Points);
        }
        else
        {
            txtHeaderPoints.text = PlayerData.Points.ToString();
            txtHeaderPoints.GetComponent<RollingNumberEffect>().currentNumber = PlayerData.Points;
        }
        txtHeaderName.text = PlayerData.MyName;
        if (newWins)
        {
            StartCoroutine(StartSinglePulse(hdrWinsIcon, 0.1f));
            txtHeaderWins.GetComponent<RollingNumberEffect>().UpdateNumber(PlayerData.Wins);
        }
        else
        {
            txtHeaderWins.text = PlayerData.Wins.ToString();
            txtHeaderWins.GetComponent<RollingNumberEffect>().currentNumber = PlayerData.Wins;
        }
        if (newLosses)
        {
            StartCoroutine(StartSinglePulse(hdrLossesIcon, 0.1f));
            txtHeaderLosses.GetComponent<RollingNumberEffect>().UpdateNumber(PlayerData.Losses);
        }
        else
        {
            txtHeaderLosses.text = PlayerData.Losses.ToString();
            txtHeaderLosses.GetComponent<RollingNumberEffect>().currentNumber = PlayerData.Losses;
        }
        if (newBolts)
        {
            StartCoroutine(StartSinglePulse(txtPlayerBolts.transform, 0.1f));
            txtPlayerBolts.GetComponent<RollingNumberEffect>().UpdateNumber(PlayerData.Bolts);
        }
        else
        {
            txtPlayerBolts.text = PlayerData.Bolts.ToString();
            txtPlayerBolts.GetComponent<RollingNumberEffect>().currentNumber = PlayerData.Bolts;
        }
        if (newNuts)
        {
            StartCoroutine(StartSinglePulse(txtPlayerNuts.transform, 0.1f));
            txtPlayerNuts.GetComponent<RollingNumberEffect>().UpdateNumber(PlayerData.Nuts);
        }
        else
        {
            txtPlayerNuts.text = PlayerData.Nuts.ToString();
            txtPlayerNuts.GetComponent<RollingNumberEffect>().currentNumber = PlayerData.Nuts;
        }
        if (newProppelers)
        {
            StartCoroutine(StartSinglePulse(txtPlayerPropellers.transform, 0.1f));
            txtPlayerPropellers.GetComponent<RollingNumberEffect>().UpdateNumber(PlayerData.Propellers);
        }
        else
        {
            txtPlayerPropellers.text = PlayerData.Propellers.ToString();
            txtPlayerPropellers.GetComponent<RollingNumberEffect>().currentNumber = PlayerData.Propellers;
        }
        newRank = false;
        newBattery = false;
        newWins = false;
        newLosses = false;
        newBolts = false;
        newNuts = false;
        newProppelers = false;
        if (PlayerData.TutorialState >= 4)
        {
            SetNotifications();
            PopulateMapsBars();
        }
    }

    /// <summary>
    /// One button both registers and logs in, depending on the label ShowRegisterWindow gave it.
    /// Registration needs a nickname of 3 to 12 characters. The password is stored and sent only as
    /// an MD5 hash, and the request carries the player's current stats, power-ups and unlocked map.
    /// The button stays disabled until RegisterCallback answers.
    /// </summary>
    public void OnRegister()
    {
        if (txtRegisterButtonText.text == "Login")
        {
            Login();
        }
        else
        {
            if (string.IsNullOrEmpty(txtRegisterNickname.text) || txtRegisterNickname.text.Length <= 2)
            {
                txtStatus.text = "Nickname must be at least 3 charachters long";
                return;
            }
            if (txtRegisterNickname.text.Length > 12)
            {
                txtStatus.text = "Nickname cannot be longer than 12 symbols";
                return;
            }
            SetRegisterButton(false);
            txtStatus.text = string.Empty;
            PlayerData.MyName = txtRegisterNickname.text;
            PlayerData.Password = WebCommunication.Md5Sum(txtRegisterPassword.text);

            Dictionary<string, string> sendData = new Dictionary<string, string>();

            sendData.Add("name", PlayerData.MyName);
            sendData.Add("password", PlayerData.Password);
            sendData.Add("rank", PlayerData.Rank.ToString());
            sendData.Add("points", PlayerData.Points.ToString());
            sendData.Add("bolts", PlayerData.Bolts.ToString());
            sendData.Add("nuts", PlayerData.Nuts.ToString());
            sendData.Add("propellers", PlayerData.Propellers.ToString());
            sendData.Add("wins", PlayerData.Wins.ToString());
            sendData.Add("losses", PlayerData.Losses.ToString());
            sendData.Add("powerups", PlayerData.PowerUpsString.ToString());
            sendData.Add("dailyrank", PlayerData.DailyRank.ToString());
            sendData.Add("map_id", PlayerData.UnlockedMapId.ToString());

            WebCommunication.instance.Call(WebCommunication.instance.registerURL, sendData, RegisterCallback);
            // Analytics: a register event plus a profile keyed by nickname, with the registration
            // date in the device's short date format.
            Mixpanel.SendEvent("Register");
            Mixpanel.SetProfile(PlayerData.MyName);
            Mixpanel.SetProfileCustomParam("Register Date", System.DateTime.Now.ToShortDateString());
        }
    }

    /// <summary>
    /// The reply is an integer: -1 means the nickname is taken, and any other number is the new
    /// account ID. A reply that is not a number is treated as a connection failure. On success the
    /// player is marked registered and logged in, and the menu opens with the tutorial popups. If
    /// the live connection is down, it is started after the country and server host lookups.
    /// </summary>
    void RegisterCallback(string text)
    {
        SetRegisterButton(true);
        Debug.Log("Register callback : " + text);
        int result = -2;
        if (int.TryParse(text, out result))
        {
            if (result != -1)
            {
                PlayerData.IsRegistered = true;
                PlayerData.ID = (uint)result;
                PlayerData.isLoggedIn = true;
                ShowMainWindow();
                PopulateHeader();
                Init();
                tutorialPopups.SetActive(true);
                if (!PlayerData.IsConnectedToTCP)
                {
                    WebCommunication.instance.GetCountry();
                    WebCommunication.instance.GetServerHosts(ConnectTCPCallback);
                }
            }
            else
            {
                txtStatus.text = "Sorry, that nickname is taken";
            }
        }
        else
        {
            txtStatus.text = "Unable to connect to server. Try again later.";
        }
    }

    /// <summary>
    /// Sends a login request. A manual login checks for a nickname of at least 3 characters and
    /// stores the name and hashed password from the fields, while an auto login reuses the stored
    /// values. A new random pin from 50 to 4999 is saved in PlayerData and sent with the request.
    /// </summary>
    void Login(bool autoLogin = false)
    {
        if (!autoLogin)
        {
            if (string.IsNullOrEmpty(txtRegisterNickname.text) || txtRegisterNickname.text.Length <= 2)
            {
                txtStatus.text = "Nickname must be at least 3 charachters long";
                return;
            }
            SetRegisterButton(false);
            PlayerData.MyName = txtRegisterNickname.text;
            PlayerData.Password = WebCommunication.Md5Sum(txtRegisterPassword.text);
        }

        txtStatus.text = string.Empty;
        PlayerData.pin = Random.Range(50, 5000);
        Dictionary<string, string> sendData = new Dictionary<string, string>();

        sendData.Add("name", PlayerData.MyName);
        sendData.Add("password", PlayerData.Password);
        sendData.Add("pin", PlayerData.pin.ToString());


        WebCommunication.instance.Call(WebCommunication.instance.loginURL, sendData, LoginCallback);
    }

    /// <summary>
    /// A successful reply has exactly 32 underscore-separated fields. Any other shape returns to
    /// the login window: "1" reports a wrong password, "2" an unknown nickname, and anything else a
    /// server error.
    /// </summary>
    void LoginCallback(string text)
    {
        SetRegisterButton(true);
        string[] parts = text.Split('_');
        if (parts.Length != 32)
        {
            ShowRegisterWindow(true);

            if (text == "1")
            {
                txtStatus.text = "Login password is wrong. Please check nickname and password.";
            }
            else if (text == "2")
            {
                txtStatus.text = "Login nickname does not exist. Please check nickname.";
            }
            else
            {
                Debug.Log("Server error : " + text);
                txtStatus.text = "Login error. Please try again later or play offline.";
            }
            return;
        }
        PlayerData.isLoggedIn = true;

        // Field layout: 0 rank, 1 points, 2 bolts, 3 nuts, 4 propellers, 5 wins, 6 losses, 7
        // account ID. Fields from 8 are read by UpdatePowerUps, and this method next reads 24.
        // Then 24 daily rank, 25 daily reward amount, 26 daily timer seconds, 27 chest timer
        // seconds, 28 SuddenWins, 29 SuddenLosses, 30 highest rank, 31 unlocked map.
        PlayerData.Rank = uint.Parse(parts[0]);
        PlayerData.Points = uint.Parse(parts[1]);
        PlayerData.Bolts = uint.Parse(parts[2]);
        PlayerData.Nuts = uint.Parse(parts[3]);
        PlayerData.Propellers = uint.Parse(parts[4]);
        PlayerData.Wins = uint.Parse(parts[5]);
        PlayerData.Losses = uint.Parse(parts[6]);
        PlayerData.ID = uint.Parse(parts[7]);
        PlayerData.UpdatePowerUps(parts, 8);
        PlayerData.DailyRank = uint.Parse(parts[24]);

        int amount = int.Parse(parts[25]);
        if (amount != 0)
        {
            StartCoroutine(ShowDailyReward(amount));
        }

        remainingTime = float.Parse(parts[26]);
        chestRewardRemainingTime = float.Parse(parts[27]);

        PlayerData.SuddenWins = uint.Parse(parts[28]);
        PlayerData.SuddenLosses = uint.Parse(parts[29]);
        PlayerData.HighestRank = uint.Parse(parts[30]);

        PlayerData.UnlockedMapId = byte.Parse(parts[31]);

        // A chest timer already at or below zero means the free chest is ready now.
        if (chestRewardRemainingTime <= 0)
        {
            EnableChestReward();
        }


        // Login adds 12 to the load counter; the connection steps below add the rest.
        splashScreenPercent += 12;

        // Without a live connection, the country and server host lookups have to finish before the
        // drone progress request. Either way ConnectTCPCallback runs next and opens the live
        // connection.
        if (!PlayerData.IsConnectedToTCP)
        {
            WebCommunication.instance.GetCountry();
            WebCommunication.instance.GetServerHosts(() =>
            {
                WebCommunication.instance.RequestDroneProgressInfo(ConnectTCPCallback);
            });
        }
        else
        {
            WebCommunication.instance.RequestDroneProgressInfo(ConnectTCPCallback);
        }
        // The unlocked map and the currencies have just changed, so the map bars, the window and
        // the header are redrawn from the new values.
        PopulateMapsBars();
        ShowMainWindow();
        PopulateHeader();
    }

    /// <summary>
    /// Runs once the drone progress has arrived. During startup it adds 30 to the load counter. It
    /// then connects without starting a match search, and that ends in ConnectCallbackLogin, which
    /// sets the counter to 100.
    /// </summary>
    void ConnectTCPCallback()
    {
        if (splashScreen.activeSelf)
        {
            splashScreenPercent += 30;
            ShowMainWindow();
        }

        StartCoroutine(AutoConnectTCP(false));
    }

    /// <summary>
    /// Shows and grants a daily ranklist reward. After a one second pause the reward window scales
    /// up from zero and rolls to the amount; then the points are added and stats sent. skipCheck is
    /// needed because the background starts at scale zero, which StartSinglePulse would otherwise
    /// refuse. newBattery makes the next PopulateHeader animate the points.
    /// </summary>
    IEnumerator ShowDailyReward(int amount)
    {
        AudioManager.PlaySound(Sounds.Reward, 1);
        PlayerData.IncrementAchievement(3, 1);
        yield return new WaitForSeconds(1);
        dailyRewardLeaderboardWonWindow.SetActive(true);
        dailyRankRewardBackground.localScale = Vector3.zero;
        StartCoroutine(StartSinglePulse(dailyRankRewardBackground, 0.1f, 1.2f, true));
        rlnDailyRewardLeaderboard.UpdateNumber(amount);
        newBattery = true;
        PlayerData.IncrementPoints(amount);
        WebCommunication.instance.SendStats();
    }

    #endregion

    #region Other Window Logic

    /// <summary>
    /// Opens the nickname and password form. The button is labelled "Login" for a returning player
    /// and "Done" for a new one, and OnRegister branches on that label. The load counter jumps to
    /// 100 so the splash gives way to the form.
    /// </summary>
    public void ShowRegisterWindow(bool login = false)
    {
        registerWindow.gameObject.SetActive(true);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        txtRegisterButtonText.text = login ? "Login" : "Done";
        HideSideMenu();
        splashScreenPercent = 100;
        if (!login)
        {
            menuNamesHints.SetActive(true);
        }
        Debug.Log("ShowRegisterWindow : " + splashScreenPercent);
    }

    /// <summary>
    /// Returns to the main menu from any other window. The multiplayer check comes before the
    /// window is hidden, because the leave event needs the window still open to be sent. When
    /// connected, the server is told the player can receive challenges. The side panels slide in
    /// only after the tutorial, and the idle button animations are reset.
    /// </summary>
    public void ShowMainWindow()
    {
        if (multiplayerWindow.gameObject.activeSelf)
        {
            SendMixpanelLeaveMultiplayer();
        }
        mainWindow.gameObject.SetActive(true);
        mapsWindow.gameObject.SetActive(false);
        achievementsWindow.gameObject.SetActive(false);
        powerUpsWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        chooseServer.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        dailyLeaderBoardWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        dronesShopWindow.SetActive(false);
        dronesGarageWindow.SetActive(false);
        shopWindow.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        if (PlayerData.IsConnectedToTCP)
        {
            CommunicationScript.instance.SendMessage(NetworkCommand.SetAvailableToChallenge, null, false);
        }

        if (PlayerData.TutorialState >= 4)
        {
            ShowSideMenu();
        }
        StartCoroutine(ResetAllAnimatedButtons());
    }

    /// <summary>
    /// Hides the main menu, the other listed windows and the side panels; no window is opened here.
    /// </summary>
    public void ShowSinglePlayerWindow()
    {
        Mixpanel.SendEvent("Open Singleplayer");
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        HideSideMenu();
    }

    /// <summary>
    /// Opens matchmaking. The timestamp feeds the wait-time analytics. A connected player tells the
    /// server it is searching and starts polling at once; otherwise AutoConnectTCP connects first
    /// and starts the search from its callback. The window starts in the searching state, with the
    /// magnifying glass and time estimate shown and the opponent info hidden.
    /// </summary>
    public void ShowMultiPlayerWindow()
    {
        Mixpanel.SendEvent("Open Multiplayer");
        openMultiplayerTimeStamp = Time.time;
        multiplayerWindow.gameObject.SetActive(true);
        mapsWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        SetMultiplayerButtons(true);
        ClearMultiplayerWindow();

        if (CommunicationScript.instance.menuScript == null)
        {
            CommunicationScript.instance.menuScript = this;
            CommunicationScript.instance.txtStatus = txtMultiplayerStatus;
        }

        if (PlayerData.IsConnectedToTCP)
        {
            CommunicationScript.instance.SendMessage(NetworkCommand.SetLookingForOpponent, null, false);
            StartLookingForOpponent();
        }
        else
        {
            StartCoroutine(AutoConnectTCP());
        }

        magnifyingGlass.SetActive(true);
        txtMultiplayerEstimatedTime.gameObject.SetActive(true);
        txtMultiplayerStatus.color = PlayerData.GameOrangeColor;
        multiplayerOpponentInfoParent.SetActive(false);
        multiplayerDroneImagesParent.parent.gameObject.SetActive(false);
        HideSideMenu();
        multiplayerHand.SetActive(false);
        PlayerData.ShowMultiplayerHand = false;
    }

    /// <summary>
    /// Opens the all-time ranklist behind a loading label; GetHighscoreCallback swaps the label for
    /// the list when the rows arrive.
    /// </summary>
    public void ShowLeaderBoard()
    {
        leaderBoardWindow.gameObject.SetActive(true);
        mapsWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        txtLeaderBoardLoading.SetActive(true);
        leaderBoardScrollview.SetActive(false);
        GetHighScore();

        HideSideMenu();
        Mixpanel.SendEvent("Open Leaderboard");
    }

    /// <summary>
    /// Opens the daily ranklist: it sends both the rows request and the prizes request, and shows
    /// the player's own daily rank from PlayerData right away.
    /// </summary>
    public void ShowDailyLeaderboard()
    {
        dailyLeaderBoardWindow.gameObject.SetActive(true);
        mapsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        txtLeaderBoardDailyLoading.gameObject.SetActive(true);
        txtLeaderBoardDailyLoading.text = "Loading..";
        dailyLeaderBoardScrollview.SetActive(false);
        GetDailyHighScore();
        GetDailyRanklistPrizes();

        txtMyDailyRank.text = PlayerData.DailyRank.ToString();

        HideSideMenu();
        Mixpanel.SendEvent("Open Daily Leaderboard");
    }

    /// <summary>
    /// Opens the power-up window and refreshes each item. At TutorialState 2 it also shows the
    /// second tutorial hand.
    /// </summary>
    public void ShowPowerUps()
    {
        powerUpsWindow.gameObject.SetActive(true);
        mapsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        txtLeaderBoardLoading.SetActive(true);
        leaderBoardScrollview.SetActive(false);
        Mixpanel.SendEvent("Open Power Ups");
        PopulatePowerUps();

        HideSideMenu();

        if (PlayerData.TutorialState == 2)
        {
            tutorialPowerUpHandTwo.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the maps window with its content hidden behind a loading text; EnableMapsWindow shows
    /// the content one frame later.
    /// </summary>
    public void ShowMapsWindow()
    {
        mapsWindowSubParent.gameObject.SetActive(false);
        mapsWindow.gameObject.SetActive(true);
        mapsWindowLoadingText.gameObject.SetActive(true);
        powerUpsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        txtLeaderBoardLoading.SetActive(true);
        leaderBoardScrollview.SetActive(false);
        Mixpanel.SendEvent("Open Maps Window");
        HideSideMenu();
        StartCoroutine(EnableMapsWindow());
    }

    IEnumerator EnableMapsWindow()
    {
        // Waiting until the end of the frame lets the loading text draw before the content is
        // activated.
        yield return new WaitForEndOfFrame();
        mapsWindowSubParent.gameObject.SetActive(true);
        mapsWindowLoadingText.gameObject.SetActive(false);
        // The screen depends on the unlocked map. Below map 3 it is UnlockedMapId + 3, or + 2
        // right after a new map unlocks, so map 1 gives screen 4 normally and 3 just after
        // unlocking. From map 3 on it is always screen 5.
        if (PlayerData.UnlockedMapId < 3)
        {
            if (PlayerData.HasUnlockedNewMap)
            {
                mapsScrollerSnap.SetScreen(PlayerData.UnlockedMapId + 2);
            }
            else
            {
                mapsScrollerSnap.SetScreen(PlayerData.UnlockedMapId + 3);
            }
        }
        else
        {
            mapsScrollerSnap.SetScreen(5);
        }
        // The unlock reward is granted once: the flag and the badge are cleared as soon as the
        // reward starts.
        if (PlayerData.HasUnlockedNewMap)
        {
            StartCoroutine(ShowNewMapReward(PlayerData.NewMapUnlockReward));
            PlayerData.HasUnlockedNewMap = false;
            newMapUnlockedNotification.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the drone shop and clears both new-drone badges and the HasUnlockedNewDrones flag, so
    /// SetNotifications keeps the badges off until another drone unlocks.
    /// </summary>
    public void ShowDroneShop()
    {
        dronesShopWindow.SetActive(true);
        mapsWindow.gameObject.SetActive(false);
        dronesGarageWindow.SetActive(false);
        powerUpsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        txtLeaderBoardLoading.SetActive(true);
        leaderBoardScrollview.SetActive(false);
        PopulateDroneShop();
        Mixpanel.SendEvent("Open Drone Shop");
        HideSideMenu();
        newDroneUnlockedNotificationMiddleMenu.SetActive(false);
        newDroneUnlockedNotification.gameObject.SetActive(false);
        PlayerData.HasUnlockedNewDrones = false;
    }

    /// <summary>
    /// Opens the garage and builds or refreshes it through PopulateDroneGarage.
    /// </summary>
    public void ShowDroneGarage()
    {
        dronesGarageWindow.SetActive(true);
        mapsWindow.gameObject.SetActive(false);
        dronesShopWindow.SetActive(false);
        powerUpsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        txtLeaderBoardLoading.SetActive(true);
        leaderBoardScrollview.SetActive(false);
        PopulateDroneGarage();
        Mixpanel.SendEvent("Open Drone Garage");
        HideSideMenu();
    }

    public void ShowDroneGarageWingsTab()
    {
        StartCoroutine(ShowWingsTab());
    }

    /// <summary>
    /// Opens the garage, waits 0.4 seconds, then fires the wings tab button's press handler as if
    /// it had been tapped.
    /// </summary>
    IEnumerator ShowWingsTab()
    {
        ShowDroneGarage();
        yield return new WaitForSeconds(0.4f);
        wingsTabButton.OnClickDown.Invoke();
    }

    /// <summary>
    /// Opens the shop scrolled to the top (normalized position 1) and refreshes its prices.
    /// </summary>
    public void ShowShopWindow()
    {
        shopWindow.SetActive(true);
        shopWindow.GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1;
        dronesGarageWindow.SetActive(false);
        dronesShopWindow.SetActive(false);
        powerUpsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        txtLeaderBoardLoading.SetActive(true);
        leaderBoardScrollview.SetActive(false);
        PopulateShopWindow();
        Mixpanel.SendEvent("Open Shop Window");

        HideSideMenu();
    }

    /// <summary>
    /// Opens the achievements window and refills its items.
    /// </summary>
    public void ShowAchievementsWindow()
    {
        achievementsWindow.gameObject.SetActive(true);
        shopWindow.SetActive(false);
        dronesGarageWindow.SetActive(false);
        dronesShopWindow.SetActive(false);
        powerUpsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        txtLeaderBoardLoading.SetActive(true);
        leaderBoardScrollview.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        PopulateAchievementsWindow();
        Mixpanel.SendEvent("Open Achievements Window");
        HideSideMenu();
    }

    /// <summary>
    /// Opens the friends window and starts the Facebook loading chain in PopulateFriendsWindow.
    /// </summary>
    public void ShowFriendsWindow()
    {
        friendsWindow.gameObject.SetActive(true);
        achievementsWindow.gameObject.SetActive(false);
        shopWindow.SetActive(false);
        dronesGarageWindow.SetActive(false);
        dronesShopWindow.SetActive(false);
        powerUpsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        PopulateFriendsWindow();
        Mixpanel.SendEvent("Open Friends Window");
        HideSideMenu();
    }

    /// <summary>
    /// Opens the settings window with the Facebook, vibration and volume controls refreshed.
    /// </summary>
    public void ShowSettingsWindow()
    {
        settingsWindow.gameObject.SetActive(true);
        friendsWindow.gameObject.SetActive(false);
        achievementsWindow.gameObject.SetActive(false);
        shopWindow.SetActive(false);
        dronesGarageWindow.SetActive(false);
        dronesShopWindow.SetActive(false);
        powerUpsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        PopulateSettingsWindow();
        Mixpanel.SendEvent("Open Settings Window");
        HideSideMenu();
    }
    #endregion

    #region Multiplayer and Highscore

    /// <summary>
    /// Enables or disables the multiplayer close button, greying it out while disabled. It is
    /// disabled while connecting and once an opponent is found, so the player cannot leave at those
    /// points.
    /// </summary>
    public void SetMultiplayerButtons(bool enabledState)
    {
        if (enabledState)
        {
            btnCloseMultiplayer.interactable = true;
            UI_Helper.RemoveGrayscale(btnCloseMultiplayer.gameObject, true);
        }
        else
        {
            btnCloseMultiplayer.interactable = false;
            UI_Helper.MakeGrayScale(btnCloseMultiplayer.gameObject, true);
        }
    }

    /// <summary>
    /// Enables or disables the register/login button the same way; it stays disabled while a
    /// request is pending.
    /// </summary>
    public void SetRegisterButton(bool enabledState)
    {
        if (enabledState)
        {
            btnRegister.interactable = true;
            UI_Helper.RemoveGrayscale(btnRegister.gameObject, true);
        }
        else
        {
            btnRegister.interactable = false;
            UI_Helper.MakeGrayScale(btnRegister.gameObject, true);
        }
    }

    public void ClearMultiplayerWindow()
    {
        txtMultiplayerStatus.text = string.Empty;
        txtMultiplayerOpponentName.text = string.Empty;
        txtMultiplayerOpponentRank.text = string.Empty;
        txtMultiplayerOpponentWins.text = string.Empty;
        txtMultiplayerOpponentLosses.text = string.Empty;
    }

    /// <summary>
    /// Switches the multiplayer window from searching to matched. It fills in the opponent's name
    /// and record and hides the estimate, which also ends the LookForOpponent loop. The opponent's
    /// drone is drawn with its own body and base.
    /// </summary>
    public void PopulateMultiplayerOpponent(string opponentName, uint opponentRank, uint opponentWins, uint opponentLosses, Drone droneProfile)
    {
        Mixpanel.SendEvent("Start Duel");
        txtMultiplayerOpponentName.text = opponentName;
        txtMultiplayerOpponentRank.text = opponentRank.ToString();
        txtMultiplayerOpponentWins.text = opponentWins.ToString();
        txtMultiplayerOpponentLosses.text = opponentLosses.ToString();
        SetMultiplayerButtons(false);
        txtMultiplayerEstimatedTime.gameObject.SetActive(false);
        magnifyingGlass.SetActive(false);
        multiplayerOpponentInfoParent.SetActive(true);
        multiplayerDroneImagesParent.parent.gameObject.SetActive(true);
        PopulateSingleDroneImages(droneProfile.droneIndex, droneProfile.currentBodyIndex, droneProfile.currentBaseIndex, multiplayerDroneImagesParent);
    }

    /// <summary>
    /// Opens the live connection to WebCommunication.ServerHost with the close button disabled.
    /// With lookForOpponent the callback is StartLookingForOpponent; without it,
    /// ConnectCallbackLogin finishes the startup chain.
    /// </summary>
    IEnumerator AutoConnectTCP(bool lookForOpponent = true)
    {
        SetMultiplayerButtons(false);
        yield return new WaitForEndOfFrame();

        System.Action callback = null;
        if (lookForOpponent)
        {
            callback = StartLookingForOpponent;
        }
        else
        {
            callback = ConnectCallbackLogin;
        }
        Debug.Log("AutoConnectTCP");
        CommunicationScript.instance.OnConnect(WebCommunication.instance.ServerHost, callback);
    }

    /// <summary>
    /// Starts the match poll if the live connection is running, otherwise shows the maintenance
    /// screen.
    /// </summary>
    public void StartLookingForOpponent()
    {
        if (CommunicationScript.instance.isRunning)
        {
            SetMultiplayerButtons(true);
            StartCoroutine(LookForOpponent(PlayerData.LookForOpponentTime));
        }
        else
        {
            Debug.Log("Not running communication");
            serverMaintenanceScreen.SetActive(true);
        }
    }

    /// <summary>
    /// Polls for a match every PlayerData.checkForOpponentFrequency seconds and shows the rounded
    /// remaining estimate: with 10 seconds and a frequency of 2 it polls at 10, 8, 6, 4 and 2. The
    /// loop also ends once the estimate text leaves the hierarchy, which happens when an opponent
    /// is found or the window closes. If the multiplayer window is still open after the loop, a
    /// last OnFindMatch(true) call is made.
    /// </summary>
    IEnumerator LookForOpponent(float seconds)
    {
        Mixpanel.SendEvent("Search for opponent");
        isWaitingOpponent = true;
        CommunicationScript.instance.txtStatus.text = "Looking for opponent...";
        yield return new WaitForEndOfFrame();
        while (seconds > 0 && txtMultiplayerEstimatedTime.gameObject.activeInHierarchy)
        {
            CommunicationScript.instance.OnFindMatch(false);
            txtMultiplayerEstimatedTime.text = string.Format("Estimated time left : {0} sec", Mathf.RoundToInt(seconds));
            yield return new WaitForSeconds(PlayerData.checkForOpponentFrequency);
            seconds -= PlayerData.checkForOpponentFrequency;
        }
        if (multiplayerWindow.gameObject.activeSelf)
        {
            isWaitingOpponent = false;
            CommunicationScript.instance.OnFindMatch(true);
        }
    }

    /// <summary>
    /// Last step of the startup chain. It shows the maintenance screen if the connection did not
    /// start, pushes the player stats to the live connection and sets the load counter to 100.
    /// </summary>
    void ConnectCallbackLogin()
    {
        if (!CommunicationScript.instance.isRunning)
        {
            serverMaintenanceScreen.SetActive(true);
        }
        CommunicationScript.UpdatePlayerStats();
        splashScreenPercent = 100;
    }

    /// <summary>
    /// An online check reply does not say which list asked for it, so it goes to whichever window
    /// is open, checked in this order: friends, profile (which reads only the first result), daily
    /// ranklist, all-time ranklist. With none of them open, the reply is dropped.
    /// </summary>
    public void ManagePlayersOnlineResult(bool[] results)
    {
        if (friendsWindow.gameObject.activeSelf)
        {
            OnFacebookOnlineCheckReceived(results);
        }
        else if (profileWindow.gameObject.activeSelf)
        {
            OnProfileOnlineCheckReceived(results[0]);
        }
        else if (dailyLeaderBoardWindow.gameObject.activeSelf)
        {
            PopulateDailyRankListOnlinePlayers(results);
        }
        else if (leaderBoardWindow.gameObject.activeSelf)
        {
            PopulateRankListOnlinePlayers(results);
        }
    }

    /// <summary>
    /// Requests the all-time ranklist. On first use it caches the 50 row components under the
    /// scroll view's first child.
    /// </summary>
    public void GetHighScore()
    {
        WebCommunication.instance.Call(WebCommunication.instance.newHighScore, null, GetHighscoreCallback);
        if (leaderBoardItems == null)
        {
            leaderBoardItems = new LeaderboardItem[50];
            Transform box = leaderBoardScrollview.transform.GetChild(0);
            for (int i = 0; i < 50; i++)
            {
                leaderBoardItems[i] = box.GetChild(i).GetComponent<LeaderboardItem>();
            }
        }
    }

    public void GetDailyHighScore()
    {
        // The daily list is filled with its layout group and size fitter on and the scroller
        // optimization off, so the rows lay out normally. WaitAndDisable reverses this once the
        // rows are placed.
        dailyScrollerOptimization.isActive = false;
        dailyScrollerOptimization.GetComponent<VerticalLayoutGroup>().enabled = true;
        dailyScrollerOptimization.GetComponent<ContentSizeFitter>().enabled = true;

        WebCommunication.instance.Call(WebCommunication.instance.getDailyRanklist, null, GetDailyHighscoreCallback);
        if (dailyLeaderBoardItems == null)
        {
            Transform box = dailyLeaderBoardScrollview.transform.GetChild(0);
            int count = box.childCount;
            dailyLeaderBoardItems = new LeaderboardItem[count];
            for (int i = 0; i < count; i++)
            {
                dailyLeaderBoardItems[i] = box.GetChild(i).GetComponent<LeaderboardItem>();
            }
        }
    }

    /// <summary>
    /// Fills daily rows from tab-separated lines: columns 0 and 1 go to the row and column 2 is the
    /// player's game ID. Rows are numbered from 1 in reply order. An empty reply shows the
    /// nobody-played message instead. The IDs collected go out in one online check, so result j
    /// pairs with row j.
    /// </summary>
    void GetDailyHighscoreCallback(string text)
    {
        dailyLeaderBoardScrollview.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        List<uint> gameIDs = new List<uint>();
        int i = 0;
        using (System.IO.StringReader reader = new System.IO.StringReader(text))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] parts = line.Split('\t');

                LeaderboardItem item = dailyLeaderBoardItems[i];
                item.gameObject.SetActive(true);
                item.Populate(parts[0], string.Empty, string.Empty, parts[1], i + 1, this);
                gameIDs.Add(uint.Parse(parts[2]));
                i++;
            }
        }
        if (i == 0)
        {
            dailyLeaderBoardScrollview.SetActive(false);
            txtLeaderBoardDailyLoading.gameObject.SetActive(true);
            txtLeaderBoardDailyLoading.text = "Nobody played today yet. Be the first one and challenge somebody!";
        }
        else
        {
            txtLeaderBoardDailyLoading.gameObject.SetActive(false);
            dailyLeaderBoardScrollview.SetActive(true);
            // i continues from the last filled row, so every unused row is hidden.
            for (int j = dailyLeaderBoardItems.Length; i < j; i++)
            {
                dailyLeaderBoardItems[i].gameObject.SetActive(false);
            }
            // The layout is frozen one frame later, once the filled rows have positions.
            StartCoroutine(WaitAndDisable(dailyScrollerOptimization, gameIDs.Count));
        }

        CommunicationScript.instance.SendMessage(NetworkCommand.FacebookOnlineCheck, new FacebookIdsInfo()
        {
            gameIds = gameIDs.ToArray()
        }, false);
    }

    /// <summary>
    /// After one frame of normal layout, turns off the size fitter and layout group and hands the
    /// count rows to the ScrollerOptimization. It then runs one scroll update at the current
    /// position.
    /// </summary>
    IEnumerator WaitAndDisable(ScrollerOptimization scroller, int count)
    {
        yield return new WaitForEndOfFrame();
        scroller.GetComponent<ContentSizeFitter>().enabled = false;
        scroller.GetComponent<VerticalLayoutGroup>().enabled = false;
        scroller.InitChildren(count);
        scroller.isActive = true;
        scroller.OnScrollValueChange();
    }

    /// <summary>
    /// Result j belongs to row j because the IDs were sent in row order.
    /// </summary>
    void PopulateDailyRankListOnlinePlayers(bool[] results)
    {
        for (int i = results.Length, j = 0; j < i; j++)
        {
            dailyLeaderBoardItems[j].SetOnlineState(results[j]);
        }
    }

    /// <summary>
    /// Works like the daily version but with five columns: 0 to 3 go to the row and 4 is the game
    /// ID. Rows beyond the reply are hidden, and the list is shown even when the reply is empty.
    /// </summary>
    void GetHighscoreCallback(string text)
    {
        leaderBoardScrollview.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        List<uint> gameIDs = new List<uint>();
        int i = 0;
        using (System.IO.StringReader reader = new System.IO.StringReader(text))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] parts = line.Split('\t');

                LeaderboardItem item = leaderBoardItems[i];
                item.gameObject.SetActive(true);
                item.Populate(parts[0], parts[1], parts[2], parts[3], i + 1, this);
                gameIDs.Add(uint.Parse(parts[4]));
                i++;
            }
        }
        for (int j = leaderBoardItems.Length; i < j; i++)
        {
            leaderBoardItems[i].gameObject.SetActive(false);
        }
        txtLeaderBoardLoading.SetActive(false);
        leaderBoardScrollview.SetActive(true);
        CommunicationScript.instance.SendMessage(NetworkCommand.FacebookOnlineCheck, new FacebookIdsInfo()
        {
            gameIds = gameIDs.ToArray()
        }, false);
    }

    void PopulateRankListOnlinePlayers(bool[] results)
    {
        for (int i = results.Length, j = 0; j < i; j++)
        {
            leaderBoardItems[j].SetOnlineState(results[j]);
        }
    }

    /// <summary>
    /// Puts placeholder text in the three prize labels and requests the prizes.
    /// </summary>
    void GetDailyRanklistPrizes()
    {
        for (int i = 0; i < 3; i++)
        {
            dailyRanklistPrizes[i].text = "Loading...";
        }
        WebCommunication.instance.Call(WebCommunication.instance.getDailyRanklistPrizes, new Dictionary<string, string>(), GetDailyRanklistPrizesCallback, false);
    }

    void GetDailyRanklistPrizesCallback(string text)
    {
        string[] parts = text.Split('_');
        if (parts.Length != 3)
        {
            Debug.Log("result length wrong!");
            return;
        }
        for (int i = 0; i < 3; i++)
        {
            dailyRanklistPrizes[i].text = ". " + parts[i];
            for (int j = 1; j < i + 2; j++)
            {
                dailyRanklistPrizes[i].text = dailyRanklistPrizes[i].text.Insert(0, "I");
            }
        }
    }

    /// <summary>
    /// Reports the seconds since the multiplayer window opened and whether the opponent was an AI.
    /// </summary>
    public void SendMixpanelOpponentFound(bool isAI)
    {
        float dif = Time.time - openMultiplayerTimeStamp;
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("Time waited for opponent", dif);
        dict.Add("is AI", isAI.ToString());
        Mixpanel.SendEvent("Found opponent", dict);
    }

    /// <summary>
    /// Reports the seconds spent in the multiplayer window before leaving.
    /// </summary>
    public void SendMixpanelLeaveMultiplayer()
    {
        float dif = Time.time - openMultiplayerTimeStamp;
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("Time waited for opponent", dif);
        Mixpanel.SendEvent("Multiplayer Quit", dict);
    }
    #endregion

    /// <summary>
    /// Scales a target up to scaleFactor and back to 1 in fixed steps. Without skipCheck it starts
    /// only when the scale is exactly one, so a pulse is never stacked on one already running.
    /// MoveTowards moves speed along the 3D diagonal, so each axis changes by speed / √3: with
    /// speed 0.1 and a factor of 2 that is about 0.058 per step, 18 steps up. The shrink stops at
    /// 1.05 and then snaps to one.
    /// </summary>
    public IEnumerator StartSinglePulse(Transform target, float speed = 0.1f, float scaleFactor = 2f, bool skipCheck = false, float delay = 0)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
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

    void OnApplicationQuit()
    {
        PlayerData.UpdateOverAllPlayTime();
    }

    /// <summary>
    /// Opens the app's store listing.
    /// </summary>
    public void OnUpdateClicked()
    {
        Application.OpenURL("market://details?id=com.example.dronewars");
    }

    #region Power Ups
    /// <summary>
    /// Fixes the order in which power-ups appear in the power-up window. PopulatePowerUps reads
    /// entry j for slot j, so this list needs at least as many entries as AllPowerUps.
    /// </summary>
    void InitPowerUpsOrderList()
    {
        menuOrderPowerUps = new List<PowerUpType>();
        menuOrderPowerUps.Add(PowerUpType.Stun);
        menuOrderPowerUps.Add(PowerUpType.Rocket);
        menuOrderPowerUps.Add(PowerUpType.Health);
        menuOrderPowerUps.Add(PowerUpType.Camouflage);
        menuOrderPowerUps.Add(PowerUpType.Radar);
        menuOrderPowerUps.Add(PowerUpType.Bomb);
        menuOrderPowerUps.Add(PowerUpType.Magnet);
        menuOrderPowerUps.Add(PowerUpType.ReverseControl);
        menuOrderPowerUps.Add(PowerUpType.DamageDrones);
        menuOrderPowerUps.Add(PowerUpType.PortalJump);
        menuOrderPowerUps.Add(PowerUpType.Overclock);
        menuOrderPowerUps.Add(PowerUpType.RepairDrones);
        menuOrderPowerUps.Add(PowerUpType.ForceField);
        menuOrderPowerUps.Add(PowerUpType.SlowDown);
        menuOrderPowerUps.Add(PowerUpType.EnemyTeleport);
        menuOrderPowerUps.Add(PowerUpType.MachineGun);
    }
    /// <summary>
    /// Binds each menu slot to its power-up: slot j gets AllPowerUps[(int)menuOrderPowerUps[j]], so
    /// AllPowerUps is indexed by PowerUpType value. Slot 0 always shows Stun, whatever Stun's
    /// position in AllPowerUps.
    /// </summary>
    void PopulatePowerUps()
    {
        Debug.Log("PopulatePowerUps");
        for (int i = PlayerData.AllPowerUps.Count, j = 0; j < i; j++)
        {
            powerUpItems[j].powerUp = PlayerData.AllPowerUps[(int)menuOrderPowerUps[j]];
            powerUpItems[j].RefreshItem();
        }
    }

    /// <summary>
    /// Marks a power-up active and counts remainingPowerUps down from 2. The first pick changes the
    /// prompt to "Choose 1 Power Ups"; the second hides the prompt and disables the first six
    /// buttons.
    /// </summary>
    public void OnPowerUpChoosed(int id)
    {
        PlayerData.AllPowerUps[id].isActive = true;
        remainingPowerUps--;
        powerUpButtons[id].GetComponent<Image>().color = Color.green;
        if (remainingPowerUps <= 0)
        {
            txtChoosePowerUps.gameObject.SetActive(false);
            for (int i = 0; i < 6; i++)
            {
                powerUpButtons[i].enabled = false;
            }
        }
        else
        {
            txtChoosePowerUps.text = string.Format("Choose {0} Power Ups", remainingPowerUps);
        }
    }

    public void RefreshAllPowerUpItems()
    {
        PopulatePowerUps();
    }

    /// <summary>
    /// Shows only the help popup with this id among the first four; any other id hides all four.
    /// </summary>
    public void OnHelpPopupClicked(int id)
    {
        for (int i = 0; i < 4; i++)
        {
            helpPopups[i].SetActive(i == id);
        }
    }

    /// <summary>
    /// Application.Quit has no effect in the editor, so the call is skipped there.
    /// </summary>
    public void OnQuitClicked()
    {
        if (Application.isEditor)
        {
            return;
        }
        Application.Quit();
    }

    #endregion

    #region Drones
    /// <summary>
    /// Prepares the shop on each visit: the three currency labels pulse 0.25 seconds apart, the
    /// scroller callback points at the shop's info panel and the sell dialog closes. The scroller
    /// is filled only on the first visit. Later visits scroll to the selected drone at index + 1,
    /// because screens start at 1.
    /// </summary>
    void PopulateDroneShop()
    {
        txtPlayerBolts.text = PlayerData.Bolts.ToString();
        StartCoroutine(StartSinglePulse(txtPlayerBolts.transform, 0.3f, 2, true));
        txtPlayerNuts.text = PlayerData.Nuts.ToString();
        StartCoroutine(StartSinglePulse(txtPlayerNuts.transform, 0.3f, 2, true, 0.25f));
        txtPlayerPropellers.text = PlayerData.Propellers.ToString();
        StartCoroutine(StartSinglePulse(txtPlayerPropellers.transform, 0.3f, 2, true, 0.5f));

        droneShopScrollerSnap.CallbackMethod = PopulateDroneShopSingleDroneInfo;
        sellDroneDialog.SetActive(false);

        if (!isDroneShopPopulated)
        {
            RePopulateAllDronesShopScroller();
        }
        else
        {
            droneShopScrollerSnap.SetScreen(PlayerData.SelectedDroneIndex + 1);
        }
    }

    /// <summary>
    /// Scroller callback: screen n shows drone n - 1. currentSelectedDroneIndex is set before the
    /// range check, so even an invalid screen updates it. The panel shows name, arena, stats and
    /// skills, the newly-unlocked sign (once), and buy, select or sell controls depending on
    /// ownership, price and whether the drone's map is unlocked.
    /// </summary>
    void PopulateDroneShopSingleDroneInfo(int droneIndex)
    {
        droneIndex--;
        currentSelectedDroneIndex = droneIndex;
        if (droneIndex < 0 || droneIndex >= DroneData.allDrones.Length)
        {
            Debug.Log("drone index is wrong!");
            return;
        }
        Drone drone = DroneData.allDrones[droneIndex];
        txtDroneShopDroneName.text = drone.name;
        txtDroneShopArena.text = PlayerData.MapIdToName(drone.map_id);

        Color orangeColor = new Color(151f / 255, 188f / 255, 93f / 255, 255f / 255);

        if (drone.IsNewlyUnlocked)
        {
            drone.IsNewlyUnlocked = false;
            newlyUnlockedDroneSign.SetActive(true);
        }
        else
        {
            newlyUnlockedDroneSign.SetActive(false);
        }

        // Owned drones show Select, or a disabled Selected for the active drone. Selling needs
        // more than one owned drone.
        if (drone.isBought)
        {
            btnDroneShopBuy.gameObject.SetActive(false);
            btnDroneShopSelect.gameObject.SetActive(true);
            droneShopPriceParent.SetActive(false);
            Text txtSelect = btnDroneShopSelect.GetComponentInChildren<Text>();
            if (drone.droneIndex == PlayerData.SelectedDroneIndex)
            {
                txtSelect.text = "Selected";
                UI_Helper.MakeGrayScale(btnDroneShopSelect.gameObject);
                btnDroneShopSelect.interactable = false;
            }
            else
            {
                txtSelect.text = "Select";
                UI_Helper.RemoveGrayscale(btnDroneShopSelect.gameObject);
                btnDroneShopSelect.interactable = true;
            }

            UI_Helper.RemoveGrayscale(btnDroneShopBuy.gameObject);
            btnDroneShopBuy.interactable = true;
            txtDroneShopArena.color = orangeColor;
            btnSellDrone.SetActive(boughtDrones > 1);
            droneShopArenaText.SetActive(false);
            txtDroneShopArena.gameObject.SetActive(false);
        }
        else
        {
            btnDroneShopBuy.gameObject.SetActive(true);
            btnDroneShopSelect.gameObject.SetActive(false);
            btnSellDrone.SetActive(false);
            droneShopArenaText.SetActive(true);
            txtDroneShopArena.gameObject.SetActive(true);
            // Not owned but affordable: buying also needs the drone's map to be unlocked.
            // Otherwise the price is hidden and the arena text turns red and pulses.
            if (PlayerData.CanBuyItemWithPrice(drone.price))
            {
                if (drone.map_id <= PlayerData.UnlockedMapId)
                {
                    droneShopPriceParent.SetActive(true);
                    UI_Helper.RemoveGrayscale(btnDroneShopBuy.gameObject);
                    btnDroneShopBuy.interactable = true;
                    txtDroneShopArena.color = orangeColor;
                    txtDroneShopPriceBolts.color = orangeColor;
                    txtDroneShopPriceNuts.color = orangeColor;
                    txtDroneShopPricePropellers.color = orangeColor;
                }
                else
                {
                    droneShopPriceParent.SetActive(false);
                    UI_Helper.MakeGrayScale(btnDroneShopBuy.gameObject);
                    btnDroneShopBuy.interactable = false;
                    txtDroneShopArena.color = Color.red;
                    StartCoroutine(StartSinglePulse(txtDroneShopArena.transform, 0.12f, 1.2f, true));
                }

            }
            else
            {
                // Not affordable: buying is disabled and the price stays visible only when the map
                // is unlocked. Each currency the player lacks turns red and pulses, and so does
                // the arena when its map is still locked.
                droneShopPriceParent.SetActive(drone.map_id <= PlayerData.UnlockedMapId);
                UI_Helper.MakeGrayScale(btnDroneShopBuy.gameObject);
                btnDroneShopBuy.interactable = false;
                if (PlayerData.Bolts < drone.price.bolts)
                {
                    txtDroneShopPriceBolts.color = Color.red;
                    StartCoroutine(StartSinglePulse(txtDroneShopPriceBolts.transform, 0.12f, 1.4f, true));
                }
                if (PlayerData.Nuts < drone.price.nuts)
                {
                    txtDroneShopPriceNuts.color = Color.red;
                    StartCoroutine(StartSinglePulse(txtDroneShopPriceNuts.transform, 0.12f, 1.4f, true));
                }
                if (PlayerData.Propellers < drone.price.propellers)
                {
                    txtDroneShopPricePropellers.color = Color.red;
                    StartCoroutine(StartSinglePulse(txtDroneShopPricePropellers.transform, 0.12f, 1.4f, true));
                }
                if (drone.map_id <= PlayerData.UnlockedMapId)
                {
                    txtDroneShopArena.color = orangeColor;
                }
                else
                {
                    txtDroneShopArena.color = Color.red;
                    StartCoroutine(StartSinglePulse(txtDroneShopArena.transform, 0.12f, 1.2f, true));
                }
            }
            txtDroneShopPriceBolts.text = drone.price.bolts.ToString();
            txtDroneShopPriceNuts.text = drone.price.nuts.ToString();
            txtDroneShopPricePropellers.text = drone.price.propellers.ToString();
        }
        imgDroneShopHealthBar.fillAmount = drone.healthBarValue;
        imgDroneShopPowerBar.fillAmount = drone.defaultPowerBarValue;
        imgDroneShopSpeedBar.fillAmount = drone.defaultSpeedBarValue;
        imgDroneShopMassBar.fillAmount = drone.massBarValue;
        // Skill slots: a slot holding byte.MaxValue, or listed in customPowerUpSlotIds, shows the
        // selector icon. Other slots show the power-up sprite with a level fill of (level + 1) /
        // 6, so level 2 fills half. Slots past the drone's skill count are hidden, and tapping a
        // slot opens its info popup.
        int imgCount = imgDroneShopSkills.Length;
        int droneSkillsCount = drone.supportedSkills.Length;
        for (int i = 0; i < imgCount; i++)
        {
            if (i < droneSkillsCount)
            {
                byte skillindex = drone.supportedSkills[i];
                if (drone.supportedSkills[i] < 0 || (skillindex != byte.MaxValue && skillindex >= allPowerUpsSprites.Length))
                {
                    Debug.LogFormat("Current supported skill {0} is not found in all images.Drone index {1}",
                         drone.supportedSkills[i], drone.droneIndex);
                }
                else
                {
                    Image imgCurrent = imgDroneShopSkills[i];
                    imgCurrent.gameObject.SetActive(true);
                    if (skillindex == byte.MaxValue || (drone.customPowerUpSlotIds != null && drone.customPowerUpSlotIds.Contains((byte)i)))
                    {
                        imgCurrent.sprite = imgPowerUpSelector.sprite;
                        imgCurrent.color = PlayerData.GameOrangeColor;
                        imgCurrent.transform.GetChild(0).gameObject.SetActive(false);
                        imgCurrent.transform.GetChild(1).gameObject.SetActive(true);
                        // A custom slot reports byte.MaxValue to the popup, whatever power-up it
                        // holds.
                        skillindex = byte.MaxValue;
                    }
                    else
                    {
                        imgCurrent.sprite = allPowerUpsSprites[skillindex];
                        imgCurrent.color = Color.white;
                        imgCurrent.transform.GetChild(0).gameObject.SetActive(true);
                        imgCurrent.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = (float)(PlayerData.AllPowerUps[skillindex].currentLevel + 1) / 6;

                        imgCurrent.transform.GetChild(1).gameObject.SetActive(false);
                    }
                    ButtonStateManager btn = imgCurrent.GetComponent<ButtonStateManager>();
                    btn.onClickUp = powerUpPopupScript.ShowPowerUp;
                    btn.upActionParameter = skillindex;
                }
            }
            else
            {
                imgDroneShopSkills[i].gameObject.SetActive(false);
            }
        }
        // The navigation arrows hide at the first and the last drone.
        if (droneIndex >= DroneData.allDrones.Length - 1)
        {
            btnDroneShopNextDrone.SetActive(false);
        }
        else
        {
            btnDroneShopNextDrone.SetActive(true);
        }
        if (droneIndex == 0)
        {
            btnDroneShopPreviousDrone.SetActive(false);
        }
        else
        {
            btnDroneShopPreviousDrone.SetActive(true);
        }
    }

    /// <summary>
    /// Draws one drone with four Image components taken from parent and its children, inactive ones
    /// included, in this order: base, body, core, propeller. The propeller is shown only for bodies
    /// that use propellers. With defaultParts the drone's stock body and base are drawn instead of
    /// the installed ones. Without a parent, the garage scroller child at the drone's position in
    /// boughtDronesIndexes is used. Any other image count, an out-of-range index or a null drone
    /// leaves the images unchanged.
    /// </summary>
    void PopulateSingleDroneImages(int droneIndex, Transform parent = null, bool defaultParts = false)
    {
        if (droneIndex < 0 || droneIndex >= DroneData.allDrones.Length)
        {
            Debug.Log("drone index is wrong : " + droneIndex);
            return;
        }
        if (parent == null)
        {
            parent = droneGarageScrollerSnap.MainScrollRect.transform.GetChild(boughtDronesIndexes.IndexOf(droneIndex));
        }
        Image[] parts = parent.GetComponentsInChildren<Image>(true);
        if (parts.Length != 4)
        {
            Debug.Log("drone set is not made of 3 parts");
            return;
        }

        Drone currentDrone = DroneData.allDrones[droneIndex];
        if (currentDrone == null)
        {
            Debug.Log("currentDrone is null : " + droneIndex);
            return;
        }
        DronePartBody body = defaultParts ? DroneData.allDroneBodies[currentDrone.defaultBodyIndex] : currentDrone.Body;
        DronePart drBase = defaultParts ? DroneData.allDroneBases[currentDrone.defaultBaseIndex] : currentDrone.Base;
        parts[0].sprite = Resources.Load<Sprite>(drBase.imagePath);
        parts[1].sprite = Resources.Load<Sprite>(body.imagePath);
        parts[2].sprite = Resources.Load<Sprite>(currentDrone.Core.imagePath);
        if (body.isUsingPropellers)
        {
            parts[3].gameObject.SetActive(true);
            parts[3].sprite = Resources.Load<Sprite>(body.propellerImageMenu);
        }
        else
        {
            parts[3].gameObject.SetActive(false);
        }

        parts[0].transform.localPosition = drBase.menuCoordinates;
        parts[1].transform.localPosition = body.menuCoordinates;
        parts[2].transform.localPosition = currentDrone.Core.menuCoordinates;
        if (body.isUsingPropellers)
        {
            parts[3].transform.localPosition = body.propellerCoordinatesMenu;
        }
    }

    /// <summary>
    /// Draws the drone the same way but with an explicit body and base index. The garage uses it to
    /// preview a part before installing it, and the multiplayer window to draw the opponent's
    /// drone.
    /// </summary>
    public void PopulateSingleDroneImages(int droneIndex, int bodyIndex, int baseIndex, Transform parent = null)
    {
        if (droneIndex < 0 || droneIndex >= DroneData.allDrones.Length)
        {
            Debug.Log("drone index is wrong : " + droneIndex);
            return;
        }
        if (parent == null)
        {
            parent = droneGarageScrollerSnap.MainScrollRect.transform.GetChild(boughtDronesIndexes.IndexOf(droneIndex));
        }
        Image[] parts = parent.GetComponentsInChildren<Image>(true);
        if (parts.Length != 4)
        {
            Debug.Log("drone set is not made of 3 parts");
            return;
        }

        Drone currentDrone = DroneData.allDrones[droneIndex];
        if (currentDrone == null)
        {
            Debug.Log("currentDrone is null : " + droneIndex);
            return;
        }
        DronePartBody body = DroneData.allDroneBodies[bodyIndex];
        DronePart drBase = DroneData.allDroneBases[baseIndex];
        parts[0].sprite = Resources.Load<Sprite>(drBase.imagePath);
        parts[1].sprite = Resources.Load<Sprite>(body.imagePath);
        parts[2].sprite = Resources.Load<Sprite>(currentDrone.Core.imagePath);
        if (body.isUsingPropellers)
        {
            parts[3].gameObject.SetActive(true);
            parts[3].sprite = Resources.Load<Sprite>(body.propellerImageMenu);
        }
        else
        {
            parts[3].gameObject.SetActive(false);
        }

        parts[0].transform.localPosition = drBase.menuCoordinates;
        parts[1].transform.localPosition = body.menuCoordinates;
        parts[2].transform.localPosition = currentDrone.Core.menuCoordinates;
        if (body.isUsingPropellers)
        {
            parts[3].transform.localPosition = body.propellerCoordinatesMenu;
        }

        for (int i = 0; i < 4; i++)
        {
            parts[i].rectTransform.offsetMin = Vector2.zero;
            parts[i].rectTransform.offsetMax = Vector2.zero;
        }
    }

    /// <summary>
    /// Fills the shop scroller one drone per frame. When the screen's height-to-width ratio is not
    /// 0.6, each page is 670/800 of the canvas width, rounded, and the scroll limits span 16 pages:
    /// a 1200-wide canvas gives 1005-wide pages with limits -502.5 and 15577.5. Each drone is drawn
    /// with stock parts and greyed out while its map is locked. The scroller needs exactly one
    /// child per drone; otherwise nothing is filled.
    /// </summary>
    IEnumerator PopulateAllDronesScroller()
    {
        float ratio = (float)Screen.height / (float)Screen.width;
        float canvasWidth = (droneShopScrollerSnap.transform.root).GetComponent<RectTransform>().rect.width;
        if (ratio != 0.6f)
        {
            droneShopScrollerSnap.ScreenWidth = Mathf.RoundToInt(670 * canvasWidth / 800);
            droneShopScrollerSnap.minPosition = -(droneShopScrollerSnap.ScreenWidth / 2f);
            droneShopScrollerSnap.maxPosition = droneShopScrollerSnap.ScreenWidth * 16 - droneShopScrollerSnap.ScreenWidth / 2f;
        }

        int count = droneShopScrollerSnap.MainScrollRect.transform.childCount;
        if (DroneData.allDrones.Length == count)
        {
            for (int i = 0; i < count; i++)
            {
                PopulateSingleDroneImages(i, droneShopScrollerSnap.MainScrollRect.transform.GetChild(i), true);

                if (ratio != 0.6f)
                {
                    droneShopScrollerSnap.MainScrollRect.transform.GetChild(i).GetComponent<LayoutElement>().preferredWidth = droneShopScrollerSnap.ScreenWidth;
                }

                if (DroneData.allDrones[i].map_id <= PlayerData.UnlockedMapId)
                {
                    UI_Helper.RemoveGrayscale(droneShopScrollerSnap.MainScrollRect.transform.GetChild(i).gameObject, true);
                }
                else
                {
                    UI_Helper.MakeGrayScale(droneShopScrollerSnap.MainScrollRect.transform.GetChild(i).gameObject, true);
                }
                // Spreading the drones over frames keeps the splash updating, and each frame adds
                // 1 to the load counter while the splash shows.
                yield return new WaitForEndOfFrame();
                if (splashScreen.activeSelf)
                {
                    splashScreenPercent++;
                }

            }

            droneShopScrollerSnap.SetScreen(PlayerData.SelectedDroneIndex + 1);
        }
        else
        {
            Debug.Log("all drones != scroller count");
        }
    }

    /// <summary>
    /// Marks the shop as filled before the coroutine starts and refreshes the owned-drone count.
    /// </summary>
    public void RePopulateAllDronesShopScroller()
    {
        isDroneShopPopulated = true;
        boughtDrones = DroneData.BoughtDrones;
        StartCoroutine(PopulateAllDronesScroller());
    }

    /// <summary>
    /// Ignored while the scroller is still sliding, since its callback can still change
    /// currentSelectedDroneIndex then. After the purchase the currencies animate in the header, the
    /// garage is flagged for a rebuild so it lists the new drone, and the panel is redrawn for the
    /// same drone.
    /// </summary>
    public void BuyDrone()
    {
        if (droneShopScrollerSnap.isAutosliding)
        {
            return;
        }
        if (currentSelectedDroneIndex < 0 || currentSelectedDroneIndex >= DroneData.allDrones.Length)
        {
            Debug.Log("BuyDrone drone index is wrong!");
            return;
        }
        DroneData.BuyDrone(currentSelectedDroneIndex);
        boughtDrones = DroneData.BoughtDrones;
        newNuts = true;
        newBolts = true;
        newProppelers = true;
        PopulateHeader();
        isDroneGaragePopulated = false;
        PopulateDroneShopSingleDroneInfo(currentSelectedDroneIndex + 1);

        Dictionary<string, object> drict = new Dictionary<string, object>();
        drict.Add("Drone Index", currentSelectedDroneIndex);
        drict.Add("Over all time so far", PlayerData.OverAllPlayTime);
        drict.Add("Map Name", PlayerData.UnlockedMapId);
        Mixpanel.SendEvent("Bye Drone", drict);
    }

    /// <summary>
    /// Makes the viewed drone the active one, unless any visible scroller is still sliding. The
    /// choice is saved through WebCommunication and pushed to the live connection, then the open
    /// view is redrawn. The garage finds its screen number through boughtDronesIndexes.
    /// </summary>
    public void SelectDrone()
    {
        if (droneGarageScrollerSnap.isAutosliding || droneShopScrollerSnap.isAutosliding || (smallBodiesScrollerSnap.gameObject.activeInHierarchy && smallBodiesScrollerSnap.isAutosliding || smallBasesScrollerSnap.gameObject.activeInHierarchy && smallBasesScrollerSnap.isAutosliding))
        {
            return;
        }
        PlayerData.SelectedDroneIndex = currentSelectedDroneIndex;
        WebCommunication.instance.CallSaveDroneProgress();
        CommunicationScript.UpdatePlayerStats();
        if (dronesGarageWindow.activeInHierarchy)
        {
            PopulateDroneGarageSingleDroneInfo(boughtDronesIndexes.IndexOf(currentSelectedDroneIndex) + 1);
        }
        else
        {
            PopulateDroneShopSingleDroneInfo(currentSelectedDroneIndex + 1);
        }
    }

    /// <summary>
    /// The offer shows half of each price component: 300 bolts shows as 150.
    /// </summary>
    public void OpenSellDroneDialog()
    {
        if (currentSelectedDroneIndex < 0 || currentSelectedDroneIndex >= DroneData.allDrones.Length)
        {
            Debug.Log("OpenSellDroneDialog drone index is wrong!");
            return;
        }
        sellDroneDialog.SetActive(true);
        Drone sellDrone = DroneData.allDrones[currentSelectedDroneIndex];
        txtSellDialogMessage.text = string.Format("Would you like to sell {0}", sellDrone.name);
        txtSellDialogBolts.text = (sellDrone.price.bolts / 2).ToString();
        txtSellDialogNuts.text = (sellDrone.price.nuts / 2).ToString();
        txtSellDialogPropellers.text = (sellDrone.price.propellers / 2).ToString();
    }

    /// <summary>
    /// Sells the viewed drone through DroneData, refreshes the owned count that the sell button
    /// depends on and animates the currencies.
    /// </summary>
    public void OnSellDroneClicked()
    {
        if (currentSelectedDroneIndex < 0 || currentSelectedDroneIndex >= DroneData.allDrones.Length)
        {
            Debug.Log("OnSellDroneClicked drone index is wrong!");
            return;
        }
        sellDroneDialog.SetActive(false);
        DroneData.SellDrone(currentSelectedDroneIndex);
        boughtDrones = DroneData.BoughtDrones;
        newBolts = true;
        newNuts = true;
        newProppelers = true;
        PopulateHeader();
        PopulateDroneShopSingleDroneInfo(currentSelectedDroneIndex + 1);

        Dictionary<string, object> drict = new Dictionary<string, object>();
        drict.Add("Drone Index", currentSelectedDroneIndex);
        drict.Add("Over all time so far", PlayerData.OverAllPlayTime);
        drict.Add("Map Name", PlayerData.UnlockedMapId);
        Mixpanel.SendEvent("Sell Drone", drict);
    }
    #endregion

    #region Drone Garage Logic

    /// <summary>
    /// Opens on the active drone. The three scroller callbacks are set on every visit. The drone
    /// scroller is built once, until BuyDrone clears isDroneGaragePopulated; later visits jump to
    /// the active drone and press the stats tab.
    /// </summary>
    void PopulateDroneGarage()
    {
        currentSelectedDroneIndex = PlayerData.SelectedDroneIndex;
        droneGarageScrollerSnap.CallbackMethod = PopulateDroneGarageSingleDroneInfo;
        smallBodiesScrollerSnap.CallbackMethod = OnSmallBodyMoved;
        smallBasesScrollerSnap.CallbackMethod = OnSmallBaseMoved;
        if (!isDroneGaragePopulated)
        {
            isDroneGaragePopulated = true;
            PopulateAllGarageDronesScroller();
        }
        else
        {
            droneGarageScrollerSnap.SetScreen(boughtDronesIndexes.IndexOf(PlayerData.SelectedDroneIndex) + 1);
            btnDroneGarageStatsTab.OnClickDown.Invoke();
        }
    }

    /// <summary>
    /// Garage scroller callback: screen n is entry n - 1 of boughtDronesIndexes, which gives the
    /// drone index. It redraws the select button, stat bars, level labels, skill slots, the body
    /// and base part lists and the upgrade panel, then re-applies the current tab.
    /// </summary>
    void PopulateDroneGarageSingleDroneInfo(int droneIndex)
    {
        droneIndex--;
        if (droneIndex < 0 || droneIndex >= boughtDronesIndexes.Count)
        {
            Debug.Log("droneIndex is wrong : " + droneIndex);
            return;
        }
        currentSelectedDroneIndex = boughtDronesIndexes[droneIndex];
        if (currentSelectedDroneIndex < 0 || currentSelectedDroneIndex >= DroneData.allDrones.Length)
        {
            Debug.Log("drone index is wrong!");
            return;
        }
        Drone drone = DroneData.allDrones[currentSelectedDroneIndex];
        txtDroneGarageDroneName.text = drone.name;
        if (drone.droneIndex != PlayerData.SelectedDroneIndex)
        {
            txtDroneGarageSelectButton.text = "Select";
            UI_Helper.RemoveGrayscale(txtDroneGarageSelectButton.transform.parent.gameObject);
            txtDroneGarageSelectButton.transform.parent.GetComponent<Button>().interactable = true;
        }
        else
        {
            txtDroneGarageSelectButton.text = "Selected";
            UI_Helper.MakeGrayScale(txtDroneGarageSelectButton.transform.parent.gameObject);
            txtDroneGarageSelectButton.transform.parent.GetComponent<Button>().interactable = false;
        }
        // Bars above 100% extend their right edge past the frame. The offset is reset first so
        // rect.width gives the unstretched width, then it is extended by (value - 1) × width: a
        // power value of 1.25 on a 200-wide bar gives offsetMax.x = 50.
        imgDroneGaragePowerBar.rectTransform.offsetMax = Vector2.zero;
        imgDroneGarageSpeedBar.rectTransform.offsetMax = Vector2.zero;
        imgDroneGaragePowerBar.rectTransform.offsetMax = drone.PowerBarValue > 1 ? new Vector2((drone.PowerBarValue - 1) * imgDroneGaragePowerBar.rectTransform.rect.width, 0) : Vector2.zero;
        imgDroneGarageSpeedBar.rectTransform.offsetMax = drone.SpeedBarValue > 1 ? new Vector2((drone.SpeedBarValue - 1) * imgDroneGarageSpeedBar.rectTransform.rect.width, 0) : Vector2.zero;
        // Levels are stored from 0 and shown from 1.
        txtLevelPowerStats.text = (drone.powerLevel + 1).ToString();
        txtLevelSpeedStats.text = (drone.speedLevel + 1).ToString();

        int imgCount = imgDroneGarageSkills.Length;
        int droneSkillsCount = drone.supportedSkills.Length;
        for (int i = 0; i < imgCount; i++)
        {
            if (i < droneSkillsCount)
            {
                byte skillindex = drone.supportedSkills[i];

                if (drone.supportedSkills[i] < 0 || (skillindex != byte.MaxValue && skillindex >= allPowerUpsSprites.Length))
                {
                    Debug.LogFormat("Current supported skill {0} is not found in all images.Drone index {1}",
                         drone.supportedSkills[i], drone.droneIndex);
                }
                else
                {
                    Image imgCurrent = imgDroneGarageSkills[i];
                    imgCurrent.gameObject.SetActive(true);
                    if (skillindex == byte.MaxValue)
                    {
                        imgCurrent.sprite = imgPowerUpSelector.sprite;
                        imgCurrent.color = PlayerData.GameOrangeColor;
                        imgCurrent.transform.GetChild(0).gameObject.SetActive(false);
                        imgCurrent.transform.GetChild(1).gameObject.SetActive(true);
                    }
                    else
                    {
                        imgCurrent.sprite = allPowerUpsSprites[skillindex];
                        imgCurrent.color = Color.white;
                        imgCurrent.transform.GetChild(0).gameObject.SetActive(true);
                        imgCurrent.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = (float)(PlayerData.AllPowerUps[skillindex].currentLevel + 1) / 6;

                        imgCurrent.transform.GetChild(1).gameObject.SetActive(false);
                    }
                    ButtonStateManager btn = imgCurrent.GetComponent<ButtonStateManager>();
                    // In the garage, tapping slot i opens the custom power-up popup for that slot.
                    // Child 2 marks a customizable slot that currently holds a power-up.
                    btn.onClickUp = ShowCustomPowerUpPopup;
                    btn.upActionParameter = i;
                    imgCurrent.transform.GetChild(2).gameObject.SetActive(drone.customPowerUpSlotIds != null && drone.customPowerUpSlotIds.Contains((byte)i) && skillindex != byte.MaxValue);
                }
            }
            else
            {
                imgDroneGarageSkills[i].gameObject.SetActive(false);
            }
        }
        // Body list: the drone's own default body plus every non-default body, so other drones'
        // default bodies are left out. The default body's thumbnail goes into the fixed first
        // item, and each screen is list position + 1.
        smallBodiesIndexes.Clear();
        for (int j = DroneData.allDroneBodies.Length, i = 0; i < j; i++)
        {
            DronePartBody currentBody = DroneData.allDroneBodies[i];
            if (currentBody == null)
            {
                Debug.Log("Body is null : " + i);
            }
            else
            {
                if (currentBody.partIndex == drone.defaultBodyIndex || !currentBody.isDefaultPart)
                {
                    smallBodiesIndexes.Add(currentBody.partIndex);
                }
            }
        }
        imgZeroSmallBody.sprite = Resources.Load<Sprite>(DroneData.allDroneBodies[drone.defaultBodyIndex].smallImagePath);
        smallBodiesScrollerSnap.SetScreen(smallBodiesIndexes.IndexOf(drone.currentBodyIndex) + 1);

        // The base list is built the same way as the body list.
        smallBasesIndexes.Clear();
        for (int j = DroneData.allDroneBases.Length, i = 0; i < j; i++)
        {
            DronePart currentBase = DroneData.allDroneBases[i];
            if (currentBase == null)
            {
                Debug.Log("Base is null : " + i);
            }
            else
            {
                if (currentBase.partIndex == drone.defaultBaseIndex || !currentBase.isDefaultPart)
                {
                    smallBasesIndexes.Add(currentBase.partIndex);
                }
            }
        }
        imgZeroSmallBase.sprite = Resources.Load<Sprite>(DroneData.allDroneBases[drone.defaultBaseIndex].smallImagePath);
        smallBasesScrollerSnap.SetScreen(smallBasesIndexes.IndexOf(drone.currentBaseIndex) + 1);

        // The upgrade bars use the same stretch as the stat bars.
        upgradesPowerBar.rectTransform.offsetMax = Vector2.zero;
        upgradesPowerBar.rectTransform.offsetMax = drone.PowerBarValue > 1 ? new Vector2((drone.PowerBarValue - 1) * upgradesPowerBar.rectTransform.rect.width, 0) : Vector2.zero;
        upgradesSpeedBar.rectTransform.offsetMax = Vector2.zero;
        upgradesSpeedBar.rectTransform.offsetMax = drone.SpeedBarValue > 1 ? new Vector2((drone.SpeedBarValue - 1) * upgradesSpeedBar.rectTransform.rect.width, 0) : Vector2.zero;
        txtUpgradePowerLevel.text = (drone.powerLevel + 1).ToString();
        txtUpgradeSpeedLevel.text = (drone.speedLevel + 1).ToString();

        // A stat is maxed when its level reaches the last index of droneUpgradesValues. With five
        // values, level 4 (shown as 5) is maxed: the price reads "Full" and the next-level widgets
        // are hidden.
        if (drone.powerLevel >= DroneData.droneUpgradesValues.Length - 1)
        {
            upgradesPowerBarNextLevel.gameObject.SetActive(false);
            txtUpgradePowerLevelNext.transform.parent.gameObject.SetActive(false);
            txtUpgradePowerNextLevelGain.gameObject.SetActive(false);
            txtUpgradePowerLevelNextBtn.transform.parent.gameObject.SetActive(false);
            txtUpgradePowerLevelNextBtn.transform.parent.parent.GetChild(1).gameObject.SetActive(false);
            txtUpgradePowerLevelNextPrice.text = "Full";
            btnUpgradePower.GetComponent<Image>().color = Color.gray;
            btnUpgradePower.interactable = false;
        }
        else
        {
            // Otherwise the next level (level + 2 as displayed), its bar, its percentage gain and
            // its battery price are shown. The upgrade button is enabled only when the price is
            // affordable.
            upgradesPowerBarNextLevel.gameObject.SetActive(true);
            txtUpgradePowerLevelNext.transform.parent.gameObject.SetActive(true);
            txtUpgradePowerNextLevelGain.gameObject.SetActive(true);
            txtUpgradePowerLevelNextBtn.transform.parent.gameObject.SetActive(true);
            txtUpgradePowerLevelNextBtn.transform.parent.parent.GetChild(1).gameObject.SetActive(true);
            txtUpgradePowerLevelNextPrice.text = drone.NextPowerUpgradePrice.batteries.ToString();

            upgradesPowerBarNextLevel.rectTransform.offsetMax = Vector2.zero;
            upgradesPowerBarNextLevel.rectTransform.offsetMax = drone.PowerBarValueNextLevel > 1 ? new Vector2((drone.PowerBarValueNextLevel - 1) * upgradesPowerBarNextLevel.rectTransform.rect.width, 0) : Vector2.zero;

            txtUpgradePowerNextLevelGain.text = string.Format("+{0}%", drone.PowerNextLevelProcentage);
            txtUpgradePowerLevelNext.text = (drone.powerLevel + 2).ToString();
            txtUpgradePowerLevelNextBtn.text = (drone.powerLevel + 2).ToString();
            if (PlayerData.CanBuyItemWithPrice(drone.NextPowerUpgradePrice))
            {
                btnUpgradePower.GetComponent<Image>().color = PlayerData.GameGreenDarkColor;
                btnUpgradePower.interactable = true;
                txtUpgradePowerLevelNextPrice.color = Color.white;
            }
            else
            {
                btnUpgradePower.GetComponent<Image>().color = Color.gray;
                btnUpgradePower.interactable = false;
                txtUpgradePowerLevelNextPrice.color = Color.red;
            }
        }

        // Speed follows the same rules as power.
        if (drone.speedLevel >= DroneData.droneUpgradesValues.Length - 1)
        {
            upgradesSpeedBarNextLevel.gameObject.SetActive(false);
            txtUpgradeSpeedLevelNext.transform.parent.gameObject.SetActive(false);
            txtUpgradeSpeedNextLevelGain.gameObject.SetActive(false);
            txtUpgradeSpeedLevelNextBtn.transform.parent.gameObject.SetActive(false);
            txtUpgradeSpeedLevelNextBtn.transform.parent.parent.GetChild(1).gameObject.SetActive(false);
            txtUpgradeSpeedLevelNextPrice.text = "Full";
            btnUpgradeSpeed.GetComponent<Image>().color = Color.gray;
            btnUpgradeSpeed.interactable = false;
        }
        else
        {
            upgradesSpeedBarNextLevel.gameObject.SetActive(true);
            txtUpgradeSpeedLevelNext.transform.parent.gameObject.SetActive(true);
            txtUpgradeSpeedNextLevelGain.gameObject.SetActive(true);
            txtUpgradeSpeedLevelNextBtn.transform.parent.gameObject.SetActive(true);
            txtUpgradeSpeedLevelNextBtn.transform.parent.parent.GetChild(1).gameObject.SetActive(true);
            txtUpgradeSpeedLevelNextPrice.text = drone.NextSpeedUpgradePrice.batteries.ToString();
            upgradesSpeedBarNextLevel.rectTransform.offsetMax = Vector2.zero;
            upgradesSpeedBarNextLevel.rectTransform.offsetMax = drone.SpeedBarValueNextLevel > 1 ? new Vector2((drone.SpeedBarValueNextLevel - 1) * upgradesSpeedBarNextLevel.rectTransform.rect.width, 0) : Vector2.zero;

            txtUpgradeSpeedNextLevelGain.text = string.Format("+{0}%", drone.SpeedNextLevelProcentage);
            txtUpgradeSpeedLevelNext.text = (drone.speedLevel + 2).ToString();
            txtUpgradeSpeedLevelNextBtn.text = (drone.speedLevel + 2).ToString();
            if (PlayerData.CanBuyItemWithPrice(drone.NextSpeedUpgradePrice))
            {
                btnUpgradeSpeed.GetComponent<Image>().color = PlayerData.GameGreenDarkColor;
                btnUpgradeSpeed.interactable = true;
                txtUpgradeSpeedLevelNextPrice.color = Color.white;
            }
            else
            {
                btnUpgradeSpeed.GetComponent<Image>().color = Color.gray;
                btnUpgradeSpeed.interactable = false;
                txtUpgradeSpeedLevelNextPrice.color = Color.red;
            }
        }

        if (droneIndex >= boughtDronesIndexes.Count - 1)
        {
            btnDroneGarageNextDrone.SetActive(false);
        }
        else
        {
            btnDroneGarageNextDrone.SetActive(true);
        }
        if (droneIndex == 0)
        {
            btnDroneGaragePreviousDrone.SetActive(false);
        }
        else
        {
            btnDroneGaragePreviousDrone.SetActive(true);
        }
        // Re-applying the tab restarts its animations and draws the drone with its installed
        // parts.
        OnDroneGarageChangeTab(currentGarageTab);
    }

    /// <summary>
    /// Builds the garage scroller from the owned drones. Owned drones move to the front in drone
    /// index order and unowned ones are hidden. Moving child i to an earlier position leaves every
    /// child after i in place, so each original child is visited once. Afterwards child k,
    /// boughtDronesIndexes[k] and screen k + 1 all refer to the same drone.
    /// </summary>
    void PopulateAllGarageDronesScroller()
    {
        boughtDronesIndexes.Clear();
        float ratio = (float)Screen.height / (float)Screen.width;
        float canvasWidth = (droneGarageScrollerSnap.transform.root).GetComponent<RectTransform>().rect.width;
        float droneScreenWidth = Mathf.RoundToInt(670 * canvasWidth / 800);
        // Same responsive sizing as the shop. The small part scrollers get 255/800 of the canvas
        // width and limits for 21 pages.
        if (ratio != 0.6f)
        {
            droneGarageScrollerSnap.ScreenWidth = (int)droneScreenWidth;

            float smallScreenWidth = Mathf.RoundToInt(255 * canvasWidth / 800);
            smallBodiesScrollerSnap.ScreenWidth = (int)smallScreenWidth;
            smallBasesScrollerSnap.ScreenWidth = (int)smallScreenWidth;
            smallBodiesScrollerSnap.minPosition = -(smallBodiesScrollerSnap.ScreenWidth / 2f);
            smallBodiesScrollerSnap.maxPosition = smallBodiesScrollerSnap.ScreenWidth * 21 - smallBodiesScrollerSnap.ScreenWidth / 2f;
            smallBasesScrollerSnap.minPosition = -(smallBasesScrollerSnap.ScreenWidth / 2f);
            smallBasesScrollerSnap.maxPosition = smallBasesScrollerSnap.ScreenWidth * 21 - smallBasesScrollerSnap.ScreenWidth / 2f;
            for (int i = smallBodiesScrollerSnap.MainScrollRect.transform.childCount, j = 0; j < i; j++)
            {
                smallBodiesScrollerSnap.MainScrollRect.transform.GetChild(j).GetComponent<LayoutElement>().preferredWidth = (int)smallScreenWidth;
                smallBasesScrollerSnap.MainScrollRect.transform.GetChild(j).GetComponent<LayoutElement>().preferredWidth = (int)smallScreenWidth;
            }
        }



        int count = droneGarageScrollerSnap.MainScrollRect.transform.childCount;
        if (DroneData.allDrones.Length == count)
        {
            int boughtCount = 0;
            for (int i = 0; i < count; i++)
            {
                Drone drone = DroneData.allDrones[i];
                GameObject alligibleDrone = droneGarageScrollerSnap.MainScrollRect.transform.GetChild(i).gameObject;
                if (drone.isBought)
                {
                    alligibleDrone.SetActive(true);
                    PopulateSingleDroneImages(i, alligibleDrone.transform, false);
                    boughtDronesIndexes.Add(drone.droneIndex);
                    alligibleDrone.transform.SetSiblingIndex(boughtCount);
                    boughtCount++;
                }
                else
                {
                    alligibleDrone.SetActive(false);
                }

                if (ratio != 0.6f)
                {
                    alligibleDrone.GetComponent<LayoutElement>().preferredWidth = (int)droneScreenWidth;
                }
            }

            // Limits and screen count follow the owned count: 3 owned drones on 1005-wide pages
            // give -502.5 to 2512.5.
            droneGarageScrollerSnap.minPosition = -(droneGarageScrollerSnap.ScreenWidth / 2f);
            droneGarageScrollerSnap.maxPosition = droneGarageScrollerSnap.ScreenWidth * boughtDronesIndexes.Count - droneGarageScrollerSnap.ScreenWidth / 2f;
            droneGarageScrollerSnap.Screens = boughtDronesIndexes.Count;
            droneGarageScrollerSnap.SetScreen(boughtDronesIndexes.IndexOf(PlayerData.SelectedDroneIndex) + 1);
            btnDroneGarageStatsTab.OnClickDown.Invoke();
        }
        else
        {
            Debug.Log("all drones != scroller count");
        }

        // Part thumbnails: small scroller child i, from 1 up, shows part i + 15, so child 1 shows
        // part 16. Child 0 is the per-drone default thumbnail set in
        // PopulateDroneGarageSingleDroneInfo.
        for (int j = smallBodiesScrollerSnap.MainScrollRect.transform.childCount, i = 1; i < j; i++)
        {
            smallBodiesScrollerSnap.MainScrollRect.transform.GetChild(i).GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(DroneData.allDroneBodies[i + 15].smallImagePath);
            smallBasesScrollerSnap.MainScrollRect.transform.GetChild(i).GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(DroneData.allDroneBases[i + 15].smallImagePath);
        }
    }

    /// <summary>
    /// Highlights the chosen tab and refreshes it. Stats re-fill the four bars, body and base
    /// scroll to the installed part, and upgrades re-fill the current and next-level bars. Any fill
    /// already running on a bar is stopped first, so two coroutines never drive the same image.
    /// Afterwards the drone is redrawn with its installed parts, the customization hint is switched
    /// off and the tab is logged.
    /// </summary>
    public void OnDroneGarageChangeTab(int index)
    {
        currentGarageTab = index;
        Color orangeColor = new Color(255f / 255, 158f / 255, 0, 1);
        Color whiteColor = new Color(238f / 255, 166f / 255, 48f / 255, 1);
        switch (index)
        {
            case 0:
                txtStatsTab.color = orangeColor;
                txtBodyTab.color = whiteColor;
                txtBaseTab.color = whiteColor;
                txtUpgradeTab.color = whiteColor;

                Drone drone = DroneData.allDrones[currentSelectedDroneIndex];
                if (healthCoroutine != null)
                {
                    StopCoroutine(healthCoroutine);
                }
                if (powerCoroutine != null)
                {
                    StopCoroutine(powerCoroutine);
                }
                if (speedCoroutine != null)
                {
                    StopCoroutine(speedCoroutine);
                }
                if (massCoroutine != null)
                {
                    StopCoroutine(massCoroutine);
                }
                healthCoroutine = StartCoroutine(FillImage(imgDroneGarageHealthBar, drone.healthBarValue, 0, 0.35f));
                powerCoroutine = StartCoroutine(FillImage(imgDroneGaragePowerBar, drone.PowerBarValue, 0, 0.35f));
                speedCoroutine = StartCoroutine(FillImage(imgDroneGarageSpeedBar, drone.SpeedBarValue, 0, 0.35f));
                massCoroutine = StartCoroutine(FillImage(imgDroneGarageMassBar, drone.massBarValue, 0, 0.35f));
                break;
            case 1:
                txtStatsTab.color = whiteColor;
                txtBodyTab.color = orangeColor;
                txtBaseTab.color = whiteColor;
                txtUpgradeTab.color = whiteColor;
                smallBodiesScrollerSnap.SetScreen(smallBodiesIndexes.IndexOf(DroneData.allDrones[currentSelectedDroneIndex].currentBodyIndex) + 1);
                break;
            case 2:
                txtStatsTab.color = whiteColor;
                txtBodyTab.color = whiteColor;
                txtBaseTab.color = orangeColor;
                txtUpgradeTab.color = whiteColor;
                smallBasesScrollerSnap.SetScreen(smallBasesIndexes.IndexOf(DroneData.allDrones[currentSelectedDroneIndex].currentBaseIndex) + 1);
                break;
            case 3:
                txtStatsTab.color = whiteColor;
                txtBodyTab.color = whiteColor;
                txtBaseTab.color = whiteColor;
                txtUpgradeTab.color = orangeColor;
                drone = DroneData.allDrones[currentSelectedDroneIndex];

                if (powerUpgradeDefaultCoroutine != null)
                {
                    StopCoroutine(powerUpgradeDefaultCoroutine);
                }
                powerUpgradeDefaultCoroutine = StartCoroutine(FillImage(upgradesPowerBar, drone.PowerBarValue, 0, 0.35f));
                if (speedUpgradeDefaultCoroutine != null)
                {
                    StopCoroutine(speedUpgradeDefaultCoroutine);
                }
                speedUpgradeDefaultCoroutine = StartCoroutine(FillImage(upgradesSpeedBar, drone.SpeedBarValue, 0, 0.35f));
                // Next-level bars only animate when a next level exists.
                if (drone.powerLevel < DroneData.droneUpgradesValues.Length - 1)
                {
                    if (powerUpgradeCoroutine != null)
                    {
                        StopCoroutine(powerUpgradeCoroutine);
                    }
                    powerUpgradeCoroutine = StartCoroutine(FillImage(upgradesPowerBarNextLevel, drone.PowerBarValueNextLevel, 0, 0.35f));
                }
                if (drone.speedLevel < DroneData.droneUpgradesValues.Length - 1)
                {
                    if (speedUpgradeCoroutine != null)
                    {
                        StopCoroutine(speedUpgradeCoroutine);
                    }
                    speedUpgradeCoroutine = StartCoroutine(FillImage(upgradesSpeedBarNextLevel, drone.SpeedBarValueNextLevel, 0, 0.35f));
                }
                break;
        }
        PopulateSingleDroneImages(currentSelectedDroneIndex);
        PlayerData.ShowCustomization = false;
        Dictionary<string, object> drict = new Dictionary<string, object>();
        drict.Add("Garage Tab", index);
        drict.Add("Over all time so far", PlayerData.OverAllPlayTime);
        drict.Add("Map Name", PlayerData.UnlockedMapId);
        Mixpanel.SendEvent("Drone Garage Tab Opened", drict);
    }

    #endregion

    #region Custom Power Up Logic

    /// <summary>
    /// Opens the chooser for a slot listed in customPowerUpSlotIds; other slots only open the info
    /// popup for their power-up. Button 0 is "none" (byte.MaxValue) and button j is power-up j - 1.
    /// Each power-up button is wired to its image, marked as locked, in use or at its level, then
    /// moved to a position set by its required map. Finally the slot's current power-up is
    /// preselected.
    /// </summary>
    public void ShowCustomPowerUpPopup(object slotID)
    {
        if (droneGarageScrollerSnap.isAutosliding)
        {
            return;
        }
        choosedCustomPowerUpSlotID = (int)slotID;
        Drone drone = DroneData.allDrones[currentSelectedDroneIndex];
        if (drone.customPowerUpSlotIds != null && drone.customPowerUpSlotIds.Contains((byte)choosedCustomPowerUpSlotID))
        {
            customPowerUpsWindow.gameObject.SetActive(true);
            ButtonStateManager[] buttons = customPowerUpsParent.GetComponentsInChildren<ButtonStateManager>(true);
            for (int i = buttons.Length, j = 0; j < i; j++)
            {
                ButtonStateManager btn = buttons[j];
                if (j == 0)
                {
                    btn.onClickUp = OnSelectCustomPowerUp;
                    btn.upActionParameter = (int)byte.MaxValue;
                }
                else
                {
                    PowerUp powerUp = PlayerData.AllPowerUps[j - 1];
                    // The image is stored on the power-up so OnSelectCustomPowerUp can parent the
                    // selector to it.
                    powerUp.imgCurrentValue = btn.GetComponent<Image>();
                    powerUp.imgCurrentValue.sprite = allPowerUpsSprites[j - 1];
                    btn.onClickUp = OnSelectCustomPowerUp;
                    btn.upActionParameter = j - 1;
                    if (powerUp.requiredMap <= PlayerData.UnlockedMapId)
                    {
                        btn.transform.GetChild(1).gameObject.SetActive(false);
                        UI_Helper.RemoveGrayscale(btn.gameObject);
                        if (IsPowerUpAlreadyInUse(
                            DroneData.allDrones[currentSelectedDroneIndex],
                            powerUp.type))
                        {
                            btn.transform.GetChild(0).gameObject.SetActive(false);
                            btn.transform.GetChild(2).gameObject.SetActive(true);
                            btn.transform.GetChild(2).GetComponent<Text>().text = "<color=#EEA630FF>in use</color>";
                        }
                        else
                        {
                            btn.transform.GetChild(0).gameObject.SetActive(true);
                            btn.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = (float)(powerUp.currentLevel + 1) / 6;

                            btn.transform.GetChild(2).gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        btn.transform.GetChild(0).gameObject.SetActive(false);
                        btn.transform.GetChild(1).gameObject.SetActive(true);
                        UI_Helper.MakeGrayScale(btn.gameObject);
                        btn.transform.GetChild(2).gameObject.SetActive(true);
                        btn.transform.GetChild(2).GetComponent<Text>().text = "<color=white>locked</color>";
                    }

                    // Sibling positions by required map: map 0 → 1, map 1 → 6, map 2 → 10, map 3 →
                    // 13.
                    if (powerUp.requiredMap == 0)
                    {
                        btn.transform.SetSiblingIndex(1);
                    }
                    else if (powerUp.requiredMap == 1)
                    {
                        btn.transform.SetSiblingIndex(6);
                    }
                    else if (powerUp.requiredMap == 2)
                    {
                        btn.transform.SetSiblingIndex(10);
                    }
                    else if (powerUp.requiredMap == 3)
                    {
                        btn.transform.SetSiblingIndex(13);
                    }
                }
            }
            OnSelectCustomPowerUp((int)drone.supportedSkills[choosedCustomPowerUpSlotID]);
        }
        else
        {
            powerUpPopupScript.ShowPowerUp(drone.supportedSkills[choosedCustomPowerUpSlotID]);
        }

    }

    /// <summary>
    /// Previews a choice: the selector image moves under the chosen button and fills it. The
    /// confirm button is wired only for "none" or for an unlocked power-up that is in none of the
    /// drone's slots. The slot's own current power-up counts as in use, so reselecting it cannot be
    /// confirmed.
    /// </summary>
    public void OnSelectCustomPowerUp(object powerUpId)
    {
        int id = (int)powerUpId;
        if (id == byte.MaxValue)
        {
            imgPowerUpSelector.rectTransform.SetParent(customPowerUpsParent.GetChild(0));
            imgPowerUpSelector.rectTransform.offsetMin = Vector2.zero;
            imgPowerUpSelector.rectTransform.offsetMax = Vector2.zero;
            btnSelectCustomPowerUp.onClickUp = OnConfirmCustomPowerUpClicked;
            btnSelectCustomPowerUp.upActionParameter = powerUpId;
            btnSelectCustomPowerUp.GetComponent<Image>().color = PlayerData.GameBlueColor;
            txtSutomPowerUpInfoTitle.text = "None";
            txtCustomPowerUpInfo.text = "This will set the slot as empty";
        }
        else if (id >= 0 && id < PlayerData.AllPowerUps.Count)
        {
            if (currentSelectedDroneIndex < 0 || currentSelectedDroneIndex >= DroneData.allDrones.Length)
            {
                Debug.Log("drone index is wrong!");
                return;
            }
            PowerUp powerUp = PlayerData.AllPowerUps[id];
            imgPowerUpSelector.rectTransform.SetParent(powerUp.imgCurrentValue.transform);
            // As first sibling, the selector draws behind the button's other children.
            imgPowerUpSelector.rectTransform.SetAsFirstSibling();
            imgPowerUpSelector.rectTransform.offsetMin = Vector2.zero;
            imgPowerUpSelector.rectTransform.offsetMax = Vector2.zero;

            string status;
            bool unlockedTier = powerUp.requiredMap <= PlayerData.UnlockedMapId;
            if (unlockedTier)
            {
                if (IsPowerUpAlreadyInUse(
                    DroneData.allDrones[currentSelectedDroneIndex],
                    (PowerUpType)id))
                {
                    btnSelectCustomPowerUp.onClickUp = null;
                    status = "<color=#FFFFFFFF>Already in use</color>";
                    btnSelectCustomPowerUp.GetComponent<Image>().color = Color.gray;
                }
                else
                {
                    btnSelectCustomPowerUp.onClickUp = OnConfirmCustomPowerUpClicked;
                    btnSelectCustomPowerUp.upActionParameter = powerUpId;
                    status = "<color=#1DDB16FF>Available</color>";
                    btnSelectCustomPowerUp.GetComponent<Image>().color = PlayerData.GameBlueColor;
                }
            }
            else
            {
                status = "<color=#E14747FF>Locked</color>";
                btnSelectCustomPowerUp.onClickUp = null;
                btnSelectCustomPowerUp.GetComponent<Image>().color = Color.gray;
            }


            txtSutomPowerUpInfoTitle.text = powerUp.name;
            txtCustomPowerUpInfo.text = string.Format("{0}\nStatus : {1}\n", powerUp.powerUpInfo, status);
        }
    }

    /// <summary>
    /// True when any slot of the drone holds this type; empty slots (byte.MaxValue) never match. A
    /// null drone gives false.
    /// </summary>
    bool IsPowerUpAlreadyInUse(Drone drone, PowerUpType powerUpType)
    {
        if (drone == null)
        {
            Debug.Log("drone == null");
            return false;
        }
        for (int i = drone.supportedSkills.Length, j = 0; j < i; j++)
        {
            byte currentPowerUpId = drone.supportedSkills[j];
            if (currentPowerUpId != byte.MaxValue)
            {
                if (currentPowerUpId == (byte)powerUpType)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Writes the choice, or byte.MaxValue for none, into the slot being edited, saves all slots,
    /// redraws the garage and closes the window. Before closing, the selector goes back under the
    /// fixed "none" button.
    /// </summary>
    public void OnConfirmCustomPowerUpClicked(object powerUpId)
    {
        int id = (int)powerUpId;
        Debug.Log("Confirm PowerUp Id : " + id);
        if (currentSelectedDroneIndex < 0 || currentSelectedDroneIndex >= DroneData.allDrones.Length)
        {
            Debug.Log("drone index is wrong!");
            return;
        }

        if (id < 0 || (id != byte.MaxValue && id >= PlayerData.AllPowerUps.Count))
        {
            Debug.Log("power up id index is wrong! : " + id);
            return;
        }
        Drone drone = DroneData.allDrones[currentSelectedDroneIndex];

        if (choosedCustomPowerUpSlotID < 0 || choosedCustomPowerUpSlotID >= drone.supportedSkills.Length)
        {
            Debug.Log("choosedCustomPowerUpSlotID index is wrong! : " + choosedCustomPowerUpSlotID);
            return;
        }
        drone.supportedSkills[choosedCustomPowerUpSlotID] = (byte)id;
        drone.SaveAllSupportedPowerUps();
        PopulateDroneGarageSingleDroneInfo(boughtDronesIndexes.IndexOf(currentSelectedDroneIndex) + 1);
        imgPowerUpSelector.transform.SetParent(customPowerUpsParent.GetChild(0));
        customPowerUpsWindow.gameObject.SetActive(false);
    }
    #endregion

    #region Bodies Logic

    /// <summary>
    /// Body scroller callback: screen n shows smallBodiesIndexes[n - 1]. Owned or default bodies
    /// get Install, or a disabled Installed when the body is already on the viewed drone. Other
    /// bodies get a Buy button priced in batteries, enabled only when affordable. The preview draws
    /// this body with the drone's installed base.
    /// </summary>
    void OnSmallBodyMoved(int index)
    {
        index--;
        if (index < 0 || index > (smallBodiesIndexes.Count - 1))
        {
            Debug.Log("small body scroller snap index is wrong : " + index);
            Debug.Log("smallBodiesIndexes : " + smallBodiesIndexes.Count);
            return;
        }
        currentDroneGarageBodyIndex = smallBodiesIndexes[index];

        if (currentDroneGarageBodyIndex < 0 || currentDroneGarageBodyIndex > DroneData.allDroneBodies.Length - 1)
        {
            Debug.Log("small body index is wrong : " + currentDroneGarageBodyIndex);
            return;
        }
        DronePartBody currentDroneBody = DroneData.allDroneBodies[currentDroneGarageBodyIndex];

        if (currentDroneBody.isBought || currentDroneBody.isDefaultPart)
        {
            smallBodyBuyParent.SetActive(false);
            btnSmallBodyInstall.gameObject.SetActive(true);
            if (currentDroneBody.IsInstalledOn(currentSelectedDroneIndex))
            {
                btnSmallBodyInstall.GetComponentInChildren<Text>().text = "Installed";
                btnSmallBodyInstall.interactable = false;
                btnSmallBodyInstall.GetComponent<Image>().color = new Color(73f / 255, 85f / 255, 90f / 255);
            }
            else
            {
                btnSmallBodyInstall.GetComponentInChildren<Text>().text = "Install";
                btnSmallBodyInstall.interactable = true;
                btnSmallBodyInstall.GetComponent<Image>().color = new Color(0f / 255, 111f / 255, 164f / 255);
            }
        }
        else
        {
            smallBodyBuyParent.SetActive(true);
            btnSmallBodyInstall.gameObject.SetActive(false);
            Button btn = smallBodyBuyParent.GetComponentInChildren<Button>();
            Text text = smallBodyBuyParent.GetComponentInChildren<Text>();
            text.text = currentDroneBody.price.batteries.ToString();
            if (PlayerData.CanBuyItemWithPrice(currentDroneBody.price))
            {
                btn.interactable = true;
                btn.GetComponent<Image>().color = new Color(214f / 255, 165f / 255, 17f / 255);
                text.color = Color.white;
            }
            else
            {
                btn.interactable = false;
                btn.GetComponent<Image>().color = new Color(73f / 255, 85f / 255, 90f / 255);
                text.color = Color.red;
            }
        }

        int currentBaseIndex = DroneData.allDrones[currentSelectedDroneIndex].Base.partIndex;
        PopulateSingleDroneImages(currentSelectedDroneIndex, currentDroneGarageBodyIndex, currentBaseIndex);

        if (index >= smallBodiesIndexes.Count - 1)
        {
            btnDroneGarageBodyNext.SetActive(false);
        }
        else
        {
            btnDroneGarageBodyNext.SetActive(true);
        }
        if (index == 0)
        {
            btnDroneGarageBodyPrevious.SetActive(false);
        }
        else
        {
            btnDroneGarageBodyPrevious.SetActive(true);
        }
    }

    /// <summary>
    /// Installs the shown body on the viewed drone; blocked while either scroller is sliding. The
    /// body scroller is then set to that body's screen again.
    /// </summary>
    public void InstallBodyPart()
    {
        if (droneGarageScrollerSnap.isAutosliding || smallBodiesScrollerSnap.isAutosliding)
        {
            return;
        }
        DroneData.AssignPartToDrone(DronePartType.Body, currentDroneGarageBodyIndex, currentSelectedDroneIndex);
        smallBodiesScrollerSnap.SetScreen(smallBodiesIndexes.IndexOf(currentDroneGarageBodyIndex) + 1);

        Dictionary<string, object> drict = new Dictionary<string, object>();
        drict.Add("Over all time so far", PlayerData.OverAllPlayTime);
        drict.Add("Map Name", PlayerData.UnlockedMapId);
        Mixpanel.SendEvent("Install Body Part", drict);
    }

    /// <summary>
    /// Buys the shown body for the viewed drone and animates the battery count in the header.
    /// </summary>
    public void OnBuyDroneBodyPart()
    {
        if (droneGarageScrollerSnap.isAutosliding || smallBodiesScrollerSnap.isAutosliding)
        {
            return;
        }
        Debug.Log("OnBuyDroneBodyPart");
        DroneData.BuyPart(DronePartType.Body, currentDroneGarageBodyIndex, currentSelectedDroneIndex);
        smallBodiesScrollerSnap.SetScreen(smallBodiesIndexes.IndexOf(currentDroneGarageBodyIndex) + 1);
        newBattery = true;
        PopulateHeader();
        Dictionary<string, object> drict = new Dictionary<string, object>();
        drict.Add("Over all time so far", PlayerData.OverAllPlayTime);
        drict.Add("Map Name", PlayerData.UnlockedMapId);
        Mixpanel.SendEvent("Buy Body Part", drict);
    }

    #endregion

    #region Base Logic

    /// <summary>
    /// Works like OnSmallBodyMoved for bases. The preview keeps the drone's installed body, and the
    /// price label is read from the buy parent's second child.
    /// </summary>
    void OnSmallBaseMoved(int index)
    {
        index--;
        if (index < 0 || index > (smallBasesIndexes.Count - 1))
        {
            Debug.Log("small base scroller snap index is wrong : " + index);
            Debug.Log("smallBasesIndexes : " + smallBasesIndexes.Count);
            return;
        }
        currentDroneGarageBaseIndex = smallBasesIndexes[index];

        if (currentDroneGarageBaseIndex < 0 || currentDroneGarageBaseIndex > DroneData.allDroneBases.Length - 1)
        {
            Debug.Log("small base index is wrong : " + currentDroneGarageBaseIndex);
            return;
        }
        DronePart currentDroneBase = DroneData.allDroneBases[currentDroneGarageBaseIndex];

        if (currentDroneBase.isBought || currentDroneBase.isDefaultPart)
        {
            smallBaseBuyParent.SetActive(false);
            btnSmallBaseInstall.gameObject.SetActive(true);
            if (currentDroneBase.IsInstalledOn(currentSelectedDroneIndex))
            {
                btnSmallBaseInstall.GetComponentInChildren<Text>().text = "Installed";
                btnSmallBaseInstall.interactable = false;
                btnSmallBaseInstall.GetComponent<Image>().color = new Color(73f / 255, 85f / 255, 90f / 255);
            }
            else
            {
                btnSmallBaseInstall.GetComponentInChildren<Text>().text = "Install";
                btnSmallBaseInstall.interactable = true;
                btnSmallBaseInstall.GetComponent<Image>().color = new Color(0f / 255, 111f / 255, 164f / 255);
            }
        }
        else
        {
            smallBaseBuyParent.SetActive(true);
            btnSmallBaseInstall.gameObject.SetActive(false);
            Button btn = smallBaseBuyParent.GetComponentInChildren<Button>();
            Text text = smallBaseBuyParent.transform.GetChild(1).GetComponentInChildren<Text>();
            text.text = currentDroneBase.price.batteries.ToString();
            if (PlayerData.CanBuyItemWithPrice(currentDroneBase.price))
            {
                btn.interactable = true;
                btn.GetComponent<Image>().color = new Color(214f / 255, 165f / 255, 17f / 255);
                text.color = Color.white;
            }
            else
            {
                btn.interactable = false;
                btn.GetComponent<Image>().color = new Color(73f / 255, 85f / 255, 90f / 255);
                text.color = Color.red;
            }
        }

        int currentBodyIndex = DroneData.allDrones[currentSelectedDroneIndex].currentBodyIndex;
        PopulateSingleDroneImages(currentSelectedDroneIndex, currentBodyIndex, currentDroneGarageBaseIndex);
        if (index >= smallBasesIndexes.Count - 1)
        {
            btnDroneGarageBaseNext.SetActive(false);
        }
        else
        {
            btnDroneGarageBaseNext.SetActive(true);
        }
        if (index == 0)
        {
            btnDroneGarageBasePrevious.SetActive(false);
        }
        else
        {
            btnDroneGarageBasePrevious.SetActive(true);
        }
    }

    /// <summary>
    /// Installs the shown base on the viewed drone; blocked while either scroller is sliding.
    /// </summary>
    public void InstallBasePart()
    {
        if (droneGarageScrollerSnap.isAutosliding || smallBasesScrollerSnap.isAutosliding)
        {
            return;
        }
        DroneData.AssignPartToDrone(DronePartType.Base, currentDroneGarageBaseIndex, currentSelectedDroneIndex);
        smallBasesScrollerSnap.SetScreen(smallBasesIndexes.IndexOf(currentDroneGarageBaseIndex) + 1);

        Dictionary<string, object> drict = new Dictionary<string, object>();
        drict.Add("Over all time so far", PlayerData.OverAllPlayTime);
        drict.Add("Map Name", PlayerData.UnlockedMapId);
        Mixpanel.SendEvent("Install Base Part", drict);
    }

    /// <summary>
    /// Buys the shown base for the viewed drone and animates the battery count.
    /// </summary>
    public void OnBuyDroneBasePart()
    {
        if (droneGarageScrollerSnap.isAutosliding || smallBasesScrollerSnap.isAutosliding)
        {
            return;
        }
        Debug.Log("OnBuyDroneBasePart");
        DroneData.BuyPart(DronePartType.Base, currentDroneGarageBaseIndex, currentSelectedDroneIndex);
        smallBasesScrollerSnap.SetScreen(smallBasesIndexes.IndexOf(currentDroneGarageBaseIndex) + 1);
        newBattery = true;
        PopulateHeader();
        Dictionary<string, object> drict = new Dictionary<string, object>();
        drict.Add("Over all time so far", PlayerData.OverAllPlayTime);
        drict.Add("Map Name", PlayerData.UnlockedMapId);
        Mixpanel.SendEvent("Buy Base Part", drict);
    }
    #endregion

    #region Upgrades Logic 

    /// <summary>
    /// Plays the upgrade sound and lets DroneData raise the power level, then redraws the garage at
    /// the drone's screen and the header.
    /// </summary>
    public void OnUpgradePower()
    {
        AudioManager.PlaySound(Sounds.DroneUpgrade, 1.0f);
        DroneData.UpgradeDronePower(currentSelectedDroneIndex);
        PopulateDroneGarageSingleDroneInfo(boughtDronesIndexes.IndexOf(currentSelectedDroneIndex) + 1);
        PopulateHeader();
    }

    /// <summary>
    /// Same steps as OnUpgradePower, for speed.
    /// </summary>
    public void OnUpgradeSpeed()
    {
        AudioManager.PlaySound(Sounds.DroneUpgrade, 1.0f);
        DroneData.UpgradeDroneSpeed(currentSelectedDroneIndex);
        PopulateDroneGarageSingleDroneInfo(boughtDronesIndexes.IndexOf(currentSelectedDroneIndex) + 1);
        PopulateHeader();
    }

    /// <summary>
    /// Fills an image from start toward target in time × 60 equal steps, one per physics step. For
    /// 0.35 seconds that is 21 steps, so a target of 0.84 rises by 0.04 each step. Nothing animates
    /// when target is not above start.
    /// </summary>
    IEnumerator FillImage(Image img, float target, float start, float time)
    {
        img.fillAmount = start;
        float step = Mathf.Abs(target - start) / (time * 60);
        while (img.fillAmount < target)
        {
            img.fillAmount = Mathf.MoveTowards(img.fillAmount, target, step);
            yield return new WaitForFixedUpdate();
        }
    }

    #endregion

    #region Chests

    /// <summary>
    /// Counts the free chest down only while the left side panel is active and time remains. The
    /// label is written before the subtraction, and crossing zero unlocks the chest.
    /// </summary>
    void UpdateChestRewardTimer()
    {
        if (!leftSideMenuParent.gameObject.activeSelf || chestRewardRemainingTime <= 0)
        {
            return;
        }
        if (chestRewardRemainingTime > 0)
        {
            chestRemainingTimeSpan = System.TimeSpan.FromSeconds(chestRewardRemainingTime);
            txtChestRemainingTime.text = string.Format("{0:00}:{1:00}:{2:00}", chestRemainingTimeSpan.Hours, chestRemainingTimeSpan.Minutes, chestRemainingTimeSpan.Seconds);
        }
        chestRewardRemainingTime -= Time.fixedDeltaTime;
        if (chestRewardRemainingTime <= 0)
        {
            EnableChestReward();
        }
    }

    /// <summary>
    /// -1 keeps UpdateChestRewardTimer from counting until a new time is set.
    /// </summary>
    void EnableChestReward()
    {
        chestRewardRemainingTime = -1;
        txtChestRemainingTime.text = "Unlocked";
        animatorTimerChest.enabled = true;
    }

    void CallGetChestRewardRemainingTime()
    {
        WebCommunication.instance.Call(WebCommunication.instance.checkChestRewardRemainingTIme, new Dictionary<string, string>()
        {
            {"name" , PlayerData.MyName}
        }, GetChestRewardRemainingTimeCallback);
    }

    /// <summary>
    /// A number sets the countdown, and a value of zero or less unlocks the chest. An unparsable
    /// reply hides the left panel, which also stops both chest countdowns, and leaves the chest
    /// unlocked. Whatever the reply, the load counter goes to 100, ending the startup chain.
    /// </summary>
    void GetChestRewardRemainingTimeCallback(string result)
    {
        if (!float.TryParse(result, out chestRewardRemainingTime))
        {
            chestRewardRemainingTime = -1;
            leftSideMenuParent.gameObject.SetActive(false);
            Debug.Log("Error in getting chest remaining time  : " + result);
        }
        if (chestRewardRemainingTime <= 0)
        {
            EnableChestReward();
        }
        splashScreenPercent = 100;
    }

    /// <summary>
    /// While the countdown runs, only a message appears. Otherwise the rolled prize is added one
    /// currency at a time, flagging only the nonzero ones for the header, stats are sent and the
    /// server is told to restart its timer. The local countdown restarts at 14400 seconds (4 ×
    /// 3600). The chest's animated transform is reset, and the reward window gets the four amounts.
    /// </summary>
    public void OnFreeChestRewardClicked()
    {
        if (chestRewardRemainingTime > 0)
        {
            UI_Helper.ShowScreenMessage("Free toolbox can be collected once every 4 hours", Screen.height / 2, 4, freeTimerToolboxWindow.transform.root);
            return;
        }

        AudioManager.PlaySound(Sounds.OpenToolbox, 1);
        HideSideMenu();

        Price chestReward = PlayerData.GetFreeTimerChestPrize();

        if (chestReward.bolts != 0)
        {
            newBolts = true;
            PlayerData.IncrementBolts((int)chestReward.bolts);
        }
        if (chestReward.propellers != 0)
        {
            newProppelers = true;
            PlayerData.IncrementPropellers((int)chestReward.propellers);
        }
        if (chestReward.nuts != 0)
        {
            newNuts = true;
            PlayerData.IncrementNuts((int)chestReward.nuts);
        }
        if (chestReward.batteries != 0)
        {
            newBattery = true;
            PlayerData.IncrementPoints((int)chestReward.batteries);
        }
        WebCommunication.instance.SendStats();
        WebCommunication.instance.Call(WebCommunication.instance.updateFreeChestRemainingTime, new Dictionary<string, string>()
        {
            { "name" , PlayerData.MyName}
        });

        chestRewardRemainingTime = 14400;

        animatorTimerChest.enabled = false;

        RectTransform currentChestRect = animatorTimerChest.GetComponent<RectTransform>();
        currentChestRect.offsetMax = Vector2.zero;
        currentChestRect.offsetMin = Vector2.zero;
        currentChestRect.localScale = Vector3.one;
        currentChestRect.rotation = Quaternion.identity;

        freeTimerToolboxWindow.rewardItemOne = (int)chestReward.batteries;
        freeTimerToolboxWindow.rewardItemTwo = (int)chestReward.bolts;
        freeTimerToolboxWindow.rewardItemThree = (int)chestReward.nuts;
        freeTimerToolboxWindow.rewardItemFour = (int)chestReward.propellers;
        freeTimerToolboxWindow.gameObject.SetActive(true);
    }

    /// <summary>
    /// Closes the reward window, brings the side panels back and lets the header animate the
    /// flagged values.
    /// </summary>
    public void OnFreeChestRewardDone()
    {
        freeTimerToolboxWindow.gameObject.SetActive(false);
        ShowSideMenu();
        PopulateHeader();
    }

    /// <summary>
    /// Three states. If the cycle is over and enough crates are gathered, the label shows
    /// "Unlocked" with the animator on. If the cycle is over but crates are short, it shows the
    /// crate counter. If the cycle is still running, its remaining time goes into
    /// cratesChestRemainingTime and UpdateCratesChestRewardTimer shows a countdown.
    /// </summary>
    void InitCratesChestReward()
    {
        if (PlayerData.RemainingTimeUntillNextCratesChestCycle <= 0)
        {
            if (PlayerData.GatheredChestCrates >= PlayerData.CratesChestTargetAmount)
            {
                txtCratesChestText.alignment = TextAnchor.LowerRight;
                cratesChestIcon.SetActive(false);
                txtCratesChestText.color = PlayerData.GameGreenColor;
                txtCratesChestText.text = "Unlocked";
                animatorCratesChest.enabled = true;
            }
            else
            {
                SetCratesChestCounterOn();
            }
        }
        else
        {
            txtCratesChestText.alignment = TextAnchor.LowerCenter;
            cratesChestIcon.SetActive(false);
            txtCratesChestText.color = Color.white;
            animatorCratesChest.enabled = false;
            cratesChestRemainingTime = PlayerData.RemainingTimeUntillNextCratesChestCycle;
        }
    }

    /// <summary>
    /// Shows gathered/target. With zero gathered and a target of 5 it writes "0/5" directly;
    /// otherwise the number rolls up with "/5" as suffix, for example to "3/5".
    /// </summary>
    void SetCratesChestCounterOn()
    {
        txtCratesChestText.alignment = TextAnchor.LowerRight;
        animatorCratesChest.enabled = false;
        txtCratesChestText.color = Color.white;
        cratesChestIcon.SetActive(true);
        if (PlayerData.GatheredChestCrates == 0)
        {
            txtCratesChestText.text = string.Format("{0}/{1}", PlayerData.GatheredChestCrates, PlayerData.CratesChestTargetAmount);
        }
        else
        {
            RollingNumberEffect rlnCurrent = txtCratesChestText.GetComponent<RollingNumberEffect>();
            string finalMessage = string.Format("/{0}", PlayerData.CratesChestTargetAmount);
            rlnCurrent.UpdateNumber(PlayerData.GatheredChestCrates, 1, string.Empty, finalMessage);
        }
    }

    /// <summary>
    /// Works like the free chest countdown; reaching zero switches the label to the crate counter.
    /// </summary>
    void UpdateCratesChestRewardTimer()
    {
        if (!leftSideMenuParent.gameObject.activeSelf || cratesChestRemainingTime <= 0)
        {
            return;
        }
        if (cratesChestRemainingTime > 0)
        {
            cratesRewardChestTimeSpan = System.TimeSpan.FromSeconds(cratesChestRemainingTime);
            txtCratesChestText.text = string.Format("{0:00}:{1:00}:{2:00}", cratesRewardChestTimeSpan.Hours, cratesRewardChestTimeSpan.Minutes, cratesRewardChestTimeSpan.Seconds);
        }
        cratesChestRemainingTime -= Time.fixedDeltaTime;
        if (cratesChestRemainingTime <= 0)
        {
            SetCratesChestCounterOn();
        }
    }

    /// <summary>
    /// Opens only after the cycle time has passed and enough crates are delivered; otherwise a
    /// message appears. With a target of 5 and 3 gathered it asks for 2 more crates, and says
    /// "crate" when one remains. Opening adds the prize, restarts the cycle timer and resets the
    /// count to zero, and InitCratesChestReward switches the label back to a countdown.
    /// </summary>
    public void OnCratesChestRewardClicked()
    {
        if (PlayerData.RemainingTimeUntillNextCratesChestCycle > 0)
        {
            UI_Helper.ShowScreenMessage("Crates Toolbox is available once in every 12 hours", Screen.height / 2, 4, freeTimerToolboxWindow.transform.root);
            return;
        }
        else if (PlayerData.GatheredChestCrates < PlayerData.CratesChestTargetAmount)
        {
            int remainingCrates = PlayerData.CratesChestTargetAmount - (int)PlayerData.GatheredChestCrates;
            UI_Helper.ShowScreenMessage(string.Format("Deliver {0} more {1} to open the toolbox", remainingCrates, remainingCrates > 1 ? "crates" : "crate"), Screen.height / 2, 4, freeTimerToolboxWindow.transform.root);
            return;
        }

        HideSideMenu();
        Price prize = PlayerData.GetWinChestPrize();
        if (prize.bolts != 0)
        {
            newBolts = true;
            PlayerData.IncrementBolts((int)prize.bolts);
        }
        if (prize.propellers != 0)
        {
            newProppelers = true;
            PlayerData.Propellers += prize.propellers;
        }
        if (prize.nuts != 0)
        {
            newNuts = true;
            PlayerData.Nuts += prize.nuts;
        }
        if (prize.batteries != 0)
        {
            newBattery = true;
            PlayerData.IncrementPoints((int)prize.batteries);
        }
        WebCommunication.instance.SendStats();

        animatorCratesChest.enabled = false;

        RectTransform currentChestRect = animatorCratesChest.GetComponent<RectTransform>();
        currentChestRect.offsetMax = Vector2.zero;
        currentChestRect.offsetMin = Vector2.zero;
        currentChestRect.localScale = Vector3.one;
        currentChestRect.rotation = Quaternion.identity;

        PlayerData.ResetCratesChestTimer();
        PlayerData.GatheredChestCrates = 0;
        cratesChestRemainingTime = PlayerData.RemainingTimeUntillNextCratesChestCycle;

        InitCratesChestReward();

        cratesToolboxWindow.rewardItemOne = (int)prize.batteries;
        cratesToolboxWindow.rewardItemTwo = (int)prize.bolts;
        cratesToolboxWindow.rewardItemThree = (int)prize.nuts;
        cratesToolboxWindow.rewardItemFour = (int)prize.propellers;
        cratesToolboxWindow.gameObject.SetActive(true);
    }

    public void OnCratesChestRewardDone()
    {
        cratesToolboxWindow.gameObject.SetActive(false);
        ShowSideMenu();
        PopulateHeader();
    }

    #endregion

    #region Achievements

    /// <summary>
    /// Scrolls to the top and fills the achievement items in order, hiding items past the
    /// achievement count.
    /// </summary>
    void PopulateAchievementsWindow()
    {
        achievementsWindow.GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1;
        AchievementUIItem[] currentItems = achievementsWindow.GetComponentsInChildren<AchievementUIItem>();
        for (int i = currentItems.Length, j = 0; j < i; j++)
        {
            if (j >= PlayerData.allAchievements.Length)
            {
                currentItems[j].gameObject.SetActive(false);
            }
            else
            {
                currentItems[j].gameObject.SetActive(true);
                currentItems[j].Populate(PlayerData.allAchievements[j]);
            }

        }
    }

    /// <summary>
    /// Slides the left panel off to the left and the right panel off to the right, 1.2 panel widths
    /// from rest, using SmoothDamp. It ends when the left panel is within 4 units of its target,
    /// then snaps both panels into place.
    /// </summary>
    IEnumerator HideSideElements()
    {
        // StartCoroutine runs this body up to its first yield before returning, so
        // sideMovingEnumerator still holds the previous slide here, and that is the slide stopped.
        if (sideMovingEnumerator != null)
        {
            StopCoroutine(sideMovingEnumerator);
        }
        refSideSpeedChestParent = Vector2.zero;
        refSideSpeedSideMenuParent = Vector2.zero;
        Vector2 sideChestTargetPosition = new Vector2(-leftSideMenuParent.rect.width * 1.2f, 0);
        Vector2 sideMenuTargetPosition = new Vector2(rightSideMenuParent.rect.width * 1.2f, 0);

        while (Mathf.Abs(leftSideMenuParent.anchoredPosition.x - sideChestTargetPosition.x) > 4)
        {
            leftSideMenuParent.anchoredPosition = Vector2.SmoothDamp(leftSideMenuParent.anchoredPosition, sideChestTargetPosition, ref refSideSpeedChestParent, sideElementsDampTime);
            rightSideMenuParent.anchoredPosition = Vector2.SmoothDamp(rightSideMenuParent.anchoredPosition, sideMenuTargetPosition, ref refSideSpeedSideMenuParent, sideElementsDampTime);
            yield return new WaitForEndOfFrame();
        }
        leftSideMenuParent.anchoredPosition = sideChestTargetPosition;
        rightSideMenuParent.anchoredPosition = sideMenuTargetPosition;
    }

    /// <summary>
    /// Slides both panels back to anchored position zero the same way.
    /// </summary>
    IEnumerator ShowSideElements()
    {
        if (sideMovingEnumerator != null)
        {
            StopCoroutine(sideMovingEnumerator);
        }
        refSideSpeedChestParent = Vector2.zero;
        refSideSpeedSideMenuParent = Vector2.zero;
        while (Mathf.Abs(leftSideMenuParent.anchoredPosition.x) > 4)
        {
            leftSideMenuParent.anchoredPosition = Vector2.SmoothDamp(leftSideMenuParent.anchoredPosition, Vector2.zero, ref refSideSpeedChestParent, sideElementsDampTime);
            rightSideMenuParent.anchoredPosition = Vector2.SmoothDamp(rightSideMenuParent.anchoredPosition, Vector2.zero, ref refSideSpeedSideMenuParent, sideElementsDampTime);
            yield return new WaitForEndOfFrame();
        }
        leftSideMenuParent.anchoredPosition = Vector2.zero;
        rightSideMenuParent.anchoredPosition = Vector2.zero;
    }

    public void HideSideMenu()
    {
        sideMovingEnumerator = StartCoroutine(HideSideElements());
    }

    public void ShowSideMenu()
    {
        sideMovingEnumerator = StartCoroutine(ShowSideElements());
    }
    #endregion

    #region Notifications

    /// <summary>
    /// Sets each badge from its PlayerData flag; the new-drone flag drives both drone badges.
    /// </summary>
    void SetNotifications()
    {
        unclaimedAchievement.SetActive(PlayerData.HasUnclaimedAchievements());
        newMapUnlockedNotification.SetActive(PlayerData.HasUnlockedNewMap);
        newDroneUnlockedNotification.SetActive(PlayerData.HasUnlockedNewDrones);
        newDroneUnlockedNotificationMiddleMenu.SetActive(PlayerData.HasUnlockedNewDrones);
    }

    #endregion

    #region Main Button Animations
    /// <summary>
    /// Counts down to the next idle button animation. If it expires while the main window is
    /// hidden, the timer stays at or below zero, so an animation plays on the first step after the
    /// window shows again.
    /// </summary>
    void UpdateMainButtonAnimations()
    {
        if (mainButtonAnimationsTimer > 0)
        {
            mainButtonAnimationsTimer -= Time.fixedDeltaTime;
        }
        else if (mainWindow.gameObject.activeSelf)
        {
            ResetMainButtonTimer();
            PlayRandomButtonAnimation();
        }
    }

    void ResetMainButtonTimer()
    {
        mainButtonAnimationsTimer = Random.Range(mainButtonAnimationsTimerMin, mainButtonAnimationsTimerMax);
    }

    void PlayRandomButtonAnimation()
    {
        // Random.Range with int arguments excludes the upper bound, so any animator in the array
        // can be picked.
        int index = Random.Range(0, mainButtonAnimations.Length);
        Animator animator = mainButtonAnimations[index];
        animator.enabled = true;
        animator.Play("MainState");
    }

    /// <summary>
    /// Rebinds and disables each button animator, one per frame, and puts its children back at rest
    /// so a stopped animation leaves no button moved, scaled or hidden.
    /// </summary>
    IEnumerator ResetAllAnimatedButtons()
    {
        int buttonNumber = mainButtonAnimations.Length;
        for (int i = 0; i < buttonNumber; i++)
        {
            mainButtonAnimations[i].Rebind();
            mainButtonAnimations[i].enabled = false;
            ResetOffsets(mainButtonAnimations[i].gameObject);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Only active descendants are found, since includeInactive is not passed. Images that an
    /// animation disabled are switched back on.
    /// </summary>
    void ResetOffsets(GameObject uiObject)
    {
        RectTransform[] allTransforms = uiObject.GetComponentsInChildren<RectTransform>();
        for (int i = allTransforms.Length, j = 0; j < i; j++)
        {
            RectTransform current = allTransforms[j];
            current.offsetMax = Vector2.zero;
            current.offsetMin = Vector2.zero;
            current.rotation = Quaternion.identity;
            current.localScale = Vector3.one;
            Image currentImage = current.GetComponent<Image>();
            if (currentImage != null && !currentImage.enabled)
            {
                currentImage.enabled = true;
            }
        }
    }

    #endregion

    #region Maps
    /// <summary>
    /// The main menu's map button shows, below map 3, the next map's icon and the progress toward
    /// it: 0.374 gives a 37% label. On map 3 and above it shows that map's icon at 100%. Each of
    /// the four map entries then shows a progress bar while below 1, or its text once complete,
    /// along with its points threshold, its unlock bonus and the marker for the current map.
    /// </summary>
    void PopulateMapsBars()
    {
        if (PlayerData.UnlockedMapId < 3)
        {
            imgMapsButtonImage.sprite = Resources.Load<Sprite>(string.Format("Maps/MapIcon_{0}", PlayerData.UnlockedMapId + 1));
            imgMapsButtonProgress.fillAmount = PlayerData.NextMapProgress;
            txtMapsButtonProgress.text = string.Format("{0:0}%", PlayerData.NextMapProgress * 100);
        }
        else
        {
            imgMapsButtonImage.sprite = Resources.Load<Sprite>(string.Format("Maps/MapIcon_{0}", PlayerData.UnlockedMapId));
            imgMapsButtonProgress.fillAmount = 1;
            txtMapsButtonProgress.text = "100%";
        }
        imgMultiplayerMapImage.sprite = Resources.Load<Sprite>(string.Format("Maps/MapIcon_{0}", PlayerData.UnlockedMapId));
        txtMulitplayerMapName.text = PlayerData.MapIdToName(PlayerData.UnlockedMapId);
        for (int i = 0; i < 4; i++)
        {
            Image currentMapImage = allMapsProgressImages[i];
            float currentProgress = PlayerData.GetMapProgress((uint)i);
            if (currentProgress < 1)
            {
                currentMapImage.transform.parent.parent.GetComponent<Text>().enabled = false;
                currentMapImage.transform.parent.gameObject.SetActive(true);
                currentMapImage.fillAmount = currentProgress;
            }
            else
            {
                currentMapImage.transform.parent.parent.GetComponent<Text>().enabled = true;
                currentMapImage.transform.parent.gameObject.SetActive(false);
            }
            txtsMapsThresholds[i].text = string.Format("<color=#00BB11FF>{0}+</color>", PlayerData.mapsThresholds[i]);

            txtsMapsUnlockBonuses[i].text = string.Format("<color=#FFE167FF>{0}</color>", PlayerData.GetMapRewardAmount(i));

            txtsMapsThresholds[i].transform.parent.GetChild(0).gameObject.SetActive(PlayerData.UnlockedMapId == i);
        }
    }

    /// <summary>
    /// During the tutorial only the fifth environment child shows. Afterwards only the one of the
    /// first four that matches UnlockedMapId shows.
    /// </summary>
    void EnableEnvironment()
    {
        if (PlayerData.TutorialState < 4)
        {
            for (int i = 0; i < 4; i++)
            {
                mapEnvironmentParent.GetChild(i).gameObject.SetActive(false);
            }
            mapEnvironmentParent.GetChild(4).gameObject.SetActive(true);
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                mapEnvironmentParent.GetChild(i).gameObject.SetActive(PlayerData.UnlockedMapId == i);
            }
        }
    }

    /// <summary>
    /// Same reward sequence as ShowDailyReward, after a 0.2 second pause.
    /// </summary>
    IEnumerator ShowNewMapReward(int amount)
    {
        yield return new WaitForSeconds(0.2f);
        AudioManager.PlaySound(Sounds.Reward, 1);
        newMapRewardWindow.SetActive(true);
        newMapRewardBackground.localScale = Vector3.zero;
        StartCoroutine(StartSinglePulse(newMapRewardBackground, 0.1f, 1.2f, true));
        rlnNewMapRewardRollingText.UpdateNumber(amount);
        newBattery = true;
        PlayerData.IncrementPoints(amount);
        WebCommunication.instance.SendStats();
    }

    /// <summary>
    /// Loads the preview sprite for map id from the Maps resources folder.
    /// </summary>
    public void OnMapPreviewClicked(int id)
    {
        mapPreviewImage.sprite = Resources.Load<Sprite>(string.Format("Maps/MapPreview_{0}", id));
    }

    /// <summary>
    /// Fills the map power-up icons, then 16 drone items one per frame, adding 17 to the load
    /// counter in total.
    /// </summary>
    public IEnumerator PopulateMapsWindow()
    {
        PopulateMapsPowerUps();
        yield return new WaitForEndOfFrame();
        splashScreenPercent++;
        for (int i = 0; i < 16; i++)
        {
            mapsDroneItems[i].Populate(DroneData.allDrones[i], this);
            yield return new WaitForEndOfFrame();
            splashScreenPercent++;
        }
    }

    /// <summary>
    /// Puts each power-up icon in the next free slot of its required map's row, with one counter
    /// per map. If power-ups 2 and 5 both need map 1, they take slots 0 and 1 there. requiredMap
    /// has to be 0 to 3.
    /// </summary>
    void PopulateMapsPowerUps()
    {
        int[] counts = new int[4] { 0, 0, 0, 0 };
        for (int i = PlayerData.AllPowerUps.Count, c = 0; c < i; c++)
        {
            int mapId = PlayerData.AllPowerUps[c].requiredMap;
            Image powerUpImage = mapPowerUpsParents[mapId].GetChild(counts[mapId]).GetComponent<Image>();
            powerUpImage.gameObject.SetActive(true);
            powerUpImage.sprite = allPowerUpsSprites[c];
            counts[mapId]++;
        }
    }

    #endregion

    #region Shop Window
    /// <summary>
    /// Shows toolboxes 1 and 2 and six battery packs; toolbox index 0 is the ad toolbox, which has
    /// no shop entry here.
    /// </summary>
    public void PopulateShopWindow()
    {
        for (int i = 0; i < 2; i++)
        {
            shopToolboxes[i].PopulateToolbox(PlayerData.toolboxesPrices[i + 1]);
        }
        for (int i = 0; i < 6; i++)
        {
            BatteryPack currentPack = PlayerData.batteryPacks[i];
            shopBatteryPacks[i].PopulateBatteryPack(currentPack.priceMoney, currentPack.batteryAmount);
        }
    }

    /// <summary>
    /// Type 0 is paid for with a video ad: the rewardedVideo placement is tried first, then the
    /// default one, then the no-ad screen, and the reward arrives later through AdCallbackhandler.
    /// Types 1 and 2 roll their prize at once, show it and charge the toolbox price through
    /// ProcessToolboxReward.
    /// </summary>
    public void OnToolboxClicked(int type)
    {
        Debug.Log("Toolbox bought : " + type);
        if (type < 0 || type > 2)
        {
            Debug.Log("wrong type : " + type);
            return;
        }

        Dictionary<string, object> drict = new Dictionary<string, object>();
        drict.Add("Toolbox Type", type);
        drict.Add("Over all time so far", PlayerData.OverAllPlayTime);
        drict.Add("Map Name", PlayerData.UnlockedMapId);
        Mixpanel.SendEvent("Toolbox clicked", drict);
        if (type == 0)
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                isInAdVideo = true;
                Debug.Log("Show add rewarded");
                Mixpanel.SendEvent("Show add rewarded");
                var options = new ShowOptions { resultCallback = AdCallbackhandler };
                Advertisement.Show("rewardedVideo", options);
            }
            else if (Advertisement.IsReady())
            {
                isInAdVideo = true;
                Debug.Log("Show add default");
                Mixpanel.SendEvent("Show add default");
                var options = new ShowOptions { resultCallback = AdCallbackhandler };
                Advertisement.Show(string.Empty, options);
            }
            else
            {
                noAddScreen.SetActive(true);
                Debug.Log("No add");
                Mixpanel.SendEvent("NO add returned");
                isInAdVideo = false;
            }
        }
        else if (type == 1)
        {
            Price chestReward = PlayerData.GetWinChestPrize();
            cratesToolboxWindow.rewardItemOne = (int)chestReward.batteries;
            cratesToolboxWindow.rewardItemTwo = (int)chestReward.bolts;
            cratesToolboxWindow.rewardItemThree = (int)chestReward.nuts;
            cratesToolboxWindow.rewardItemFour = (int)chestReward.propellers;
            cratesToolboxWindow.gameObject.SetActive(true);
            ProcessToolboxReward(chestReward, type);
        }
        else
        {
            Price chestReward = PlayerData.GetDoubleChestPrize();
            doubleToolboxWindow.rewardItemOne = (int)chestReward.batteries;
            doubleToolboxWindow.rewardItemTwo = (int)chestReward.bolts;
            doubleToolboxWindow.rewardItemThree = (int)chestReward.nuts;
            doubleToolboxWindow.rewardItemFour = (int)chestReward.propellers;
            doubleToolboxWindow.gameObject.SetActive(true);
            ProcessToolboxReward(chestReward, type);
        }
    }

    /// <summary>
    /// Adds each nonzero prize component and flags it for the header, then charges
    /// toolboxesPrices[type] by adding its negative: a price of 50 lowers the points by 50. A null
    /// prize changes nothing and charges nothing. Header, shop and server stats are refreshed
    /// afterwards.
    /// </summary>
    void ProcessToolboxReward(Price reward, int type)
    {
        if (reward == null)
        {
            return;
        }
        if (reward.bolts != 0)
        {
            newBolts = true;
            PlayerData.IncrementBolts((int)reward.bolts);
        }
        if (reward.propellers != 0)
        {
            newProppelers = true;
            PlayerData.Propellers += reward.propellers;
        }
        if (reward.nuts != 0)
        {
            newNuts = true;
            PlayerData.Nuts += reward.nuts;
        }
        if (reward.batteries != 0)
        {
            newBattery = true;
            PlayerData.IncrementPoints((int)reward.batteries);
        }

        int price = PlayerData.toolboxesPrices[type];
        if (price != 0)
        {
            newBattery = true;
            PlayerData.IncrementPoints(-price);
        }

        PopulateHeader();
        PopulateShopWindow();
        WebCommunication.instance.SendStats();
    }

    /// <summary>
    /// Only a finished video grants the prize, charged as toolbox 0; a skipped or failed one is
    /// only logged.
    /// </summary>
    private void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");
                Price chestReward = PlayerData.GetFreeVideoAdChestPrize();
                freeTimerToolboxWindow.rewardItemOne = (int)chestReward.batteries;
                freeTimerToolboxWindow.rewardItemTwo = (int)chestReward.bolts;
                freeTimerToolboxWindow.rewardItemThree = (int)chestReward.nuts;
                freeTimerToolboxWindow.rewardItemFour = (int)chestReward.propellers;
                freeTimerToolboxWindow.gameObject.SetActive(true);
                ProcessToolboxReward(chestReward, 0);
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }

    /// <summary>
    /// Handles packs 0 to 5. With real payments, the pack's store product is bought through
    /// purchaseScript; otherwise its batteries are added at once.
    /// </summary>
    public void OnBatteryPackClicked(int type)
    {
        Debug.Log("OnBatteryPackClicked : " + type);
        if (type < 0 || type > 5)
        {
            Debug.Log("wrong battery pack type : " + type);
            return;
        }
        Dictionary<string, object> drict = new Dictionary<string, object>();
        drict.Add("Battery Type", type);
        drict.Add("Over all time so far", PlayerData.OverAllPlayTime);
        drict.Add("Map Name", PlayerData.UnlockedMapId);
        Mixpanel.SendEvent("On Battery Clicked", drict);
        if (isUsingRealPayments)
        {
            isInAdVideo = true;
            purchaseScript.BuyProductID(PlayerData.batteryPacks[type].productIDUnityIAP);
        }
        else
        {
            newBattery = true;
            PlayerData.IncrementPoints(PlayerData.batteryPacks[type].batteryAmount);
            PopulateHeader();
            WebCommunication.instance.SendStats();
            PopulateShopWindow();
        }
    }



    /// <summary>
    /// ShowShopWindow scrolls to the top, so the 0.48 position has to be set after it.
    /// </summary>
    public void OnShopBatteriesClicked()
    {
        Mixpanel.SendEvent("On Shop Batteries Clicked");
        ShowShopWindow();
        shopWindow.GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 0.48f;
    }

    public void OnDoubleToolboxRewardDoneClicked()
    {
        doubleToolboxWindow.gameObject.SetActive(false);
        ShowSideMenu();
        PopulateHeader();
    }

    #endregion

    #region Tutorial

    /// <summary>
    /// Sets up the menu for TutorialState below 4. It shows the main window without side panels and
    /// with the tutorial environment, and disables and greys out main-window children 4 to 8; the
    /// extra grayscale flag is set only on child 8. The load counter goes to 50, then 100 two
    /// frames later, and the header name and shop button are hidden. State 2 starts with the first
    /// tutorial hand; any other state goes straight to step three.
    /// </summary>
    IEnumerator InitTutorialStates()
    {
        ShowMainWindow();

        SetNotifications();

        HideSideMenu();
        for (int i = 0; i < 4; i++)
        {
            mapEnvironmentParent.GetChild(i).gameObject.SetActive(false);
        }
        mapEnvironmentParent.GetChild(4).gameObject.SetActive(true);

        for (int i = 4; i < 9; i++)
        {
            GameObject currentButton = mainWindow.GetChild(i).gameObject;
            UI_Helper.MakeGrayScale(currentButton, i == 8);
            currentButton.GetComponent<Button>().interactable = false;
        }

        yield return new WaitForEndOfFrame();
        splashScreenPercent = 50;

        yield return new WaitForEndOfFrame();

        txtHeaderName.gameObject.SetActive(false);
        txtHeaderName.transform.parent.GetComponent<Button>().interactable = false;
        txtHeaderName.transform.parent.parent.FindChild("btnShop").gameObject.SetActive(false);

        yield return new WaitForEndOfFrame();

        splashScreenPercent = 100;

        if (PlayerData.TutorialState == 2)
        {
            tutorialPowerUpHandOne.SetActive(true);
        }
        else
        {
            EnableTutorialStepThree();
        }
    }

    /// <summary>
    /// Records tutorial state 3, waits one second and moves to step three.
    /// </summary>
    public IEnumerator UpdateStunTutorialStep()
    {
        PlayerData.TutorialState = 3;
        yield return new WaitForSeconds(1);
        EnableTutorialStepThree();
    }

    /// <summary>
    /// Shows the third tutorial hand, shows main-window child 3 and hides child 4.
    /// </summary>
    void EnableTutorialStepThree()
    {
        tutorialPowerUpHandOne.SetActive(false);
        tutorialPowerUpHandTwo.SetActive(false);
        tutorialPowerUpHandThree.SetActive(true);
        mainWindow.GetChild(3).gameObject.SetActive(true);
        mainWindow.GetChild(4).gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts a practice match against an AI opponent with a fixed name and record and a drone
    /// profile from GetNewDroneProfile(1, 1, 1). The player name is replaced with "You", and
    /// isRunning is forced true on the communication script before the Tutorial_2 scene loads.
    /// </summary>
    public void OnTrainingBattleClicked()
    {
        Debug.Log("OnTrainingBattleClicked");
        CommunicationScript.instance.isLoadingSceneToPlayWithAI = true;
        PlayerData.MyName = "You";
        PlayerData.OpponentName = "Trainer Don";
        PlayerData.OpponentRank = 520;
        PlayerData.OpponentWins = 200;
        PlayerData.OpponentLosses = 25;
        PlayerData.OpponentDroneProfile = DroneData.GetNewDroneProfile(1, 1, 1);
        LevelManagerScript.isTutorial = false;
        CommunicationScript.instance.isRunning = true;
        LoadScene("Tutorial_2");
    }
    #endregion

    #region Scene Control

    public void LoadScene(string sceneName)
    {
        StartCoroutine(LoadNewScene(sceneName));
    }

    /// <summary>
    /// Hides the current map environment, shows the splash at 0% and waits a frame so the splash is
    /// drawn before the blocking scene load.
    /// </summary>
    IEnumerator LoadNewScene(string name)
    {
        mapEnvironmentParent.GetChild(PlayerData.UnlockedMapId).gameObject.SetActive(false);
        SetSplashScreenState(true, 0);
        yield return new WaitForEndOfFrame();
        SceneManager.LoadScene(name);
    }
    #endregion

    #region Facebook

    /// <summary>
    /// Starts the friends chain. With Facebook enabled it fetches the player's profile if already
    /// logged in, or logs in and then calls this method again; with Facebook disabled only the
    /// connect button shows. The loading percentage then rises by 25 after the profile, 25 after
    /// the friend list, 25 after the crosscheck and 26 after the online check.
    /// </summary>
    public void PopulateFriendsWindow()
    {
        facebookLoadingPercent = 0;
        txtFriendsAutoRefresh.gameObject.SetActive(false);
        btnFriendsWindowRefresh.SetActive(false);
        btnFriendsWindowInvite.SetActive(false);
        txtFacebookLoading.text = "Loading 0%";
        barFacebookLoading.fillAmount = facebookLoadingPercent / 100f;
        friendsScroller.SetActive(false);
        if (PlayerData.IsFacebookEnabled)
        {
            btnFBConnect.SetActive(false);
            txtFacebookLoading.gameObject.SetActive(true);
            if (Facebook.Unity.FB.IsLoggedIn)
            {
                FacebookManager.GetMyProfileInfo(GetMyInfoCallback);
            }
            else
            {
                FacebookManager.Login(PopulateFriendsWindow);
            }
        }
        else
        {
            btnFBConnect.SetActive(true);
            txtFacebookLoading.gameObject.SetActive(false);
            friendsScroller.SetActive(false);
        }
        PlayerData.ShowFacebookFeature = false;
        noFriendsText.SetActive(false);
    }

    void GetMyInfoCallback()
    {
        // A stored FacebookID of "0" marks a player whose Facebook ID has not been sent yet; here
        // it is stored and registered with the server.
        if (PlayerData.FacebookID == "0")
        {
            Debug.Log("Facebook is zero. Real one is : " + FacebookManager.myFacebookProfile.fbId);
            PlayerData.FacebookID = FacebookManager.myFacebookProfile.fbId;
            WebCommunication.instance.RegistrateFacebookID();
        }
        facebookLoadingPercent += 25;
        txtFacebookLoading.text = string.Format("Loading {0}%", facebookLoadingPercent);
        barFacebookLoading.fillAmount = facebookLoadingPercent / 100f;
        PlayerData.FacebookID = FacebookManager.myFacebookProfile.fbId;
        FacebookManager.GetMyFriends(PopulateFriendsList);
    }

    /// <summary>
    /// Joins the friends' Facebook IDs with underscores, such as "a_b_c", and sends them to the
    /// server to learn which friends play.
    /// </summary>
    void PopulateFriendsList()
    {
        int count = FacebookManager.myFacebookFriends.Count;
        if (count == 0)
        {
            // No friends to cross-check: the list shows the player alone with the no-friends text.
            FBCrosscheckCallback(string.Empty);
            return;
        }

        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append(FacebookManager.myFacebookFriends.Keys[0]);
        for (int i = 1; i < count; i++)
        {
            builder.Append("_" + FacebookManager.myFacebookFriends.Keys[i]);
        }
        facebookLoadingPercent += 25;
        txtFacebookLoading.text = string.Format("Loading {0}%", facebookLoadingPercent);
        barFacebookLoading.fillAmount = facebookLoadingPercent / 100f;
        WebCommunication.instance.CallFBCrosscheck(builder.ToString(), FBCrosscheckCallback);
    }

    /// <summary>
    /// Builds the friends list, always starting with the player's own profile updated from
    /// PlayerData. The reply holds "gameId_rank_facebookId_nickname" entries separated by '=', such
    /// as "12_900_f1_nick=15_700_f2_nick2". Entries without four fields or with an unknown Facebook
    /// ID are skipped, and "0" or an empty reply means no friends. The list is sorted by rank,
    /// highest first, and an online check is sent for every game ID.
    /// </summary>
    void FBCrosscheckCallback(string response)
    {
        noFriends = false;
        facebookLoadingPercent += 25;
        txtFacebookLoading.text = string.Format("Loading {0}%", facebookLoadingPercent);
        barFacebookLoading.fillAmount = facebookLoadingPercent / 100f;
        receivedFacebookFriends.Clear();
        FacebookManager.myFacebookProfile.rank = (int)PlayerData.Rank;
        FacebookManager.myFacebookProfile.nickname = PlayerData.MyName;
        FacebookManager.myFacebookProfile.gameID = PlayerData.ID;
        receivedFacebookFriends.Add(FacebookManager.myFacebookProfile);
        if (response == "0" || response == string.Empty)
        {
            noFriends = true;
        }
        else
        {
            string[] result = response.Split('=');
            for (int i = result.Length, j = 0; j < i; j++)
            {
                if (result[j] == string.Empty && result[j] == string.Empty)
                {
                    continue;
                }

                string[] info = result[j].Split('_');
                if (info.Length != 4)
                {
                    Debug.Log("user info length wrong : " + info.Length);
                }
                else
                {
                    uint gameId = uint.Parse(info[0]);
                    int rank = int.Parse(info[1]);
                    string fbId = info[2];
                    string nick = info[3];
                    if (!FacebookManager.myFacebookFriends.ContainsKey(fbId))
                    {
                        Debug.Log("no fb id : " + fbId);
                    }
                    else
                    {
                        FacebookProfileInfo currentProfile = FacebookManager.myFacebookFriends[fbId];
                        currentProfile.rank = rank;
                        currentProfile.gameID = gameId;
                        currentProfile.nickname = nick;
                        receivedFacebookFriends.Add(currentProfile);
                    }
                }
            }
        }
        receivedFacebookFriends = receivedFacebookFriends.OrderByDescending(p => p.rank).ToList();
        CheckFacebookFriendsOnlineStatus();
    }

    /// <summary>
    /// Accepts only a reply with one result per listed profile. Each item up to that count gets its
    /// profile, its 1-based position and its online state; the rest are hidden.
    /// </summary>
    private void OnFacebookOnlineCheckReceived(bool[] onlineResults)
    {
        int facebookFriendCount = receivedFacebookFriends.Count;
        int allItemsCount = facebookItems.Length;
        if (onlineResults.Length != facebookFriendCount)
        {
            Debug.Log("onlineResults.Length != fbFriendsCount");
            return;
        }
        if (noFriends)
        {
            noFriendsText.SetActive(true);
        }
        for (int i = 0; i < allItemsCount; i++)
        {
            UIFacebookFriendItem current = facebookItems[i];
            if (i < facebookFriendCount)
            {
                FacebookProfileInfo currentProfile = receivedFacebookFriends[i];
                currentProfile.position = i + 1;
                currentProfile.isOnline = onlineResults[i];
                current.Populate(currentProfile, this);
                current.gameObject.SetActive(true);
            }
            else
            {
                current.gameObject.SetActive(false);
            }
        }
        facebookLoadingPercent += 26;
        txtFacebookLoading.text = string.Format("Loading {0}%", facebookLoadingPercent);
        barFacebookLoading.fillAmount = facebookLoadingPercent / 100f;
        friendsScroller.SetActive(true);
        btnFBConnect.SetActive(false);
        txtFacebookLoading.gameObject.SetActive(false);
        SwitchFriendsRefreshIcon(true);

        isInAdVideo = false;
    }

    /// <summary>
    /// Turns Facebook on for this player and logs in; PopulateFriendsWindow runs again after the
    /// login.
    /// </summary>
    public void OnFBConnectClicked()
    {
        isInAdVideo = true;
        PlayerData.IsFacebookEnabled = true;
        FacebookManager.Login(PopulateFriendsWindow);
        txtFacebookLoading.gameObject.SetActive(true);
        btnFBConnect.gameObject.SetActive(false);
    }

    public void InviteFriends()
    {
        isInAdVideo = true;
        FacebookManager.AppInvite("https://fb.me/YOUR_APP_LINK_ID", "http://dronewars.example/facebookinvite.jpg", InviteCallback);
    }

    /// <summary>
    /// The callback passes the number of invited friends, which is added to achievement 4.
    /// </summary>
    void InviteCallback(int invitedIDs)
    {
        PlayerData.IncrementAchievement(4, invitedIDs);
        PopulateHeader();
    }

    /// <summary>
    /// Game IDs are sent in list order, which OnFacebookOnlineCheckReceived relies on to pair each
    /// result with its friend.
    /// </summary>
    public void CheckFacebookFriendsOnlineStatus()
    {
        int count = receivedFacebookFriends.Count;
        uint[] gameIDs = new uint[count];
        for (int i = 0; i < count; i++)
        {
            gameIDs[i] = receivedFacebookFriends[i].gameID;
        }
        CommunicationScript.instance.SendMessage(NetworkCommand.FacebookOnlineCheck, new FacebookIdsInfo()
        {
            gameIds = gameIDs
        }, false);
    }

    /// <summary>
    /// Finds the first listed friend item with this game ID and tells it the battle will not happen
    /// because the friend went offline.
    /// </summary>
    public void NotOnlineFacebookChallengeReceived(uint targetPlayerId)
    {
        int facebookFriendCount = receivedFacebookFriends.Count;
        int allItemsCount = facebookItems.Length;
        for (int i = 0; i < allItemsCount; i++)
        {
            UIFacebookFriendItem current = facebookItems[i];
            if (i < facebookFriendCount && current.fbProfile != null)
            {
                if (current.fbProfile.gameID == targetPlayerId)
                {
                    current.BattleNotHappening("Just went offline");
                    return;
                }
            }
        }

        Debug.Log("No online facebook challenge player id not found : " + targetPlayerId);
    }

    /// <summary>
    /// Same search as above, for a friend who is already in a battle.
    /// </summary>
    public void OccupiedFacebookChallengeReceived(uint targetPlayerId)
    {
        int facebookFriendCount = receivedFacebookFriends.Count;
        int allItemsCount = facebookItems.Length;
        for (int i = 0; i < allItemsCount; i++)
        {
            UIFacebookFriendItem current = facebookItems[i];
            if (i < facebookFriendCount && current.fbProfile != null)
            {
                if (current.fbProfile.gameID == targetPlayerId)
                {
                    current.BattleNotHappening("Battling right now");
                    return;
                }
            }
        }

        Debug.Log("No online facebook challenge player id not found : " + targetPlayerId);
    }


    /// <summary>
    /// Disables the battle button for every listed friend except skipPlayerID.
    /// </summary>
    public void DisableBattleButtonsAllFriends(uint skipPlayerID)
    {
        int facebookFriendCount = receivedFacebookFriends.Count;
        int allItemsCount = facebookItems.Length;
        for (int i = 0; i < allItemsCount; i++)
        {
            UIFacebookFriendItem current = facebookItems[i];
            if (i < facebookFriendCount && current.fbProfile != null)
            {
                if (current.fbProfile.gameID != skipPlayerID)
                {
                    current.DisableBattleButton("Battle");
                }
            }
        }
    }

    /// <summary>
    /// Shows either the refresh and invite buttons or, instead of them, the auto-refresh text.
    /// </summary>
    public void SwitchFriendsRefreshIcon(bool showIcon)
    {
        btnFriendsWindowRefresh.SetActive(showIcon);
        btnFriendsWindowInvite.SetActive(showIcon);
        txtFriendsAutoRefresh.gameObject.SetActive(!showIcon);
    }

    /// <summary>
    /// A challenge that arrives while the popup is up is ignored, and no reply is sent for it.
    /// </summary>
    public void OnChallengeReceived(ChallengeInfo info)
    {
        if (challengedPopup.gameObject.activeSelf)
        {
            return;
        }
        challengerGameID = info.playerId;
        txtChallengePopup.text = string.Format("{0} is challenging you to a battle", info.playerName);
        StartCoroutine(ShowChallengePopup());
    }

    /// <summary>
    /// Counts the decline label down from 10 to 0, one second per number, so the popup stays about
    /// 11 seconds before hiding. Letting the countdown run out sends nothing to the challenger.
    /// </summary>
    IEnumerator ShowChallengePopup()
    {
        challengedPopup.gameObject.SetActive(true);
        challengedPopup.Play("Main");
        int seconds = 10;
        while (seconds >= 0)
        {
            txtChallengePopupDeclineButton.text = string.Format("Decline {0}", seconds);
            yield return new WaitForSeconds(1);
            seconds--;
        }
        challengedPopup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Confirms to the challenger's game ID. The popup plays its Hide animation while the countdown
    /// coroutine keeps running.
    /// </summary>
    public void OnAcceptPlayerChallenge()
    {
        CommunicationScript.instance.SendMessage(NetworkCommand.ConfirmChallengePlayer, new ChallengeInfo()
        {
            playerId = challengerGameID,
            playerName = string.Empty
        }, false);
        challengedPopup.Play("Hide");
    }

    /// <summary>
    /// Sends the decline to the challenger and closes the popup at once.
    /// </summary>
    public void OnDeclinePlayerChallengeClicked()
    {
        CommunicationScript.instance.SendMessage(NetworkCommand.DeclineChallengePlayer, new ChallengeInfo()
        {
            playerId = challengerGameID,
            playerName = string.Empty
        }, false);
        challengedPopup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Marks the friend who declined the player's challenge; only the first matching listed item is
    /// updated.
    /// </summary>
    public void OnDeclinedChallengeReceived(ChallengeInfo info)
    {
        int facebookFriendCount = receivedFacebookFriends.Count;
        int allItemsCount = facebookItems.Length;
        for (int i = 0; i < allItemsCount; i++)
        {
            UIFacebookFriendItem current = facebookItems[i];
            if (i < facebookFriendCount && current.fbProfile != null)
            {
                if (current.fbProfile.gameID == info.playerId)
                {
                    current.BattleNotHappening("Declined");
                    return;
                }
            }
        }
        Debug.Log("Declined facebook challenge player id not found : " + info.playerId);
    }

    /// <summary>
    /// Turning Facebook on first fetches the profile and finishes in EnableFacebookCallback.
    /// Turning it off changes only the local setting and the button.
    /// </summary>
    public void OnSwitchFacebookClicked()
    {
        if (!PlayerData.IsFacebookEnabled)
        {
            FacebookManager.GetMyProfileInfo(EnableFacebookCallback);
        }
        else
        {
            PlayerData.IsFacebookEnabled = false;
            txtSettingsFacebookButton.text = "Disabled";
            UI_Helper.MakeGrayScale(txtSettingsFacebookButton.transform.parent.gameObject);
        }
    }

    void EnableFacebookCallback()
    {
        PlayerData.FacebookID = FacebookManager.myFacebookProfile.fbId;
        WebCommunication.instance.RegistrateFacebookID();
        txtSettingsFacebookButton.text = "Enabled";
        UI_Helper.RemoveGrayscale(txtSettingsFacebookButton.transform.parent.gameObject);
        PlayerData.IsFacebookEnabled = true;
    }

    #endregion

    #region Settings Logic

    /// <summary>
    /// Sets the Facebook and vibration buttons from the stored settings, greyed out when disabled,
    /// and sets the volume slider.
    /// </summary>
    public void PopulateSettingsWindow()
    {
        if (!PlayerData.IsFacebookEnabled)
        {
            txtSettingsFacebookButton.text = "Disabled";
            UI_Helper.MakeGrayScale(txtSettingsFacebookButton.transform.parent.gameObject);
        }
        else
        {
            txtSettingsFacebookButton.text = "Enabled";
            UI_Helper.RemoveGrayscale(txtSettingsFacebookButton.transform.parent.gameObject);
        }
        if (PlayerData.AreVibrationsOn)
        {
            txtSettingsVibrationsButton.text = "Enabled";
            UI_Helper.RemoveGrayscale(txtSettingsVibrationsButton.transform.parent.gameObject);
        }
        else
        {
            txtSettingsVibrationsButton.text = "Disabled";
            UI_Helper.MakeGrayScale(txtSettingsVibrationsButton.transform.parent.gameObject);
        }
        sldSettingsVolume.value = PlayerData.SoundsVolume;
    }

    /// <summary>
    /// Values below 0.06 snap the slider to zero, so a slider pulled almost to the bottom gives
    /// silence. The value stored is the slider's, not newValue.
    /// </summary>
    public void OnVolumeSliderChange(float newValue)
    {

        if (newValue < 0.06f)
        {
            soundsSlider.value = 0;
        }
        PlayerData.SoundsVolume = soundsSlider.value;
        AudioManager.UpdateMasters();
    }

    /// <summary>
    /// Same snapping for the music slider.
    /// </summary>
    public void OnMusicSliderChange(float newValue)
    {
        if (newValue < 0.06f)
        {
            musicSlider.value = 0;
        }
        PlayerData.MusicVolume = musicSlider.value;
        AudioManager.UpdateMasters();
    }

    /// <summary>
    /// Flips the vibration setting and its button label and greyscale.
    /// </summary>
    public void OnSwitchVibrationsClicked()
    {
        if (!PlayerData.AreVibrationsOn)
        {
            PlayerData.AreVibrationsOn = true;
            txtSettingsVibrationsButton.text = "Enabled";
            UI_Helper.RemoveGrayscale(txtSettingsVibrationsButton.transform.parent.gameObject);
        }
        else
        {
            PlayerData.AreVibrationsOn = false;
            txtSettingsVibrationsButton.text = "Disabled";
            UI_Helper.MakeGrayScale(txtSettingsVibrationsButton.transform.parent.gameObject);
        }
    }

    public void OnMyPlayerProfileClicked()
    {
        profileWindow.ShowProfile(PlayerData.MyName, true);
    }

    void OnProfileOnlineCheckReceived(bool isOnline)
    {
        profileWindow.SetPlayerState(isOnline);
    }

    /// <summary>
    /// Builds an MD5 hash of the nickname, the key from WebCommunication and the current UTC Unix
    /// time, sends it with the nickname to a test endpoint and logs the reply.
    /// </summary>
    public void TestEncode()
    {
        long currentStamp = PlayerData.ToUnixTimeUTC(System.DateTime.UtcNow);
        string hash;

        string text = PlayerData.MyName;
        string key = WebCommunication.secretKey;
        hash = WebCommunication.Md5Sum(text + key + currentStamp);
        Debug.Log("hash : " + hash);

        string url = "http://dronewars.example/custom/decode_encode.php";

        WebCommunication.instance.Call(url, new Dictionary<string, string>()
        {
            { "encoded_string" , hash },
             {"name" , PlayerData.MyName },
        }, result =>
        {
            Debug.Log("Result : " + result);
        });
    }
    #endregion

}
