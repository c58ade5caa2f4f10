// Stand-in for the Realistic Car Controller asset: turns the inputs into speed and heading and moves the car.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	const float acceleration = 15f;   // km/h per second at full gas
	const float braking = 40f;        // km/h per second at full brake
	const float friction = 5f;        // km/h per second
	const float maxSpeed = 40f;       // km/h
	const float steerRate = 45f;      // degrees per second at full steer

	public bool canControl = true;
	public float gasInput;
	public float brakeInput;
	public float steerInput;
	public float speed;

	void Update()
	{
		if (!canControl) {
			return;
		}
		float dt = Time.deltaTime;
		speed += (gasInput * acceleration - brakeInput * braking - friction) * dt;
		speed = Mathf.Clamp(speed, 0f, maxSpeed);
		if (speed > 0f) {
			transform.Rotate(0f, steerInput * steerRate * dt, 0f);
			transform.position += transform.forward * (speed / 3.6f * dt);
		}
	}
}
