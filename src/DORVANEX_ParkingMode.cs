using UnityEngine;

/// <summary>
/// On the drivable car: hands every contact to the collision callback and reports the parking lot
/// the car is in to GameSession.
/// </summary>
public class DORVANEX_ParkingMode : MonoBehaviour
{
	public DORVANEX_CarController_API.CollisionFunction onCollision;

	void OnCollisionEnter (Collision collision)
	{
		LogManager.Log ("[DORVANEX_ParkingMode] collision : " + collision.collider.name);
		if (onCollision != null) {
			onCollision (collision.collider);
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (onCollision != null) {
			onCollision (other);
		}
		ParkingLot lot = other.GetComponentInParent<ParkingLot> ();
		if (lot != null) {
			LogManager.Log ("[DORVANEX_ParkingMode] parking lot enter : " + lot.name);
			GameSession.__setCurrentParkingLot (lot);
		}
	}

	void OnTriggerExit (Collider other)
	{
		ParkingLot lot = other.GetComponentInParent<ParkingLot> ();
		if (lot != null && lot == GameSession.currentParkingLot) {
			LogManager.Log ("[DORVANEX_ParkingMode] parking lot exit : " + lot.name);
			GameSession.__setCurrentParkingLot (null);
		}
	}
}
