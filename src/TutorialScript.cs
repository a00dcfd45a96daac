/*
 * Drives the tutorial scenes. In stage 0, entering the first trigger starts a countdown over the
 * digit sprites; finishing it while still inside enables the accelerometer, switches to the second
 * trigger and sets secondStage. Entering the second trigger shows the crate, its zone and the zoom
 * hint, and hooking the crate hides the hint. Other stages only show timed hint bubbles.
 * EndOfLevel and OnNextLevelClicked show the results and move PlayerData from tutorial state 0 to
 * 1 to 2, loading Tutorial_1 and then the menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class TutorialScript : MonoBehaviour 
{
	public GameObject tapAndHold;
	public GameObject arrowUp;
	public GameObject circleLandmark;
	public SpriteRenderer xSign;
	public Sprite sprX;
	public Sprite[] digits;
	public GameObject sprAccelerometer;
	public GameObject sideArrow;
	public GameObject batteries;
	public GameObject zoomIcon;
	public GameObject bigArrow;
	public GameObject crate;
	public GameObject crateZone;
	
	bool isCounting;
	Coroutine countDownRoutine;
	bool secondStage;
	Collider2D[] colliders;
	public HookScript hookScript;

	bool sentStageOne;

	public GameObject bubble_0;
	public GameObject bubble_1;
	public GameObject bubble_2;

	[System.NonSerialized]
	public int powerUpId;
	public Vector2 powerUpSpawnPosition;

	public GameObject rocketHint;

	public int tutorialStage;
	public int tutorialSubStage;
	public GameObject endScreen;

	public GameObject loadingScreen;

	public RollingNumberEffect txtBatteries;
	public RollingNumberEffect txtCrates;

	public ControlScript playerScript;

	public static TutorialScript instance;

	public void Awake()
	{
		instance = this;

		if (tutorialStage == 0)
			DroneData.InitDroneData ();
	}

	IEnumerator Start()
	{
		if (tutorialStage == 0)
		{
			PlayerData.TutorialState = 0;

			DroneData.AssembleANDSetDroneInGame(DroneData.GetNewDroneProfile(0,0,0), playerScript);



			zoomIcon.SetActive (false);
			bigArrow.SetActive (false);
			crate.SetActive (false);
			crateZone.SetActive (false);

			// At least two Collider2D components are expected here: index 0 is the trigger enabled
			// with circleLandmark, index 1 the one enabled for the second stage.
			colliders = GetComponents<Collider2D> ();
			playerScript.disableAccelerometer = true;


			xSign.sprite = sprX;


			yield return new WaitForSeconds (1.0f);

			colliders [0].enabled = true;
			colliders [1].enabled = false;
			circleLandmark.SetActive (true);
			tapAndHold.SetActive (true);
			arrowUp.SetActive (true);
		}
		else 
		{
			yield return new WaitForSeconds(4f);
			// After four seconds bubble_0 shows for 2.5 seconds, but only if the stun power-up is
			// not active.
			if (!PlayerData.StunPowerUp.isActive)
			{
				bubble_0.SetActive(true);
				yield return new WaitForSeconds(2.5f);
				bubble_0.SetActive(false);
			}
		}
	}
	
	void OnTriggerEnter2D (Collider2D coll) 
	{
		if (tutorialStage != 0)
			return;
	
		if (secondStage)
		{
			
			Mixpanel.SendEvent("Tutorial_0 Stage 3", new Dictionary<string, object> { {"Time Since Level Start" , Time.timeSinceLevelLoad }});
			sideArrow.SetActive (false);
			colliders [1].enabled = false;
			colliders [0].enabled = false;

			zoomIcon.SetActive (true);

			bigArrow.SetActive (true);

			if (sprAccelerometer != null)
				sprAccelerometer.SetActive (false);

			crate.SetActive (true);
			crateZone.SetActive (true);
		}
		else 
		{
			if (!sentStageOne)
			{
				sentStageOne = true;
				Mixpanel.SendEvent("Tutorial_0 Stage 1", new Dictionary<string, object> { {"Time Since Level Start" , Time.timeSinceLevelLoad }});
			}
			arrowUp.SetActive (false);
			tapAndHold.SetActive (false);
			// Each entry starts the countdown again; leaving clears isCounting, which stops the
			// running countdown at its next check.
			if (countDownRoutine != null)
				StopCoroutine (countDownRoutine);
			countDownRoutine = StartCoroutine (CountDown ());
		}		
	}
	
	void OnTriggerExit2D (Collider2D coll) 
	{
		if (tutorialStage != 0)
			return;
		if (!secondStage && isCounting)
			isCounting = false;
	}

	IEnumerator CountDown () 
	{
		isCounting = true;
		// The countdown starts at the last digit sprite and shows one per second, so with ten
		// digits it shows 9 down to 0 and finishes about ten seconds after entry, when count
		// reaches -1.
		int count = digits.Length - 1;
		while (isCounting)
		{
			// Completion is reached only if isCounting is still true after each wait, that is, the
			// drone has not left the trigger.
			if (count < 0)
			{
				Mixpanel.SendEvent("Tutorial_0 Stage 2", new Dictionary<string, object> { {"Time Since Level Start" , Time.timeSinceLevelLoad }});
				isCounting = false;


				if (sprAccelerometer != null)
					sprAccelerometer.SetActive (true);
				playerScript.disableAccelerometer = false; 

				sideArrow.SetActive (true);
				batteries.SetActive (true);
				
				colliders [1].enabled = true;
				colliders [0].enabled = false;
				circleLandmark.SetActive (false);

				secondStage = true;

				xSign.gameObject.SetActive(false);
			}
			else 
			{
				xSign.sprite = digits[count];
				count--;
				yield return new WaitForSeconds (1.0f);
			}
		}
		xSign.sprite = sprX;
	}

	void Update()
	{
		if (tutorialStage != 0)
			return;

		if (!secondStage)
			return;

		//condition to move on to the next stage of the tutorial
		if (hookScript.isCrateHookedUp && zoomIcon.activeSelf)
		{
			// Hiding zoomIcon right after sending keeps this event to one send, because the
			// condition needs the icon to be active.
			Mixpanel.SendEvent("Tutorial_0 Stage 4", new Dictionary<string, object> { {"Time Since Level Start" , Time.timeSinceLevelLoad }});
			zoomIcon.SetActive (false);
		}
	}

	public void EndOfLevel()
	{
		
		StartCoroutine (ShowEndScreen());
	}

	IEnumerator ShowEndScreen()
	{
		// After 2.5 seconds the totals roll up over 0.8 and 0.3 seconds, the end screen opens and
		// the player body is frozen; in tutorial state 1 the opponent is frozen as well.
		yield return new WaitForSeconds (2.5f);

		txtBatteries.UpdateNumber(playerScript.sessionPoints, 0.8f, string.Empty, string.Empty);
		txtCrates.UpdateNumber(playerScript.deliveredCrates, 0.3f, string.Empty, string.Empty);
		endScreen.SetActive (true);
		playerScript.attachedRigidbody.constraints = RigidbodyConstraints2D.FreezeAll;

		if (PlayerData.TutorialState == 1)
			LevelManagerScript.instance.opponentDrone.attachedRigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
	}

	public void OnNextLevelClicked()
	{
		if (PlayerData.TutorialState == 0)
		{
			StartCoroutine (LoadNextTutorialLevelOne ());
		}
		else if (PlayerData.TutorialState == 1)
		{
			StartCoroutine (LoadNextTutorialLevelTwo());
		}

	}

	IEnumerator LoadNextTutorialLevelOne()
	{
		loadingScreen.SetActive (true);
		yield return new WaitForEndOfFrame ();
		// Static data is reset first, so the opponent profile, names and state 1 set after it are
		// what Tutorial_1 reads.
		PlayerData.InitStaticData ();
		PlayerData.MyName = "You";
		PlayerData.TutorialState = 1;
		PlayerData.SelectedDroneIndex = 0;
		PlayerData.OpponentDroneProfile = DroneData.GetNewDroneProfile (1,1,1);
		PlayerData.OpponentName = "Trainer Joe";
		LevelManagerScript.isTutorial = true;
		SceneManager.LoadScene ("Tutorial_1");
		Debug.Log ("On Next level clicked 1");
	}

	IEnumerator LoadNextTutorialLevelTwo()
	{
		loadingScreen.SetActive (true);
		yield return new WaitForEndOfFrame ();
		// The object behind CommunicationScript.instance is destroyed at once and the static
		// reference cleared, so no instance outlives the tutorial into the menu.
		DestroyImmediate (CommunicationScript.instance.gameObject);
		CommunicationScript.instance = null;

		yield return new WaitForEndOfFrame ();
		PlayerData.TutorialState = 2;
		// Leaving the tutorial writes fixed starting stats of 1200 points, rank 0, one win and no
		// losses, and flags new batteries and wins for the menu.
		PlayerData.Points = 1200;
		PlayerData.Rank = 0;
		PlayerData.Wins = 1;
		PlayerData.Losses = 0;
		MenuSceneScript.newBattery = true;
		MenuSceneScript.newWins = true;
		SceneManager.LoadScene ("MenuScene");
	}

	public void EnableBubbleOne()
	{
		if (bubble_1 != null)
		{
			bubble_1.SetActive (true);
			bubble_1.transform.rotation = Quaternion.identity;
			tutorialSubStage = 1;
		}
	}

	public void EnableBubbleTwo()
	{
		Debug.Log ("EnableBubbleTwo");
		if (bubble_2 != null)
		{
			bubble_2.SetActive (true);
			bubble_2.transform.rotation = Quaternion.identity;
		}
	}

	public void EnableRocketHint()
	{
		StartCoroutine (ShowRocketHint ());
	}

	IEnumerator ShowRocketHint()
	{
		yield return new WaitForSeconds (3.0f);
		// The power-up state is read after the 3-second wait, so the hint shows for 3.5 seconds
		// only if the rocket power-up is active at that moment.
		if (PlayerData.RocketPowerUp.isActive)
		{
			rocketHint.SetActive (true);
			yield return new WaitForSeconds (3.5f);
			rocketHint.SetActive (false);
		}
	}
}
