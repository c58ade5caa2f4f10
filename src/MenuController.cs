/*
 * Manages the game's menu screens and tracks the shown one in activeMenu, with the one before it
 * in activeMenu_old. Each show method prepares its menu and then calls showMenu, which closes the
 * current menu and shows or hides the ad banner. Start hooks every child button to a logger and
 * captures the menu texts so that updateLanguage can translate them later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DorteTor;

public class MenuController : MonoBehaviour {

	//Fonts
	public Font defaultFont;
	public FontStyle defaultFontStyle;

	//Game Menus

    public GameObject activeMenu_old { get; private set; }
    public GameObject activeMenu { get; private set; }

    public MainMenu mainMenu;
	public LevelSelectMenu levelSelectMenu;
	public LevelStartMenu levelStartMenu;
    public LevelEndMenu levelEndMenu;
    public PauseMenu pauseMenu;
	public GameOverMenu gameOverMenu;
	public GarageMenu garageMenu;
	public SettingsMenu settingsMenu;
	public OfflineAdMenu offlineAdMenu;
	public WaitMenu waitMenu;
	public WarningMenu warningMenu;
	public AudioSource menuMusic;
	public DeveloperMenu developerMenu;
	public AppRateMenu appRateMenu;
	public Button developerButton;

	//Menu Language
	private L.LanguageEnum menuLanguage;
	/// <summary>
	/// Keyed by a menu's instance ID. Each inner map holds Text components and the strings they had
	/// when startLanguage ran.
	/// </summary>
	private Dictionary <int, Dictionary <Text, string>> menuTexts;
	private GameObject[] menuList;

	public interface MenuInterface {
		void editor_start();
		void updateValues (GameObject backMenu);
	}
	
	/// <summary>
	/// Looks up each menu by its fixed child name. If a child is missing, Find returns null and
	/// GetComponent throws.
	/// </summary>
	public void editor_start () {
        LogManager.Log("MenuController.static_init");
        mainMenu = transform.Find("MainMenu").GetComponent<MainMenu>();
        levelSelectMenu = transform.Find("LevelSelectMenu").GetComponent<LevelSelectMenu>();
        levelStartMenu = transform.Find("LevelStartMenu").GetComponent<LevelStartMenu>();
        levelEndMenu = transform.Find("LevelEndMenu").GetComponent<LevelEndMenu>();
        pauseMenu = transform.Find("PauseMenu").GetComponent<PauseMenu>();
        gameOverMenu = transform.Find ("GameOverMenu").GetComponent<GameOverMenu>();
		settingsMenu = transform.Find ("SettingsMenu").GetComponent<SettingsMenu>();
		offlineAdMenu = transform.Find ("OfflineAdMenu").GetComponent<OfflineAdMenu>();
		menuMusic = transform.Find("Music").GetComponent<AudioSource>();
		garageMenu = transform.Find("GarageMenu").GetComponent<GarageMenu>();
		waitMenu = transform.Find("WaitMenu").GetComponent<WaitMenu>();
		warningMenu = transform.Find("WarningMenu").GetComponent<WarningMenu>();
		developerMenu = transform.Find("DeveloperMenu").GetComponent<DeveloperMenu>();
        appRateMenu = transform.Find("AppRateMenu").GetComponent<AppRateMenu>();
        developerButton = transform.Find("DeveloperButton").GetComponent<Button>();

    }

    /// <summary>
    /// Every child button calls this on click, so each click is logged locally and to analytics.
    /// </summary>
    public void button_onClick (string buttonPath) {
        LogManager.Log("[MenuController] button_onClick : " + buttonPath);
        GameSession.analytics.Log("Buttons", buttonPath);
        TimeAnalytics.update(false);
    }

	void Start () {
        Timer.start("MenuController.Start()");

		developerButton.gameObject.SetActive (GameDebug.developerMode);

		// Texts are captured before any translation, and updateLanguage goes to invokeAtFrame with
		// 1 instead of running here.
		startLanguage ();
		InvokeRealTime.invokeAtFrame (
			delegate {
				updateLanguage ();
			}
		, 1);

		//add event button click event (for log)
		var buttons = GetComponentsInChildren<Button> (true);
		foreach (var button in buttons) {
            // button and buttonPath are new on each iteration, so each listener logs its own path.
            // Any /MenuController segment is removed from it.
            string buttonPath = DORVANEX_Welbelix_Utility.getGameObjectPath(button.gameObject).Replace("/MenuController", string.Empty);

			button.onClick.AddListener(
				delegate() {
					button_onClick(buttonPath);
				}
			);
		}

        Timer.stop("MenuController.Start()", true);
    }

	/// <summary>
	/// Closing the menu and setting the state to RUNNING both happen inside the callback that is
	/// passed 2.
	/// </summary>
	public void startGame_afterNextFrame() {
		InvokeRealTime.invokeAtFrame (
			delegate {
				GameSession.menuController.closeActiveMenu ();
				GameSession.gameState = GameSession.GameState.RUNNING;
			}
		, 2);
	}

	/// <summary>
	/// Both music methods check the state first, so repeated calls do nothing and a missing
	/// AudioSource is ignored.
	/// </summary>
	public void stopMusic() {
		if (menuMusic != null && menuMusic.isPlaying) {
			menuMusic.Stop();
		}
	}

	public void startMusic() {
		if (menuMusic != null && !menuMusic.isPlaying) {
			menuMusic.Play();
		}
	}

	public void closeActiveMenu () {
		if (activeMenu != null) {
			activeMenu.SetActive(false);
		}
		// The closed menu is stored even when it is null, so after two calls in a row both fields
		// are null.
		activeMenu_old = activeMenu;
		activeMenu = null;
	}

	public void showMenu (GameObject menu) {
		closeActiveMenu();

		// The banner is hidden when entering main, offline ad or developer, or on null. It is
		// shown again only when leaving one of those three: main to developer hides it, developer
		// to settings shows it, and settings to pause leaves it unchanged.
		if (menu == mainMenu.gameObject || menu == offlineAdMenu.gameObject || menu == developerMenu.gameObject || menu == null) {
			AdMob.hideBanner();
		} else if (activeMenu_old == mainMenu.gameObject || activeMenu_old == offlineAdMenu.gameObject || activeMenu_old == developerMenu.gameObject) { //activeMenu_old because offline and main -> developer -> back
			AdMob.showBanner();
		}
		
		if (menu != null) {
			activeMenu = menu;
			menu.SetActive(true);
		}
	}

    /// <summary>
    /// A null menu throws here.
    /// </summary>
    public bool isMenuActive (MonoBehaviour menu) {
        return menu.gameObject == activeMenu;
    }

	public void showMainMenu (bool loadBackgroundMap = true) {
        // false passes null instead of a map name.
        if (loadBackgroundMap) {
            GameSession.loadBackgroundMap("MainMenu_1");
        } else {
            GameSession.loadBackgroundMap(null);
        }
		showMenu (mainMenu.gameObject);
	}

	public void showLevelSelectMenu (bool loadBackgroundMap = true) {
        if (loadBackgroundMap) {
            GameSession.loadBackgroundMap("MainMenu_2");
        } else {
            GameSession.loadBackgroundMap(null);
        }
        levelSelectMenu.updateButtons();
		showMenu (levelSelectMenu.gameObject);
	}

	public void showLevelStartMenu () {
		levelStartMenu.updateValues(null);
		showMenu (levelStartMenu.gameObject);
	}

	public void showLevelEndMenu () {
		levelEndMenu.gameObject.SetActive (true);
		showMenu (levelEndMenu.gameObject);
	}

	public void showPauseMenu () {
		pauseMenu.setValues (GameSession.currentLevel);
		showMenu (pauseMenu.gameObject);
	}

    public void showGameOverMenu()
    {
        showMenu(gameOverMenu.gameObject);
    }

    public void showGarageMenu () {
		GameSession.loadBackgroundMap("Garage");
		showMenu (garageMenu.gameObject);
	}

	public void showSettingsMenu (GameObject backMenu = null) {
		// A background map is loaded only when no backMenu is given.
		if (backMenu == null) {
            GameSession.loadBackgroundMap("MainMenu_2");
        }
		settingsMenu.updateValues(backMenu);
		showMenu (settingsMenu.gameObject);
	}

	public void showOfflineAdMenu () {
		showMenu (offlineAdMenu.gameObject);
	}

	public void showWaitMenu () {
		showMenu (waitMenu.gameObject);
	}

	public void showWarningMenu () {
		showMenu (warningMenu.gameObject);
	}

	/// <summary>
	/// true hides the active menu and the developer button but keeps activeMenu set, so false shows
	/// the same menu again.
	/// </summary>
	public void hideActiveMenu (bool b) {
		if (activeMenu != null) {
			activeMenu.SetActive(!b);
		}
		developerButton.interactable = developerButton.image.enabled = !b;
	}

	public void showDeveloperMenu (GameObject backMenu) {
		// Outside developer mode the current menu stays open.
		if (!GameDebug.developerMode) {
			return;
		}

		developerMenu.updateValues(backMenu);

		developerButton.gameObject.SetActive (false);

		InputManager.show_GUI(false);

		showMenu (developerMenu.gameObject);
	}

	/// <summary>
	/// Activated without showMenu, so activeMenu and the banner stay as they are.
	/// </summary>
	public void showAppRateMenu () {
		appRateMenu.updateValues ();
		appRateMenu.gameObject.SetActive (true);
    }

    private void startLanguage() {
		menuList = new GameObject[] { mainMenu.gameObject, levelSelectMenu.gameObject, levelStartMenu.gameObject, pauseMenu.gameObject, gameOverMenu.gameObject,
			levelEndMenu.gameObject, garageMenu.gameObject, settingsMenu.gameObject, offlineAdMenu.gameObject, waitMenu.gameObject, warningMenu.gameObject, appRateMenu.gameObject};
		menuTexts = new Dictionary <int, Dictionary <Text, string>>();
		
		foreach (var menuObject in menuList) {
			var texts = new Dictionary <Text, string>();

			foreach (var text in transform.GetComponentsInChildren<Text> (true)) {
				texts.Add (text, text.text);
			}

			menuTexts.Add(menuObject.GetInstanceID(), texts);
		}
		
		// The captured strings count as EN, so updateLanguage returns at once while EN is
		// selected.
		menuLanguage = L.LanguageEnum.EN;
	}

	public void updateLanguage() {
		if (menuLanguage == L.selectedLanguage) {
			return;
		}

		foreach (var menuObject in menuList) {
			var texts = menuTexts[menuObject.GetInstanceID()];

			foreach (var text in menuObject.transform.GetComponentsInChildren<Text> (true)) {
				// Every Text in a menu shares this key, and the captured string is passed instead
				// of the current one. A Text added after startLanguage has no entry, and
				// texts[text] then throws KeyNotFoundException.
				string key = "/MenuController/" + menuObject.name;
				text.text = L.t(key, texts[text]);
			}
		}

		menuLanguage = L.selectedLanguage;
	}
}
