/*
 * Drives the end-of-match summary panel and slides the in-game HUD on and off screen. The two
 * Populate coroutines reveal the name, health bar, points, crates and (in multiplayer) rank in
 * timed steps, and OnSkipClicked shortens the later steps by zeroing the shared step delay.
 * HideHUD and ShowHUD only set a target x and a moving flag; Update then eases inGameHUDParent
 * toward that target each frame and snaps it there once it is close.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class PlayerHUDScript : MonoBehaviour
{
    public ControlScript controlScript;

    public GameObject endGameHUD;  
	public GameObject endGameParentOne;
	public RectTransform inGameHUDParent;
	public Text txtEndGameName;
    public GameObject endGameHealthIcon;
	public Image endGameHealthBarImage;
    public GameObject endGamePointsIcon;
    public Text txtEndGamePoints;
    public RollingNumberEffect rlnEndGamePoints;
    public GameObject endGameCratesIcon;
	public Text txtEndGameDeliveredCrates;
    public RollingNumberEffect rlnEndGameDeliveredCrates;
    public GameObject endGameRankIcon;
	public RollingNumberEffect rlnEndGameGainedRank;
    public GameObject menuButton;

    /// <summary>
    /// Both the pause between reveal steps and the duration of the rolling counters. Zeroing it
    /// does not shorten a wait that has already started, only the ones created after.
    /// </summary>
    float gameOverMenuSequenceTime = 0.7f;
	private bool areHudIconsMoving;
	private float hudIconDampTime = 0.3f;
	/// <summary>
	/// SmoothDamp velocity carried between frames; HideHUD resets it to 0 but ShowHUD keeps
	/// whatever is left.
	/// </summary>
	private float refHUDIconDampSpeed;
	private float hudParentDampTarget;

    public GameObject skipButton;

    void Update()
	{
		UpdatePowerUpsIconMovement();
	}

	public void OnSkipClicked ()
	{		
        skipButton.SetActive (false);
        gameOverMenuSequenceTime = 0;
	}

    public IEnumerator PopulateEndGameHUDMultiplayer(byte cratesDelivered, byte playerHealth, int sessionPoints)
    {
        rlnEndGameGainedRank.GetComponent<Text> ().text = string.Empty;

        // The resolution text's parent is shrunk to nothing here and later brought back by the
        // pulse in the multiplayer branch.
        LevelManagerScript.instance.txtResolution.transform.parent.localScale = Vector3.zero;
        txtEndGameName.gameObject.SetActive (true);
		txtEndGameName.text = controlScript.playerName;
        if (controlScript.playerType == PlayerType.Multiplayer ||
            controlScript.playerType == PlayerType.SinglePlayer)
        {
            if (txtEndGameName != null)
            {
                txtEndGameName.color = Color.green;
                LevelManagerScript.instance.StartCoroutine(controlScript.StartSinglePulse(txtEndGameName.transform, 0.1f, 2f, false));
            }
        }
        // The float cast keeps the ratio fractional, e.g. health 50 of a drone's 100 gives 0.5
        // rather than 0.
        endGameHealthBarImage.fillAmount = (float)playerHealth / PlayerData.SelectedDrone.Health;        
        endGamePointsIcon.SetActive (true);
        txtEndGamePoints.gameObject.SetActive (true);
        // The counter rolls for the same time the coroutine waits, so each count finishes just as
        // the next item appears.
        rlnEndGamePoints.UpdateNumber (sessionPoints, gameOverMenuSequenceTime, string.Empty, string.Empty);
        yield return new WaitForSeconds (gameOverMenuSequenceTime);

        txtEndGameDeliveredCrates.gameObject.SetActive (true);
        endGameCratesIcon.gameObject.SetActive (true);
        rlnEndGameDeliveredCrates.UpdateNumber(cratesDelivered, gameOverMenuSequenceTime, string.Empty, string.Empty);
        yield return new WaitForSeconds(gameOverMenuSequenceTime);

        if (controlScript.playerType == PlayerType.Multiplayer)
        {
            if (MenuSceneScript.newWins)
            {
                AudioManager.PlaySound(Sounds.Win, 1f);
                if(LevelManagerScript.instance.confetti)
                {
                    LevelManagerScript.instance.confetti.SetActive (true);
                }
            }
            else if (MenuSceneScript.newLosses)
            {
                AudioManager.PlaySound(Sounds.Lose, 1f);                
            }

            LevelManagerScript.instance.StartCoroutine(controlScript.StartSinglePulse(LevelManagerScript.instance.txtResolution.transform.parent, 0.2f, 1.5f, true));
        }
        yield return new WaitForSeconds(gameOverMenuSequenceTime);

        rlnEndGameGainedRank.gameObject.SetActive (true);
        endGameRankIcon.gameObject.SetActive (true);
		// A plus sign is prefixed only when the gained rank is above zero.
		rlnEndGameGainedRank.UpdateNumber (controlScript.gainedRank, 0.7f, controlScript.gainedRank > 0 ? "+" : string.Empty, string.Empty);
		menuButton.SetActive(true);
        // Hides the skip button and zeroes the delay once the sequence reaches its end.
        OnSkipClicked ();
        yield return new WaitForSeconds(0.2f);

		// A video ad is offered only in multiplayer, after the tutorial is past stage 4, and when
		// the match was not a new win.
		if (PlayerData.TutorialState >= 4 &&
			controlScript.playerType == PlayerType.Multiplayer &&
			!MenuSceneScript.newWins)
		{
			LevelManagerScript.instance.CheckForVideoAd ();
		}
    }

	public IEnumerator PopulateEndGameHUDSinglePlayer(byte cratesDelivered, byte playerHealth, int sessionPoints)
	{
		if (txtEndGameName != null)
		{
			txtEndGameName.text = controlScript.playerName;
        }
        endGameHealthBarImage.fillAmount = (float)playerHealth / PlayerData.SelectedDrone.Health;        
        txtEndGamePoints.text = String.Empty;
        // A drone with no health left shows no health icon next to its empty bar.
        if(controlScript.health <= 0)
        {
            endGameHealthIcon.SetActive(false);
		}

        yield return new WaitForSeconds(0.5f);
        txtEndGamePoints.GetComponent<RollingNumberEffect>().UpdateNumber(sessionPoints, 0.5f, string.Empty, string.Empty);
		txtEndGameDeliveredCrates.GetComponent<RollingNumberEffect> ().UpdateNumber (cratesDelivered, 0.5f, string.Empty, string.Empty);
    }
	public void HideHUD()
	{		
		// side is +1 when the HUD sits right of screen centre, -1 otherwise, so it slides off its
		// own edge; e.g. width 200 on the right gives target 300.
		int side = inGameHUDParent.transform.position.x > Screen.width / 2 ? 1 : -1; 			
		float width = inGameHUDParent.rect.width;
		refHUDIconDampSpeed = 0;
		hudParentDampTarget = width * 1.5f * side;
		areHudIconsMoving = true;
    }
	public void ShowHUD()
	{
		hudParentDampTarget = 0;
		areHudIconsMoving = true;
	}

	private void UpdatePowerUpsIconMovement ()
	{
		if (!areHudIconsMoving || inGameHUDParent == null)
			return;

		// Within 0.5 units it snaps exactly to the target and stops; y is always forced to 0.
		if (Mathf.Abs(inGameHUDParent.anchoredPosition.x - hudParentDampTarget) > 0.5f)
		{
			inGameHUDParent.anchoredPosition =new Vector2(Mathf.SmoothDamp (inGameHUDParent.anchoredPosition.x, hudParentDampTarget, ref refHUDIconDampSpeed, hudIconDampTime), 0);
		}
		else
		{
			areHudIconsMoving = false;
			inGameHUDParent.anchoredPosition = new Vector2(hudParentDampTarget, 0);
		}
	}
}
