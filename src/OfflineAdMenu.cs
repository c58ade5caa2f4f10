/*
 * A two-button screen. Exit notifies GameSession.adUtility and closes the active menu, and the ad
 * button opens a fixed URL.
 */
using UnityEngine;
using UnityEngine.UI;
using DorteTor;

public class OfflineAdMenu : MonoBehaviour, MenuController.MenuInterface{

	public Button exitButton;
	public Button adButton;

	public void editor_start() {
		exitButton = transform.FindChild ("exitButton").GetComponent<Button>();
		adButton = transform.FindChild ("adButton").GetComponent<Button>();
	}

	/// <summary>
	/// Empty, because this menu uses neither a back menu nor refreshed values.
	/// </summary>
	public void updateValues (GameObject backMenu) {
	}

	void Start () {
		exitButton.onClick.AddListener(
			delegate {
				GameSession.adUtility.oflineAdOnClose();
				GameSession.menuController.closeActiveMenu();
			}
		);

		adButton.onClick.AddListener(
			delegate {
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.truckgame");
			}
		);
	}

}
