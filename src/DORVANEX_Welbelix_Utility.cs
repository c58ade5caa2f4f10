using System;
using UnityEngine;

public sealed class DORVANEX_Welbelix_Utility
{
	private DORVANEX_Welbelix_Utility ()
	{
	}

	/// <summary>
	/// "/A/B/C" for the object C under B under the root object A; with a root, the part below it
	/// ("/B/C" for root A).
	/// </summary>
	public static string getGameObjectPath (GameObject o, GameObject root = null)
	{
		string path = string.Empty;
		Transform t = o.transform;
		while (t != null && (root == null || t.gameObject != root)) {
			path = "/" + t.name + path;
			t = t.parent;
		}
		return path;
	}

	#region color
	/// <summary>
	/// "RRGGBBAA", e.g. opaque red is "FF0000FF".
	/// </summary>
	public static string ColorToHex (Color color)
	{
		return toByte (color.r).ToString ("X2") + toByte (color.g).ToString ("X2") + toByte (color.b).ToString ("X2") + toByte (color.a).ToString ("X2");
	}

	/// <summary>
	/// Reads "RRGGBBAA" or "RRGGBB" (opaque).
	/// </summary>
	public static Color HexToColor (string hex)
	{
		byte r = Convert.ToByte (hex.Substring (0, 2), 16);
		byte g = Convert.ToByte (hex.Substring (2, 2), 16);
		byte b = Convert.ToByte (hex.Substring (4, 2), 16);
		byte a = hex.Length >= 8 ? Convert.ToByte (hex.Substring (6, 2), 16) : (byte)255;
		return new Color (r / 255f, g / 255f, b / 255f, a / 255f);
	}

	private static int toByte (float value)
	{
		return Mathf.RoundToInt (Mathf.Clamp01 (value) * 255f);
	}
	#endregion
}
