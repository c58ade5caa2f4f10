/*
 * Holds the settings that car cameras share: a name, a sort order, up to three mirror cameras with
 * their UI outputs, and mode images.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CarCameraBase : MonoBehaviour {
	public string cameraName;
	public int order;
	public Camera mirrorCamera;
	public RawImage mirrorOutput;
	public Camera mirrorLeftCamera;
	public RawImage mirrorLeftOutput;
	public Camera mirrorRightCamera;
	public RawImage mirrorRightOutput;
	public List<Texture> modeImages = new List<Texture> ();
}
