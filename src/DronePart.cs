/*
 * Describes one drone part (core, body or base): its collider outlines, in-game and menu
 * placement, images, unlock and purchase state, and price. It can tell whether it is the part
 * installed on the selected drone or on a given drone, comparing the drone's current part by
 * partIndex.
 */
using UnityEngine;

public class DronePart
{
	public Vector2[][] colliderPoints;

	public Vector2 InGameLocalCoordinates;

	public Vector2 InGameLocalScale;

	public Vector2 menuCoordinates;

	public DronePartType type;

	public string imagePath;

	public string smallImagePath;

	public bool isUnlocked = true;

	public bool isBought;

	public Price price;

	public int partIndex;

	public bool isDefaultPart;

	public Vector2 footboardColliderOffset;

	public Vector3 footboardColliderSize;

	/// <summary>
	/// Only Body and Base parts are checked. Core and None log and return false.
	/// </summary>
	public bool IsInstalledOnSelectedDrone
	{
		get
		{
			switch (type)
			{
			case DronePartType.Body:
				return PlayerData.SelectedDrone.Body.partIndex == partIndex;
			case DronePartType.Base:
				return PlayerData.SelectedDrone.Base.partIndex == partIndex;
			default:
				Debug.Log("IsInstalled called on core part");
				return false;
			}
		}
	}

	/// <summary>
	/// Out-of-range drone indices log and return false before any part lookup.
	/// </summary>
	public bool IsInstalledOn(int droneIndex)
	{
		if (droneIndex < 0 || droneIndex >= DroneData.allDrones.Length)
		{
			Debug.Log("droneIndex ios wrong : " + droneIndex);
			return false;
		}
		switch (type)
		{
		case DronePartType.Body:
			return DroneData.allDrones[droneIndex].Body.partIndex == partIndex;
		case DronePartType.Base:
			return DroneData.allDrones[droneIndex].Base.partIndex == partIndex;
		default:
			Debug.Log("IsInstalledOn called on core part");
			return false;
		}
	}
}

public enum DronePartType
{
	None, Core, Body, Base
}
