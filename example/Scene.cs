// Builds the scene that Unity's editor would hold: blank placeholder objects with their Inspector values.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
	/// <summary>
	/// Each object made by root() is added here in creation order. Program's path lookups and
	/// search roots walk this list.
	/// </summary>
	public static List<GameObject> roots = new List<GameObject>();
	/// <summary>
	/// This stays null in minimal mode, because buildMenus never runs there.
	/// </summary>
	public static MenuController menuController;
	public static Transform canvas;
	public static Transform hud;

	public static void build(bool minimal) {
		var session = root("GameSession");
		// GameSessionScript, CamManager and GameMapChanger share the one GameSession object.
		var gameSession = session.AddComponent<GameSessionScript>();
		var camManager = session.AddComponent<CamManager>();
		gameSession.gameCodeName = "CarParking";
		gameSession.minimalMode = minimal;
		gameSession.mapChanger = session.AddComponent<GameMapChanger>();

		var parkingInterface = root("DORVANEX_ParkingInterface").transform;
		// The canvas path is DORVANEX_ParkingInterface/ParkingInterface/DORVANEX_Canvas, and the
		// HUD sits directly under it.
		canvas = obj(obj(parkingInterface, "ParkingInterface"), "DORVANEX_Canvas");
		text(canvas, "Text_ParkingTimer", "0.0");
		var h = hud = obj(canvas, "HUD");
		// These four ButtonInput objects are the driving controls, which Program's show command
		// lists as pedals.
		foreach (var name in new[] { "Gas", "Brake", "Left", "Right" }) add<ButtonInput>(h, name);
		button(h, "CameraButton", "Camera");
		text(h, "CameraNoText", "1");
		// CameraModeButton has no caption text; its only child is a RawImage named Image.
		add<RawImage>(button(h, "CameraModeButton", null).transform, "Image");
		camManager.mirrorImage = mirror(h, "MirrorImage");
		camManager.mirrorLeftImage = mirror(h, "MirrorLeftImage");
		camManager.mirrorRightImage = mirror(h, "MirrorRightImage");
		// The mirror settings are a 10 fps refresh, with fog start and end both set to 0.
		camManager.mirrorFPS = 10;
		camManager.mirrorFogStart = camManager.mirrorFogEnd = 0;

		var mainCamera = obj(parkingInterface, "MainCamera").gameObject;
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		// The main camera object carries two selectable camera behaviours: "main" with order 0 and
		// "orbit" with order 1.
		camManager.mainCamera = mainCamera.AddComponent<CarCamera>();
		camManager.mainCamera.cameraName = "main";
		camManager.mainCamera.order = 0;
		var orbit = mainCamera.AddComponent<CameraOrbit>();
		orbit.cameraName = "orbit";
		orbit.order = 1;

		root("FPS_Monitor").AddComponent<FPS_Monitor>();

		// In minimal mode the scene gets one GameMap root with its save name set and nothing
		// further. There are no plugins and no menu controller.
		if (minimal) {
			root("GameMap").AddComponent<GameMap>().saveName = "_CarParking/Levels/Level_1";
			return;
		}
		buildPlugins();
		buildMenus();
	}

	static void buildPlugins() {
		var plugins = root("Plugins").transform;
		add<AdUtility>(plugins, "AdUtility");
		// The GAv4 object carries both a GaManager and a GoogleAnalyticsV4 component.
		add<GaManager>(plugins, "GAv4").gameObject.AddComponent<GoogleAnalyticsV4>();
		add<GooglePlayUtility>(plugins, "GooglePlayUtility");
		var oneSignal = add<OneSignalUtility>(plugins, "OneSignal");
		oneSignal.appID = "00000000-0000-0000-0000-000000000000";
		oneSignal.googleProjectNumber = "000000000000";
		add<WebRequestManager>(plugins, "WebRequestManager");
	}

	/// <summary>
	/// The menus become children of MenuController in the order built here. Program's search roots
	/// and the listing of show follow that order.
	/// </summary>
	static void buildMenus() {
		var controller = root("MenuController");
		menuController = controller.AddComponent<MenuController>();
		var c = controller.transform;

		var m = menu<MainMenu>(c, "MainMenu", "Car Parking");
		var footer = obj(m, "FooterMenu");
		button(footer, "Play", "Play");
		button(footer, "Garage", "Garage");
		button(footer, "Settings", "Settings");
		button(footer, "Quit", "Quit");
		button(m, "Facebook", "Facebook");
		button(m, "Twitter", "Twitter");

		m = menu<LevelSelectMenu>(c, "LevelSelectMenu", "Select Level");
		m.GetComponent<LevelSelectMenu>().levelButtonStarTexture = new Texture2D(64, 64);
		var levels = obj(m, "Levels");
		// Each of the nine slots holds a captionless button named level, with a LevelNum text and
		// three stars. Slot 3, for example, has Levels/Slot3/level/LevelNum showing "3".
		for (int i = 1; i <= 9; i++) {
			var level = button(obj(levels, "Slot" + i), "level", null).transform;
			text(level, "LevelNum", "" + i);
			stars(level);
		}
		button(m, "previousPageButton", "Previous");
		button(m, "nextPageButton", "Next");
		button(m, "mainMenuButton", "Main Menu");

		// The level start menu has no title text. Its level name and best time are empty texts.
		m = menu<LevelStartMenu>(c, "LevelStartMenu", null);
		text(m, "levelNameText", "");
		text(m, "bestTimeText", "");
		stars(obj(m, "StarPanel"));
		bestScoresPanel(m);
		button(m, "previousLevelButton", "Previous Level");
		button(m, "nextLevelButton", "Next Level");
		button(m, "changeLevelButton", "Change Level");
		button(m, "startButton", "Start");
		button(m, "mainMenuButton", "Main Menu");

		m = menu<LevelEndMenu>(c, "LevelEndMenu", "Level Complete");
		text(m, "levelNoText", "");
		text(m, "TimeText_new", "");
		text(m, "TimeText_best", "");
		// Here the three stars sit under a StarSystem component instead of a plain object.
		stars(add<StarSystem>(m, "StarPanel").transform);
		bestScoresPanel(m);
		button(m, "nextLevelButton", "Next Level");
		button(m, "retryButton", "Retry");
		button(m, "levelSelectButton", "Level Select");
		button(m, "mainMenuButton", "Main Menu");

		m = menu<GameOverMenu>(c, "GameOverMenu", "Game Over");
		text(m, "levelNoText", "");
		text(m, "infoText", "");
		button(m, "retryButton", "Retry");
		button(m, "skipLevelButton", "Skip Level");
		button(m, "levelSelectButton", "Level Select");
		button(m, "mainMenuButton", "Main Menu");

		m = menu<PauseMenu>(c, "PauseMenu", "Paused");
		text(m, "levelNoText", "");
		button(m, "continueButton", "Continue");
		button(m, "retryButton", "Retry");
		button(m, "settingsButton", "Settings");
		button(m, "exitToMainMenuButton", "Main Menu");

		m = menu<GarageMenu>(c, "GarageMenu", "Garage");
		text(m, "plateLabel", "Plate");
		add<InputField>(m, "plateInput");
		var colors = obj(m, "Colors");
		// Each colour button sits in a wrapper named after its colour, so a path such as
		// Colors/Red/color picks one colour.
		colorButton(colors, "White", Color.white);
		colorButton(colors, "Red", Color.red);
		colorButton(colors, "Blue", Color.blue);
		colorButton(colors, "Yellow", Color.yellow);
		colorButton(colors, "Green", Color.green);
		colorButton(colors, "Black", Color.black);
		button(m, "mainMenuButton", "Main Menu");

		m = menu<SettingsMenu>(c, "SettingsMenu", "Settings");
		var settings = m.GetComponent<SettingsMenu>();
		var sound = button(m, "soundButton", "Sound").transform;
		// The On and Off images are children of the sound button and are handed to SettingsMenu by
		// reference.
		settings.soundButton_on = add<Image>(sound, "On");
		settings.soundButton_off = add<Image>(sound, "Off");
		text(m, "graphicQualityLabel", "Graphics Quality");
		// The sliders use whole numbers only, from 0 to 3 for quality and 0 to 1 for shadows.
		slider(m, "graphicQualitySlider", 0, 3);
		text(m, "graphicQualitySelectedText", "");
		text(m, "shadowsEnabledLabel", "Shadows");
		slider(m, "shadowsEnabledSlider", 0, 1);
		text(m, "shadowsEnabledSelectedText", "");
		toggle(m, "autoGraphicsConfigToggle", "Auto Graphics Config", true);
		// These three sliders sit under an object that is deactivated. Program's show command
		// leaves them out, and set reports them as hidden.
		var hidden = obj(m, "Hidden");
		slider(hidden, "shadowQualitySlider", 0, 3);
		slider(hidden, "antiAliasingSlider", 0, 3);
		slider(hidden, "lightSlider", 0, 3);
		hidden.gameObject.SetActive(false);
		button(m, "mainMenuButton", "Back");

		m = menu<OfflineAdMenu>(c, "OfflineAdMenu", "Try our truck game!");
		button(m, "adButton", "Get It On Google Play");
		button(m, "exitButton", "Close");

		m = menu<WaitMenu>(c, "WaitMenu", null);
		text(m, "infoText", "Please wait...");
		button(m, "cancelButton", "Cancel");

		m = menu<WarningMenu>(c, "WarningMenu", null);
		text(m, "headerText", "");
		text(m, "infoText", "");
		button(m, "OKButton", "OK");

		// The developer menu is built between WarningMenu and AppRateMenu, which fixes its place
		// among MenuController's children.
		buildDeveloperMenu(c);

		m = menu<AppRateMenu>(c, "AppRateMenu", "Do you like the game? Please rate us.");
		button(m, "rateButton", "Rate");
		button(m, "laterButton", "Later");

		add<AudioSource>(c, "Music");
		var developerButton = button(c, "DeveloperButton", "Developer");
		// The listener looks up DeveloperMenu by name each time it is clicked, not once when the
		// scene is built.
		developerButton.onClick.AddListener(() => c.Find("DeveloperMenu").GetComponent<DeveloperMenu>().onDeveloperButtonClick());

		// the editor's binding step, then the menus are hidden until shown
		menuController.editor_start();
		// menuController.editor_start runs first, and appRateMenu is read from it only after that
		// call.
		var menus = new List<GameObject> { menuController.appRateMenu.gameObject };
		menuController.appRateMenu.editor_start();
		for (int i = 0; i < c.childCount; i++) {
			// Each child carrying a MenuController.MenuInterface is bound and added to the list of
			// objects to hide.
			foreach (var menuInterface in c.GetChild(i).GetComponents<MonoBehaviour>().OfType<MenuController.MenuInterface>()) {
				menuInterface.editor_start();
				menus.Add(c.GetChild(i).gameObject);
			}
		}
		// Only the collected menus are deactivated. Music and DeveloperButton stay active.
		foreach (var menuObject in menus) menuObject.SetActive(false);
	}

	static void buildDeveloperMenu(Transform c) {
		var m = menu<DeveloperMenu>(c, "DeveloperMenu", "Developer");
		var panel = obj(m, "Panel");
		button(panel, "parametersMenuButton", "Parameters");
		button(panel, "logMenuButton", "Log");
		button(panel, "testMenuButton", "Test");
		button(panel, "outputMenuButton", "Output");
		button(panel, "exitButton", "Exit");

		var p = obj(m, "ParametersMenu");
		button(p, "userButton", "User Mode");
		button(p, "developerButton", "Developer Mode");
		toggle(p, "pauseToggle", "Pause", true);
		toggle(p, "levelEndToggle", "Level End", true);
		toggle(p, "levelLockToggle", "Level Lock", true);
		toggle(p, "showFPSToggle", "Show FPS", false);
		toggle(p, "mirrorLeftActiveToggle", "Left Mirror", true);
		toggle(p, "mirrorRightActiveToggle", "Right Mirror", true);
		add<InputField>(p, "mirrorDistanceInput");
		add<InputField>(p, "mirrorFPSInput");
		var resolution = add<Dropdown>(p, "mirrorResolutionDropdown");
		// The options get indexes 0 to 3 in this order, which is the index that Program's set
		// command takes.
		foreach (var option in new[] { "1/1", "1/2", "1/4", "1/8" }) resolution.options.Add(new Dropdown.OptionData(option));
		toggle(p, "mirrorHighQualityToggle", "Mirror High Quality", false);
		toggle(p, "mirror24bitToggle", "Mirror 24 bit", false);
		toggle(p, "mirrorAAToggle", "Mirror Anti-Aliasing", false);
		toggle(p, "mirrorOCToggle", "Mirror Occlusion Culling", false);
		toggle(p, "mirrorOSToggle", "Mirror Opaque Sort", true);
		add<InputField>(p, "mirrorFogStartInput");
		add<InputField>(p, "mirrorFogEndInput");
		add<InputField>(p, "adTimeInput");
		add<InputField>(p, "shadowBiasInput");
		add<InputField>(p, "shadowNormalBiasInput");

		var log = obj(m, "LogMenu");
		scrollText(log, "logText");
		add<InputField>(log, "filterInput");
		toggle(log, "logLockToggle", "Lock", false);

		var test = obj(m, "TestMenu");
		button(test, "objectRenderTimeButton", "Object Render Time");
		add<InputField>(test, "objectRenderTimeInput");

		var output = obj(m, "OutputMenu");
		scrollText(output, "outputText");
		add<InputField>(output, "filterInput");
	}

	#region helpers
	/// <summary>
	/// Only objects made here count as scene roots for Program's lookups.
	/// </summary>
	static GameObject root(string name) {
		var o = new GameObject(name);
		roots.Add(o);
		return o;
	}

	static Transform obj(Transform parent, string name) {
		var o = new GameObject(name);
		o.transform.SetParent(parent);
		return o.transform;
	}

	static T add<T>(Transform parent, string name) where T : Component {
		return obj(parent, name).gameObject.AddComponent<T>();
	}

	static Transform menu<T>(Transform parent, string name, string title) where T : Component {
		var m = add<T>(parent, name).transform;
		// A menu with a title gets a Text child named Title; a null title adds nothing.
		if (title != null) text(m, "Title", title);
		return m;
	}

	static Text text(Transform parent, string name, string s) {
		var t = add<Text>(parent, name);
		t.text = s;
		return t;
	}

	static Button button(Transform parent, string name, string caption) {
		var b = add<Button>(parent, name);
		// The button's own Image is assigned as its graphic. Any caption is a child Text named
		// Text.
		b.image = b.gameObject.AddComponent<Image>();
		if (caption != null) text(b.transform, "Text", caption);
		return b;
	}

	static void colorButton(Transform parent, string name, Color color) {
		var b = button(obj(parent, name), "color", null);
		// ColorBlock is a struct, so it is copied, changed and assigned back. Changing
		// b.colors.normalColor directly would not reach the button.
		var colors = b.colors;
		colors.normalColor = color;
		b.colors = colors;
	}

	static void toggle(Transform parent, string name, string caption, bool isOn) {
		var t = add<Toggle>(parent, name);
		t.isOn = isOn;
		text(t.transform, "Label", caption);
	}

	static void slider(Transform parent, string name, float min, float max) {
		var s = add<Slider>(parent, name);
		s.minValue = min;
		s.maxValue = max;
		// Whole numbers make the slider snap to integers, so a set with 2.6 ends on a whole value.
		s.wholeNumbers = true;
	}

	static void stars(Transform parent) {
		// This adds three RawImage children named Star1, Star2 and Star3.
		for (int i = 1; i <= 3; i++) add<RawImage>(parent, "Star" + i);
	}

	static RawImage mirror(Transform parent, string name) {
		var image = add<RawImage>(parent, name);
		// Each mirror image gets a 400 x 200 size.
		image.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(400, 200);
		return image;
	}

	static void scrollText(Transform parent, string name) {
		var t = text(parent, name, "");
		t.gameObject.AddComponent<TextScroll>();
		t.gameObject.AddComponent<TextScrollFilter>();
	}

	/// <summary>
	/// The panel's four state groups (Loading, Success, FailLogin and FailNetwork) are handed to
	/// the BestScoresPanel as objects, together with its texts and login button.
	/// </summary>
	static void bestScoresPanel(Transform menu) {
		var panel = add<BestScoresPanel>(menu, "BestScoresPanel");
		var p = panel.transform;
		text(p, "Title", "Best Scores");
		var loading = obj(p, "Loading");
		text(loading, "Text", "Loading...");
		var success = obj(p, "Success");
		panel.bestScoresNameText = text(success, "bestScoresNameText", "");
		panel.bestScoresValueText = text(success, "bestScoresValueText", "");
		panel.playerRankText = text(success, "playerRankText", "");
		var failLogin = obj(p, "FailLogin");
		text(failLogin, "Text", "Sign in to see the best scores.");
		panel.loginPlayGamesButton = button(failLogin, "loginPlayGamesButton", "Login");
		var failNetwork = obj(p, "FailNetwork");
		text(failNetwork, "Text", "Network error");
		panel.loadingObjects = loading.gameObject;
		panel.successObjects = success.gameObject;
		panel.failLoginObjects = failLogin.gameObject;
		panel.failNetworkObjects = failNetwork.gameObject;
	}
	#endregion
}
