/*
 * Drives one power-up row in the menu. It shows the row's info text, spends points on an upgrade,
 * and redraws the row's price, upgrade button state, level bar, name colour and icon. Upgrade
 * checks the price against PlayerData.Points and upgrades through the PowerUp. It then rebuilds
 * the menu header, sends stats and, at tutorial state 2, runs the menu's stun tutorial step.
 * RefreshItem reads the PowerUp's level and prices and the selected drone's supported skills, so
 * powerUp and menuScript must be assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpItem : MonoBehaviour 
{
	public PowerUp powerUp;
	public Text txtInfo;
	public Text txtPriceNextUpgrade;
	public Text txtName;
	public Text txtSupported;
	public RectTransform progressImage;
	public Button btnUpgrade;
	public Image powerUpImage;

	public MenuSceneScript menuScript;

	public void OnInfoClicked() 
	{
		if (powerUp == null) return;
		txtInfo.text = powerUp.powerUpInfo;
	}

	public void Upgrade()
	{
		// With too few points the call ends silently: nothing is spent and no message is shown.
		if (PlayerData.Points < powerUp.CurrentUpgradePrice)
			return;

		Debug.Log("Upgrade");

		powerUp.UpgradePowerUp ();
		MenuSceneScript.newBattery = true;

		menuScript.PopulateHeader ();

		WebCommunication.instance.SendStats ();

		if (PlayerData.TutorialState == 2)
			menuScript.StartCoroutine (menuScript.UpdateStunTutorialStep ());

		UI_Helper.ShowScreenMessage ("Power up " + powerUp.name + " upgraded to level " + (powerUp.currentLevel + 1).ToString (), transform.position.y + Screen.height * 0.1f, 4.0f, transform.root);

		AudioManager.PlaySound (Sounds.PowerUpUpgrade, 1.0f);
	}
		
	public void RefreshItem()
	{
		if (powerUp == null) return;
		// The bar's right offset is cleared before its width is read for the fill below, so
		// rect.width is the full bar and not the part left by the previous refresh.
		progressImage.offsetMax = Vector2.zero;
		powerUp.RefreshPowerUpInfo ();

		// The last index of prices is the top level, so the row shows "Full" and cannot be
		// upgraded. The price write further down only replaces that text when CurrentUpgradePrice
		// is above zero.
		if (powerUp.currentLevel == powerUp.prices.Length - 1) 
		{
			txtPriceNextUpgrade.text = "Full";
			btnUpgrade.interactable = false;

			UI_Helper.MakeGrayScale (txtPriceNextUpgrade.transform.parent.gameObject);
		} 
		else if (PlayerData.Points < powerUp.CurrentUpgradePrice) 
		{
			UI_Helper.MakeGrayScale (txtPriceNextUpgrade.transform.parent.gameObject);
			btnUpgrade.interactable = false;
		}
		else
		{
			UI_Helper.RemoveGrayscale (txtPriceNextUpgrade.transform.parent.gameObject);
			btnUpgrade.interactable = true;
		}

		// pos_x is how much of the bar to hide from the right. Width 200 with 5 prices and
		// currentLevel 1 gives 200 - 2 * 40 = 120, so offsetMax.x is -120 and 80 units, two of
		// five segments, stay visible. At level 4 pos_x is 0 and the bar is full.
		float pos_x = progressImage.rect.width - ((powerUp.currentLevel + 1) * (progressImage.rect.width / (powerUp.prices.Length)));

		progressImage.offsetMax = new Vector2 (- pos_x, 0);

		if(powerUp.CurrentUpgradePrice > 0)
			txtPriceNextUpgrade.text = powerUp.CurrentUpgradePrice.ToString();

		bool isSupported = false;

		// The power-up counts as supported when its type number appears among the selected drone's
		// supportedSkills bytes. Supported names turn green and show the supported label, others
		// turn orange.
		foreach (byte i in PlayerData.SelectedDrone.supportedSkills)
			if (i == (int)powerUp.type)
				isSupported = true;
		
		txtName.text = powerUp.name;

		txtName.color = isSupported ? PlayerData.GameGreenColor : PlayerData.GameOrangeColor;
		txtSupported.color = PlayerData.GameOrangeColor;
		txtSupported.gameObject.SetActive (isSupported);

		powerUpImage.sprite = menuScript.allPowerUpsSprites [(int)powerUp.type];
	}
}
