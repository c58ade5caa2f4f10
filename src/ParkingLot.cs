using UnityEngine;

/// <summary>
/// A parking space: parkingLot_status is 1 while the player car lies wholly inside the lot's trigger
/// (seen from above), else 0.
/// </summary>
public class ParkingLot : MonoBehaviour
{
	public int parkingLot_status;

	private Collider lotCollider;

	void Start ()
	{
		lotCollider = GetComponentInChildren<ParkingLot_Intersection> (true).GetComponent<Collider> ();
	}

	void Update ()
	{
		parkingLot_status = isPlayerCarInside () ? 1 : 0;
	}

	private bool isPlayerCarInside ()
	{
		if (GameSession.playerCar == null || GameSession.playerCar.gameObject == null) {
			return false;
		}
		Collider carCollider = GameSession.playerCar.gameObject.GetComponent<Collider> ();
		if (carCollider == null) {
			return false;
		}
		Bounds car = carCollider.bounds;
		Bounds lot = lotCollider.bounds;
		return car.min.x >= lot.min.x && car.max.x <= lot.max.x
			&& car.min.z >= lot.min.z && car.max.z <= lot.max.z;
	}
}
