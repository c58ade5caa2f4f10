using UnityEngine;

/// <summary>
/// The car's paintable parts and their colours.
/// </summary>
public class DORVANEX_CarController_BodyParts : MonoBehaviour
{
	public Color body_color = Color.white;
	public Color interior_color = Color.gray;
	public Color dashboard_color = Color.black;

	public Renderer[] bodyRenderers = new Renderer[0];
	public Renderer[] interiorRenderers = new Renderer[0];
	public Renderer[] dashboardRenderers = new Renderer[0];

	/// <summary>
	/// Applies the colours to the renderers; with bodyOnly, the body colour alone.
	/// </summary>
	public void updateColor (bool bodyOnly)
	{
		setColor (bodyRenderers, body_color);
		if (!bodyOnly) {
			setColor (interiorRenderers, interior_color);
			setColor (dashboardRenderers, dashboard_color);
		}
	}

	private static void setColor (Renderer[] renderers, Color color)
	{
		foreach (Renderer r in renderers) {
			r.material.color = color;
		}
	}
}
