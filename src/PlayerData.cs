/*
 * Static wrapper over PlayerPrefsExtended for the car colour (saved as hex), the plate text and
 * the camera name. Each colour or camera change is bracketed by DorteTor.TimeAnalytics calls:
 * stopTimer with the old value, then startTimer with the new one.
 */
using UnityEngine;

public class PlayerData
{
	/// <summary>
	/// Call this once before the setters, so each key already has a timer started with the current
	/// saved value for the later stopTimer to match.
	/// </summary>
	public static void init()
	{
		DorteTor.TimeAnalytics.startTimer("PlayerData.Color", DORVANEX_Welbelix_Utility.ColorToHex(getPlayerCar_color()));
		DorteTor.TimeAnalytics.startTimer("PlayerData.CameraName", cameraName);
	}

	public static void setPlayerCar_color(Color color)
	{
		// The old colour is read before saving; swapping these steps would stop the timer under
		// the new colour.
		DorteTor.TimeAnalytics.stopTimer("PlayerData.Color", DORVANEX_Welbelix_Utility.ColorToHex(getPlayerCar_color()));
		PlayerPrefsExtended.SetString("playerCar.color", DORVANEX_Welbelix_Utility.ColorToHex(color));
		DorteTor.TimeAnalytics.startTimer("PlayerData.Color", DORVANEX_Welbelix_Utility.ColorToHex(color));
	}

	public static Color getPlayerCar_color()
	{
		// A null or empty saved colour falls back to white.
		if (string.IsNullOrEmpty(PlayerPrefsExtended.GetString("playerCar.color")))
		{
			return Color.white;
		}
		else
		{
			return DORVANEX_Welbelix_Utility.HexToColor(PlayerPrefsExtended.GetString("playerCar.color"));
		}
	}

	public static void setPlate(string s)
	{
		PlayerPrefsExtended.SetString("playerCar.plate", s);
	}

	public static string getPlate()
	{
		// A null result is turned into string.Empty, so callers never get null.
		if (string.IsNullOrEmpty(PlayerPrefsExtended.GetString("playerCar.plate")))
		{
			return string.Empty;
		}
		else
		{
			return PlayerPrefsExtended.GetString("playerCar.plate");
		}
	}

	public static string cameraName
	{
		get
		{
			string out_ = (PlayerPrefsExtended.GetString("PlayerData.CameraName"));
			// The first read of an unset name stores CamManager.DEFAULT_CAMERA, so later reads and
			// the setter's stopTimer see that value.
			if (string.IsNullOrEmpty(out_))
			{
				PlayerPrefsExtended.SetString("PlayerData.CameraName", CamManager.DEFAULT_CAMERA);
				out_ = CamManager.DEFAULT_CAMERA;
			}
			return out_;
		}
		set
		{
			DorteTor.TimeAnalytics.stopTimer("PlayerData.CameraName", cameraName);
			PlayerPrefsExtended.SetString("PlayerData.CameraName", value);
			DorteTor.TimeAnalytics.startTimer("PlayerData.CameraName", value);
		}
	}
}
