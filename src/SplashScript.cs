/*
 * Runs the splash scene. Start sets up analytics when no token is set yet, loads player prefs and
 * counts launches for registered players. Update then waits out an optional iPhone delay, shows
 * the drone, fires a rocket marked fake after about 2.1 seconds, and after 6 seconds starts one
 * version check. CheckVersionAndLoad shows the update screen, or loads the menu or the tutorial
 * scene that matches the saved tutorial state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SplashScript : MonoBehaviour {

	float waitingTime = 6f;
	float rocketTime = 2.1f;

	float iOSSucksxTime = 0;
	public GameObject drone;
	public RocketScript rocketPrefab;
	public Transform target;
	public Transform startPosition;

	public GameObject splashScreen;
	public GameObject updateScreen;

	bool sendVersionCheck;

	void Start () {
		Screen.fullScreen = true;
		if (string.IsNullOrEmpty(Mixpanel.Token))
		{
			Mixpanel.EnableLogging = false;
			Mixpanel.Token = "YOUR_MIXPANEL_TOKEN";
			Mixpanel.Active = true;
			Mixpanel.SuperProperties.Add("platform", Application.platform.ToString());
			Mixpanel.SendEvent("Game Started");
			Mixpanel.SetProfileADD("Launches", 1);
			Mixpanel.SetProfileCustomParam("Overall Play Time", PlayerData.OverAllPlayTime); //Amount of time user spent playing game
			Mixpanel.SetProfileCustomParam("Device Platform", Application.platform.ToString());
		}

		PlayerData.CheckPlayerPrefs ();
		if (PlayerData.IsRegistered)
			PlayerData.LaunchCount++;

		Application.targetFrameRate = 60;

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On iPhone all of Update is held back for four seconds, which also holds back the
			// rocket and version-check timers.
			iOSSucksxTime = 4f;
		}
	}

	void Update () 
	{
		if (iOSSucksxTime > 0)
		{
			iOSSucksxTime -= Time.deltaTime;
			return;
		}

		// Once the rocket fires, rocketTime is set to 10 and acts as a done flag; both checks
		// below skip while it equals 10, so the rocket launches only once.
		if (!drone.activeSelf && rocketTime != 10.0f)
			drone.SetActive(true);

		if (rocketTime > 0.0f && rocketTime < 10.0f)
		{
			rocketTime -= Time.deltaTime;
		}
		else if (rocketTime < 10.0f)
		{
			rocketTime = 10f;
			rocketPrefab.gameObject.SetActive(true);
			rocketPrefab.isFake = true;
			rocketPrefab.speed = Random.Range(16,18);
			rocketPrefab.SetTarget(target, PlayerType.Multiplayer, startPosition, 1);
		}

		if (waitingTime > 0.0f)
		{
			waitingTime -= Time.deltaTime;
		}
		else
		{
			// waitingTime stays at or below zero on every later frame, so this flag is what keeps
			// the coroutine from starting again.
			if (!sendVersionCheck)
			{
				sendVersionCheck = true;
				StartCoroutine(CheckVersionAndLoad());
			}
		}
	}

	IEnumerator LoadMainMenuWithSplashScreen()
	{
		splashScreen.SetActive(true);
		yield return new WaitForEndOfFrame ();
		SceneManager.LoadScene("MenuScene");
	}

	IEnumerator CheckVersionAndLoad()
	{
		string URL = WebCommunication.instance.versionURL;

		WWW www = new WWW (URL);

		yield return www;
		Debug.Log ("WWW version returned : " + www.text);
		// A network error, a reply that is no number from 0 to 255, or a version that differs
		// shows the update screen instead of loading.
		if (!string.IsNullOrEmpty(www.error) || !byte.TryParse(www.text, out byte serverVersion) || PlayerData.version != serverVersion)
		{
			updateScreen.SetActive(true);
		}
		else
		{
			if (PlayerData.IsRegistered)
			{
				splashScreen.SetActive(true);
				yield return new WaitForEndOfFrame ();
				SceneManager.LoadScene("MenuScene");
			}
			else
			{
				// Unregistered players in tutorial state 2, 3 or 4 go to the menu; any other state
				// loads the scene named after it, so state 1 loads Tutorial_1.
				if (PlayerData.TutorialState == 2 || PlayerData.TutorialState == 3 || PlayerData.TutorialState == 4)
				{
					splashScreen.SetActive(true);
					yield return new WaitForEndOfFrame ();
					SceneManager.LoadScene("MenuScene");
				}
				else
				{
					SceneManager.LoadScene(string.Format("Tutorial_{0}", PlayerData.TutorialState));
				}
			}
		}
	}

	public void OnUpdateClicked()
	{
		Application.OpenURL("market://details?id=com.gamestudio.dronewars");
	}
}
