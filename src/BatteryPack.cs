/*
 * Describes one purchasable battery pack: its money price, battery count and store product ids.
 */
using UnityEngine;

public class BatteryPack
{
	public float priceMoney;

	public int batteryAmount;

	public string productIDUnityIAP;

	public string productIDGooglePlay;

	public string productIDApple;
}
