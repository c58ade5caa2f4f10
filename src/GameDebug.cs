/*
 * Developer toggles stored through PlayerPrefsExtended. setDeveloperMode sets all four at once.
 * init writes each stored value back through its own setter, which pushes showFPS to the
 * FPS_Monitor, and then reveals the developer button.
 */
using UnityEngine;

public sealed class GameDebug
{
	private GameDebug ()
	{
	}

	private static readonly GameDebug instance = new GameDebug ();
	public static bool developerMode = false;

	public static GameDebug Instance {
		get {
			return instance;
		}
	}

	//Developer Toggles
	public static bool levelLockDisabled {
		get{ return PlayerPrefsExtended.GetBool ("GameDebug.levelLockDisabled", false);}
		set{ PlayerPrefsExtended.SetBool ("GameDebug.levelLockDisabled", value);}
	}

	public static bool noLevelEnd {
		get{ return PlayerPrefsExtended.GetBool ("GameDebug.nolevelEnd", false);}
		set{ PlayerPrefsExtended.SetBool ("GameDebug.nolevelEnd", value);}
	}

	public static bool noPause {
		get{ return PlayerPrefsExtended.GetBool ("GameDebug.noPause", false);}
		set{ PlayerPrefsExtended.SetBool ("GameDebug.noPause", value);}
	}

	public static bool showFPS {
		get{ return PlayerPrefsExtended.GetBool ("GameDebug.showFPS", false);}
		set {
			PlayerPrefsExtended.SetBool ("GameDebug.showFPS", value);
			// Needs a root object named FPS_Monitor carrying that component, because the value is
			// pushed straight to it.
			GameObject.Find ("/FPS_Monitor").GetComponent<FPS_Monitor> ().showFPS = value;
		}
	}

	public static void setDeveloperMode (bool value)
	{
		levelLockDisabled = value;
		noLevelEnd = value;
		noPause = value;
		showFPS = value;
	}

	public static void init ()
	{
		levelLockDisabled = levelLockDisabled;
		noLevelEnd = noLevelEnd;
		noPause = noPause;
		showFPS = showFPS;
		GameSession.menuController.developerButton.gameObject.SetActive (true);
	}
}
