using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The car's own cameras: the CarCameraBase objects among its children, in child order.
/// </summary>
public class CameraList : MonoBehaviour
{
	public List<CarCameraBase> list {
		get {
			return new List<CarCameraBase> (GetComponentsInChildren<CarCameraBase> (true));
		}
	}

	public Dictionary<string, int> nameToIndex {
		get {
			Dictionary<string, int> d = new Dictionary<string, int> ();
			List<CarCameraBase> cameras = list;
			for (int i = 0; i < cameras.Count; i++) {
				d [cameras [i].cameraName] = i;
			}
			return d;
		}
	}
}
