using UnityEngine;

/// <summary>
/// Follows playerCar from behind, CamManager's dist back and height up, looking at it.
/// </summary>
public class CarCamera : CarCameraBase
{
	public Transform playerCar;

	void LateUpdate ()
	{
		if (playerCar == null) {
			return;
		}
		CamManager camManager = GameSession.camManager;
		transform.position = playerCar.position - playerCar.forward * camManager.dist + Vector3.up * camManager.height;
		transform.LookAt (playerCar);
	}
}
