/*
 * Wraps a car object for the game. The constructor caches its lights and body-parts components and
 * passes the collision callback to the car's DORVANEX_ParkingMode, if it has one. Call setColor
 * only when hasBodyParts is true. setPlate and muteAllSounds search all children, inactive ones
 * included, on every call.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's handle on a car object: colour, plate, lights, sounds and speed, and the collision
/// callback of its parking mode.
/// </summary>
public class DORVANEX_CarController_API
{
	public delegate void CollisionFunction (Collider other);

	public GameObject gameObject { get; private set; }
	public DORVANEX_CarController_Lights lights { get; private set; }
	private DORVANEX_CarController_BodyParts bodyParts;

	public DORVANEX_CarController_API (GameObject car, CollisionFunction onCollision)
	{
		gameObject = car;
		lights = car.GetComponent<DORVANEX_CarController_Lights> ();
		bodyParts = car.GetComponent<DORVANEX_CarController_BodyParts> ();

		// A car without DORVANEX_ParkingMode keeps no reference to onCollision.
		DORVANEX_ParkingMode parkingMode = car.GetComponent<DORVANEX_ParkingMode> ();
		if (parkingMode != null) {
			parkingMode.onCollision = onCollision;
		}
	}

	public bool hasBodyParts ()
	{
		return bodyParts != null;
	}

	public void setColor (Color color)
	{
		// updateColor(true) repaints bodyRenderers only, so the interior and dashboard keep their
		// current colours.
		bodyParts.body_color = color;
		bodyParts.updateColor (true);
	}

	public void setPlate (string plate)
	{
		// Every child Text named "Plate" gets the same string.
		foreach (Text text in gameObject.GetComponentsInChildren<Text> (true)) {
			if (text.name == "Plate") {
				text.text = plate;
			}
		}
	}

	public void muteAllSounds (bool mute)
	{
		foreach (AudioSource audioSource in gameObject.GetComponentsInChildren<AudioSource> (true)) {
			audioSource.mute = mute;
		}
	}

	/// <summary>
	/// km/h, never negative.
	/// </summary>
	public float getSpeed ()
	{
		// Abs turns reverse motion into a positive speed, e.g. -12 becomes 12.
		return Mathf.Abs (gameObject.GetComponent<RCCCarControllerV2> ().speed);
	}
}
