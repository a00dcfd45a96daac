/*
 * Adds the body-only layout to a drone part: jet engine colliders, positions, rotations and flame
 * size, propeller placement, colour and menu image, and whether propellers are shown.
 */
using UnityEngine;

public class DronePartBody : DronePart
{
	public Vector2[][] jetEnginesColliderPoints;

	public float jetFlameSize;

	public Vector2[] jetEgnineCoordinatesInGame;

	public Vector3[] jetEngineRotationInGame;

	public Vector2[] propellerCoordinatesInGame;

	public Vector3 propellerLocaScaleInGame;

	public Vector2 propellerCoordinatesMenu;

	public Color propellersColor;

	public string propellerImageMenu;

	public bool isUsingPropellers = true;
}
