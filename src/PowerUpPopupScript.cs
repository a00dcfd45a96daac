/*
 * Opens a popup that shows one power-up's name, description and icon, or an empty-slot panel when
 * given the empty marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpPopupScript : MonoBehaviour 
{
	public MenuSceneScript menuScript;
	public GameObject powerUpInfoParent;
	public Text txtPowerUpName;
	public Text txtPowerUpDescription;
	public Image imgPowerUpIcon;
	public GameObject emptySlotParent;

	public void ShowPowerUp(object type)
	{
		gameObject.SetActive (true);
		// type must be a boxed byte, because unboxing any other boxed type throws
		// InvalidCastException. 255 marks an empty slot, and any other value indexes
		// PlayerData.AllPowerUps.
		int i = (byte)type;

		if (i == 255) 
		{
			PopulateEmptySlot ();
			return;
		}

		PowerUp pu = PlayerData.AllPowerUps [i];

		powerUpInfoParent.SetActive (true);
		emptySlotParent.SetActive (false);

		txtPowerUpName.text = pu.name;
		txtPowerUpDescription.text = pu.powerUpInfo;
		imgPowerUpIcon.sprite = menuScript.allPowerUpsSprites [(int)pu.type];
	}

	void PopulateEmptySlot()
	{
		powerUpInfoParent.SetActive (false);
		emptySlotParent.SetActive (true);
	}
}
