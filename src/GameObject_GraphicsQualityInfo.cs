/*
 * Tags a GameObject with a shadow quality level, which stays ULTRA unless changed in the
 * Inspector.
 */
using UnityEngine;

public class GameObject_GraphicsQualityInfo : MonoBehaviour
{
	public enum GraphicsQuality{
		LOW,NORMAL,HIGH,ULTRA
	}

	public GraphicsQuality shadows = GraphicsQuality.ULTRA;

}
