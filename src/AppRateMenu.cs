/*
 * Prompts for a store rating with two buttons. Rate opens the store page, records in saved
 * preferences that the player submitted, and hides the menu; later only hides it. editor_start
 * must run before Start, because Start adds its listeners to the buttons that editor_start looks
 * up. Three flags are kept through PlayerPrefsExtended under "AppRateMenu." keys, and this class
 * writes only the submitted flag.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks for a store rating, on top of the level end menu. Which prompts were shown and whether the
/// player rated are saved.
/// </summary>
public class AppRateMenu : MonoBehaviour
{
	static readonly string STORE_URL = "https://play.google.com/store/apps/details?id=com.example.truckgame";

	public Button rateButton;
	public Button laterButton;

	public static bool submitted {
		// The default is false, so on a fresh install the player has not rated and no prompt
		// counts as shown.
		get{ return PlayerPrefsExtended.GetBool ("AppRateMenu.submitted", false);}
		set{ PlayerPrefsExtended.SetBool ("AppRateMenu.submitted", value);}
	}

	public static bool level6_shown {
		get{ return PlayerPrefsExtended.GetBool ("AppRateMenu.level6_shown", false);}
		set{ PlayerPrefsExtended.SetBool ("AppRateMenu.level6_shown", value);}
	}

	public static bool level20_shown {
		get{ return PlayerPrefsExtended.GetBool ("AppRateMenu.level20_shown", false);}
		set{ PlayerPrefsExtended.SetBool ("AppRateMenu.level20_shown", value);}
	}

	public void editor_start ()
	{
		rateButton = transform.FindChild ("rateButton").GetComponent<Button> ();
		laterButton = transform.FindChild ("laterButton").GetComponent<Button> ();
	}

	public void updateValues ()
	{
		LogManager.Log ("[AppRateMenu] show");
	}

	void Start ()
	{
		rateButton.onClick.AddListener (() => {
			Application.OpenURL (STORE_URL);
			submitted = true;
			close ();
		});

		laterButton.onClick.AddListener (() => {
			close ();
		});
	}

	void close ()
	{
		// Closing only deactivates the object, so the same menu can be shown again later.
		gameObject.SetActive (false);
	}
}
