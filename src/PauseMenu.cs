/*
 * Pause menu panel whose buttons resume play, exit to the main menu, restart the current level or
 * open settings, all through GameSession.menuController. editor_start fills the public fields by
 * looking up children by name, and setValues shows the level name.
 */
using UnityEngine;
using UnityEngine.UI;
using DorteTor;

public class PauseMenu : MonoBehaviour, MenuController.MenuInterface
{
	public Button continueButton;
	public Button exitToMainMenuButton;
	public Button retryButton;
	public Button settingsButton;
	public Text levelNoText;

	public void editor_start ()
	{
		continueButton = transform.FindChild ("continueButton").GetComponent<Button> ();
		exitToMainMenuButton = transform.FindChild ("exitToMainMenuButton").GetComponent<Button> ();
		retryButton = transform.FindChild ("retryButton").GetComponent<Button> ();
		settingsButton = transform.FindChild ("settingsButton").GetComponent<Button> ();
		levelNoText = transform.FindChild ("levelNoText").GetComponent<Text> ();
	}

	/// <summary>
	/// Required by MenuInterface; this menu keeps no back target.
	/// </summary>
	public void updateValues (GameObject backMenu)
	{
	}

	void Start ()
	{
		continueButton.onClick.AddListener (() => {GameSession.menuController.startGame_afterNextFrame ();});

		exitToMainMenuButton.onClick.AddListener (() => {GameSession.menuController.showMainMenu (true);});

		retryButton.onClick.AddListener (() => {
			// Reloads the same level before starting, so retry restarts from the level's initial
			// state.
			GameSession.loadLevel (GameSession.currentLevel);
			GameSession.menuController.startGame_afterNextFrame ();
		});

		settingsButton.onClick.AddListener (() => {
			// Passing this panel as the back menu makes the settings back button return here
			// instead of the main menu.
			GameSession.menuController.showSettingsMenu (gameObject);
		});
	}

	public void setValues (int levelIndex)
	{
		// The display name comes from LevelInfo for the given index.
		levelNoText.text = LevelInfo.getLevelName (levelIndex);
	}
}
