using UnityEngine;

/// <summary>
/// Marks a parking lot's trigger collider; touching it is not a crash.
/// </summary>
public class ParkingLot_Intersection : MonoBehaviour
{
}
