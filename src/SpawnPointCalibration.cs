using UnityEngine;

/// <summary>
/// Offset added to a car model placed on a spawn point.
/// </summary>
public class SpawnPointCalibration : MonoBehaviour
{
	public Vector3 localPosition;
	public Vector3 localEulerAngles;
}
