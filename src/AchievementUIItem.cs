/*
 * Fills one achievement row and handles its claim. Populate turns progress into star badges, a
 * fill bar, a count and reward texts, and sets the claim button's state and colour.
 * ClaimAchievement marks the achievement claimed, redraws the row through Populate, grants the
 * rank and battery rewards, then has the menu scene refresh its header and drone shop before stats
 * are sent.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementUIItem : MonoBehaviour 
{

	public Achievement achievement;

	public GameObject oneStar;
	public GameObject twoStars;
	public GameObject threeStars;

	public Text txtName;
	public Text txtDescription;
	public Text txtRankReward;
	public Text txtBatteryReward;
	public Text txtProgress;

	public Image imgProgress;

	public Button btnClaim;

	public void Populate(Achievement achievement)
	{
		this.achievement = achievement;

		// A Progress of -2 is drawn as complete: it is replaced by the three-star threshold, so
		// every star lights, the bar is full and, with threeStars 50, the count reads 50/50.
		float progress = achievement.Progress == -2 ? achievement.threeStars : achievement.Progress;
		oneStar.SetActive (progress >= achievement.oneStar);
		twoStars.SetActive (progress >= achievement.twoStars);
		threeStars.SetActive (progress >= achievement.threeStars);

		// Fill is measured against the three-star goal, so with threeStars 20 and progress 5 the
		// bar is 0.25 full.
		float toFill = progress / achievement.threeStars;
		imgProgress.fillAmount = toFill;
		txtProgress.text = string.Format("{0}/{1}", (int)progress, achievement.threeStars);
		txtName.text = achievement.name;

		txtDescription.text = achievement.description;
		txtRankReward.text = achievement.rewardRank.ToString();
		txtBatteryReward.text = achievement.rewardBatteries.ToString();

		if (achievement.CanBeClaimed)
		{
			btnClaim.interactable = true;
			btnClaim.GetComponent<Image> ().color = new Color (240f / 255f, 194f / 255f, 54f / 255f);
		}
		else
		{
			btnClaim.interactable = false;
			btnClaim.GetComponent<Image> ().color = new Color (159f / 255f, 160f / 255f, 162f / 255f);

			if (achievement.Progress == -2)
			{
				btnClaim.GetComponentInChildren<Text> ().text = "Claimed";
			}
			else
			{
				btnClaim.GetComponentInChildren<Text> ().text = "Claim";
			}
		}
	}

	public void ClaimAchievement()
	{
		achievement.IsClaimed = true;

		Populate (achievement);

		PlayerData.IncrementRank(achievement.rewardRank);
		PlayerData.IncrementPoints(achievement.rewardBatteries);

		MenuSceneScript.newBattery = true;

		MenuSceneScript sceneScript = GameObject.FindObjectOfType<MenuSceneScript> ();
		sceneScript.PopulateHeader ();
		sceneScript.RePopulateAllDronesShopScroller ();
		WebCommunication.instance.SendStats ();
		CommunicationScript.UpdatePlayerStats ();

	}

}
