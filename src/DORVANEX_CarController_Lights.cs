using UnityEngine;

/// <summary>
/// The car's head and red (rear) lights; the static flags are set per graphics quality by GameSession.
/// </summary>
public class DORVANEX_CarController_Lights : MonoBehaviour
{
	public bool staticRedLight = true;
	public bool staticBrakeLight = true;
	public bool staticReverseLight = true;

	public Light[] headLights = new Light[0];
	public Light[] redLights = new Light[0];

	/// <summary>
	/// 0 switches the head lights off.
	/// </summary>
	public void enableHeadLights (float intensity)
	{
		foreach (Light l in headLights) {
			l.intensity = intensity;
			l.enabled = intensity > 0f;
		}
	}

	public void enableRedLights (bool enable)
	{
		foreach (Light l in redLights) {
			l.enabled = enable;
		}
	}
}
