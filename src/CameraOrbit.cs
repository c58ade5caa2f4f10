/*
 * Orbits this camera around a target by turning drags of one screen touch into yaw and pitch,
 * clamping the pitch, and placing the camera at distance behind the target along that rotation on
 * every late update.
 */
using UnityEngine;
using DorteTor;

public class CameraOrbit : CarCameraBase{

	public Transform target;
	float x = 0.0f;
	float y = 0.0f;
	public float distance = 10.0f;
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	public float yMinLimit = 5f;
	public float yMaxLimit = 90f;
	int inputID = -1;

	/// <summary>
	/// Seeds the orbit angles from the current rotation, so the first LateUpdate keeps the camera's
	/// starting orientation instead of snapping to zero.
	/// </summary>
	void Start () {
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().freezeRotation = true;
		}
	}
	
	void LateUpdate () {
		if (target) {

			// Touch - Start
			if(InputManager.screenInputList.Count==0){
				inputID=-1;
			}
			else{
				// Latches onto the first touch and keeps following that index until the touch list
				// empties.
				if(inputID == -1)
					inputID=InputManager.screenInputList_First;
				if(InputManager.screenInputList[inputID].newInput==false ){
					// Move
					float horizontal = (InputManager.screenInputList[inputID].pos.x - InputManager.screenInputList[inputID].pos_old.x) / UnityEngine.Screen.width;
					float vertical = (InputManager.screenInputList[inputID].pos.y - InputManager.screenInputList[inputID].pos_old.y) / UnityEngine.Screen.height;
					x += horizontal * 100;
					y += vertical * 100;
					y = ClampAngle(y, yMinLimit, yMaxLimit);
				}
			}
			// Touch - End
			
			
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
			
			transform.rotation = rotation;
			transform.position = position;
		}
	}
	
	/// <summary>
	/// Wraps the angle once, then clamps it. For example, 370 becomes 10, which the default [5, 90]
	/// range leaves as 10.
	/// </summary>
	static float ClampAngle (float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
