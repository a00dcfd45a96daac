/*
 * Fills the price and gain labels of a shop row. For toolboxes it greys out and disables the row
 * when the price is above the player's points.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class ShopItemsScript : MonoBehaviour 
{
	public Text txtPrice;
	public Text txtGain;

	public void PopulateBatteryPack(float price, int gain)
	{
		txtPrice.text = price.ToString () + "$";
		txtGain.text = gain.ToString ();
	}

	public void PopulateToolbox(int price)
	{
		txtPrice.text = price.ToString ();

		if (price > PlayerData.Points) 
		{
			UI_Helper.MakeGrayScale (txtPrice.transform.parent.parent.gameObject);
			// The Button sits two levels above the price label, on the same object that is greyed
			// out.
			txtPrice.transform.parent.parent.GetComponent<Button> ().interactable = false;
			txtPrice.color = Color.red;
		} 
		else 
		{
			UI_Helper.RemoveGrayscale (txtPrice.transform.parent.parent.gameObject);
			txtPrice.transform.parent.parent.GetComponent<Button> ().interactable = true;
			txtPrice.color = Color.white;
		}
	}
}
