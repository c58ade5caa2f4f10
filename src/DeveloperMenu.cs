/*
 * Drives a debug screen with four tabs (parameters, log, test, output) whose controls write
 * straight into settings on GameDebug, GameSession.camManager, AdUtility, PerformanceTest and the
 * scene's directional lights. editor_start fills the serialized references by child path, Start
 * wires every listener and sets up the tabs, and updateValues stores the menu to return to and
 * copies current settings back into the controls. Most camera listeners follow one pattern: store
 * the new value, call GameSession.updateDeveloperModeOptions, then rebuild the active camera
 * through ChangeCamera with its current name.
 */
using UnityEngine;
using DorteTor;
using UnityEngine.UI;

public class DeveloperMenu : MonoBehaviour , MenuController.MenuInterface {
	
	public Button exitButton;
	
	public Button parametersMenuButton;
	public Button logMenuButton;
	public Button testMenuButton;
	public Button outputMenuButton;
	
	public Button userButton;
	public Button developerButton;
	
	public Toggle pauseToggle;
	public Toggle levelEndToggle;
	public Toggle levelLockToggle;
	public Toggle showFPSToggle;
	
	public Toggle mirrorLeftActiveToggle;
	public Toggle mirrorRightActiveToggle;
	
	public InputField mirrorDistanceInput;
	public InputField mirrorFPSInput;
	
	public Dropdown mirrorResolutionDropdown;
	public Toggle mirrorHighQualityToggle;
	public Toggle mirror24bitToggle;
	public Toggle mirrorAAToggle;
	public Toggle mirrorOSToggle;
	public Toggle mirrorOCToggle;
	public InputField mirrorFogStartInput;
	public InputField mirrorFogEndInput;
	
	public InputField adTimeInput;
	
	public InputField shadowBiasInput;
	public InputField shadowNormalBiasInput;
	
	public TextScroll logText;
	public InputField logFilterInput;
	public Toggle logLockToggle;
	
	public Button testMenu_objectRenderTimeButton;
	public InputField testMenu_objectRenderTimeInput;
	
	public TextScroll outputMenu_outputText;
	public InputField outputMenu_filter;
	
	public GameObject parametersMenu;
	public GameObject logMenu;
	public GameObject testMenu;
	public GameObject outputMenu;
	
	public Font defaultFont;
	public FontStyle defaultFontStyle;
	
	/// <summary>
	/// Menu that exitButton returns to; set only through updateValues, which the user and developer
	/// buttons call again with the same value.
	/// </summary>
	private GameObject backMenu;
	
	/// <summary>
	/// Parallel arrays: index i of menuList is the page opened by index i of menuButtonList, and a
	/// disabled button marks the selected tab.
	/// </summary>
	private GameObject[] menuList;
	private Button[] menuButtonList;

	void Start() {
		
		// Leaves the debug screen for backMenu, shows the gameplay GUI again only while the game
		// state is RUNNING, and re-shows the developer button.
		exitButton.onClick.AddListener(() => {
			GameSession.menuController.showMenu(backMenu);
			if (GameSession.gameState == GameSession.GameState.RUNNING) InputManager.show_GUI(true);
			GameSession.menuController.developerButton.gameObject.SetActive(true);
		});
		
		menuList = new GameObject[]   { parametersMenu , logMenu , testMenu , outputMenu};
		menuButtonList = new Button[] { parametersMenuButton , logMenuButton , testMenuButton , outputMenuButton};
		
		// menu and menuButton are declared inside the loop body, so each click handler captures
		// its own pair rather than the shared loop counter.
		for(int i = 0 ; i < menuButtonList.Length ; i ++) {
			
			var menu       = menuList[i];
			var menuButton = menuButtonList[i];
			
			menu.SetActive(false);
			menuButton.enabled = true;
			
			// A tab click hides every page and re-enables every button, then disables the clicked
			// button and shows its page, so exactly one page is visible.
			menuButton.onClick.AddListener(() => {
				for(int l = 0 ; l < menuList.Length ; l ++) {
					menuList[l].gameObject.SetActive(false);
					menuButtonList[l].enabled = true;
				}
				menuButton.enabled = false;
				menu.SetActive(true);
			});
		}
		// The parameters tab is selected by default after the loop has hidden all pages.
		parametersMenuButton.enabled = false;
		parametersMenu.SetActive(true);

		// Both mode buttons re-run updateValues with the current backMenu, so the controls are
		// reloaded from the settings after the mode switch.
		userButton.onClick.AddListener(() => {
			GameDebug.setDeveloperMode(false);
			updateValues(this.backMenu);
		});
		developerButton.onClick.AddListener(() => {
			GameDebug.setDeveloperMode(true);
			updateValues(this.backMenu);
		});

		// A ticked toggle means the feature is active, so the three GameDebug flags that name a
		// disabled feature are stored negated; showFPS is stored as is, and updateValues applies
		// the same inversion when loading.
		pauseToggle.onValueChanged.AddListener((bool arg0) => {
			GameDebug.noPause = !arg0;
		});
		levelEndToggle.onValueChanged.AddListener((bool arg0) => {
			GameDebug.noLevelEnd = !arg0;
		});
		levelLockToggle.onValueChanged.AddListener((bool arg0) => {
			GameDebug.levelLockDisabled = !arg0;
		});
		showFPSToggle.onValueChanged.AddListener((bool arg0) => {
			GameDebug.showFPS = arg0;
		});
		
		// The log page reads its text through a delegate returning LogManager.developerLog; the
		// filter is reapplied only when editing of the filter field ends.
		logText.GetComponent<TextScrollFilter>().input = () => { return LogManager.developerLog; };
		logFilterInput.onEndEdit.AddListener((value) => {
			logText.GetComponent<TextScrollFilter>().updateFilter(value , true);
		});
		
		// The left and right mirror toggles store nothing themselves; they only re-apply the
		// current camera by name.
		mirrorLeftActiveToggle.onValueChanged.AddListener((bool arg0) => {
			GameSession.camManager.ChangeCamera(GameSession.camManager.currentCameraName);
		});
		mirrorRightActiveToggle.onValueChanged.AddListener((bool arg0) => {
			GameSession.camManager.ChangeCamera(GameSession.camManager.currentCameraName);
		});
		
		// Only calls updateDeveloperModeOptions; the distance text is not parsed here.
		mirrorDistanceInput.onEndEdit.AddListener((arg0) => {
			GameSession.updateDeveloperModeOptions();
		});
		// int.Parse throws on empty, non-numeric or out-of-range text; the catch then writes the
		// stored mirrorFPS back into the field, and the options and camera are refreshed in both
		// cases.
		mirrorFPSInput.onEndEdit.AddListener((arg0) => {
			try {
				GameSession.camManager.mirrorFPS = int.Parse(arg0);
			} catch {
				mirrorFPSInput.text = string.Empty + GameSession.camManager.mirrorFPS;
			}
			
			GameSession.updateDeveloperModeOptions();
			GameSession.camManager.ChangeCamera(GameSession.camManager.currentCameraName);
		});
		mirrorResolutionDropdown.onValueChanged.AddListener((value) => {
			// The dropdown index is an exponent: indexes 0, 1 and 2 give dividers 1, 2 and 4.
			GameSession.camManager.mirrorResolutionDivider = 1 << value;
			GameSession.updateDeveloperModeOptions();
			GameSession.camManager.ChangeCamera(GameSession.camManager.currentCameraName);
		});
		mirrorHighQualityToggle.onValueChanged.AddListener((value) => {
			GameSession.camManager.mirrorHighQuality  = value;
			GameSession.updateDeveloperModeOptions();
			GameSession.camManager.ChangeCamera(GameSession.camManager.currentCameraName);
		});
		mirror24bitToggle.onValueChanged.AddListener((value) => {
			GameSession.camManager.mirror24bit        = value;
			GameSession.updateDeveloperModeOptions();
			GameSession.camManager.ChangeCamera(GameSession.camManager.currentCameraName);
		});
		mirrorAAToggle.onValueChanged.AddListener((value) => {
			// Antialiasing is stored as 2 when on and 1 when off; updateValues reads any value
			// above 1 as on.
			GameSession.camManager.mirrorAA           = (value ? 2 : 1);
			GameSession.updateDeveloperModeOptions();
			GameSession.camManager.ChangeCamera(GameSession.camManager.currentCameraName);
		});
		mirrorOCToggle.onValueChanged.AddListener((value) => {
			GameSession.camManager.mirrorOC           = value;
			GameSession.updateDeveloperModeOptions();
			GameSession.camManager.ChangeCamera(GameSession.camManager.currentCameraName);
		});
		mirrorOSToggle.onValueChanged.AddListener((value) => {
			GameSession.camManager.mirrorOS           = value;
			GameSession.updateDeveloperModeOptions();
			GameSession.camManager.ChangeCamera(GameSession.camManager.currentCameraName);
		});
		// Unlike the FPS field, both fog fields listen to onValueChanged, so they parse on every
		// edit; clearing the field makes the parse fail and the stored value is written straight
		// back into it.
		mirrorFogStartInput.onValueChanged.AddListener((arg0) => {
			try {
				GameSession.camManager.mirrorFogStart = int.Parse(arg0);
			} catch {
				mirrorFogStartInput.text = string.Empty + GameSession.camManager.mirrorFogStart;
			}
			
			GameSession.updateDeveloperModeOptions();
			GameSession.camManager.ChangeCamera(GameSession.camManager.currentCameraName);
		});
		mirrorFogEndInput.onValueChanged.AddListener((arg0) => {
			try {
				GameSession.camManager.mirrorFogEnd = int.Parse(arg0);
			} catch {
				mirrorFogEndInput.text = string.Empty + GameSession.camManager.mirrorFogEnd;
			}
			
			GameSession.updateDeveloperModeOptions();
			GameSession.camManager.ChangeCamera(GameSession.camManager.currentCameraName);
		});
		
		// A failed parse restores the current MIN_INTERSTITIAL_AD_TIME; nothing else is refreshed.
		adTimeInput.onEndEdit.AddListener((arg0) => {
			try {
				AdUtility.MIN_INTERSTITIAL_AD_TIME = int.Parse(adTimeInput.text);
			}catch{
				adTimeInput.text = string.Empty + AdUtility.MIN_INTERSTITIAL_AD_TIME;
			}
		});
		
		// Bias is clamped to 0..2 and falls back to 1 when the text does not parse, e.g. "5"
		// applies 2 and "abc" applies 1; the field text is not corrected, and every object tagged
		// DirectionalLight receives the value.
		shadowBiasInput.onEndEdit.AddListener((arg0) => {
			float bias;
			try {
				bias = Mathf.Clamp(float.Parse(shadowBiasInput.text) , 0f , 2f);
			} catch {
				bias = 1f;
			}
			foreach(var lightObject in GameObject.FindGameObjectsWithTag("DirectionalLight")) {
				lightObject.GetComponent<Light>().shadowBias = bias;
			}
		});
		// Same clamp and fallback as the bias field, applied to shadowNormalBias.
		shadowNormalBiasInput.onEndEdit.AddListener((arg0) => {
			float nBias;
			try {
				nBias = Mathf.Clamp(float.Parse(shadowNormalBiasInput.text) , 0f , 2f);
			} catch {
				nBias = 1f;
			}
			foreach(var lightObject in GameObject.FindGameObjectsWithTag("DirectionalLight")) {
				lightObject.GetComponent<Light>().shadowNormalBias = nBias;
			}
		});
		
		testMenu_objectRenderTimeButton.onClick.AddListener(() => {
			// endFunction is set before test() starts so the result handler is in place; it hands
			// the output string to the output page through a delegate and switches from the test
			// tab to the output tab by hand, following the tab click logic.
			PerformanceTest.endFunction = (output) => {
				outputMenu_outputText.GetComponent<TextScrollFilter>().input = () => { return output; };
				testMenuButton.enabled = true;
				testMenu.SetActive(false);
				outputMenuButton.enabled = false;
				outputMenu.SetActive(true);
			};
			PerformanceTest.test();
		});
		// A failed parse restores the current PerformanceTest.testTime in the field.
		testMenu_objectRenderTimeInput.onEndEdit.AddListener((value) => {
			try {
				PerformanceTest.testTime = int.Parse(value);
			} catch {
				testMenu_objectRenderTimeInput.text = string.Empty + PerformanceTest.testTime;
			}
		});
		
		outputMenu_filter.onEndEdit.AddListener((value) => {
			outputMenu_outputText.GetComponent<TextScrollFilter>().updateFilter(value , true);
		});
		
	}
	
	public void onDeveloperButtonClick() {
		GameSession.menuController.showDeveloperMenu(GameSession.menuController.activeMenu);
	}

	/// <summary>
	/// Fills the serialized references by path below this transform; Find and FindChild are used
	/// interchangeably for these lookups, and a renamed or moved child makes the lookup return null
	/// so the following GetComponent call throws.
	/// </summary>
	public void editor_start() {
		
		exitButton          = transform.Find("Panel/exitButton").GetComponent<Button>();
		
		parametersMenuButton = transform.Find("Panel/parametersMenuButton").GetComponent<Button>();
		logMenuButton        = transform.Find("Panel/logMenuButton").GetComponent<Button>();
		testMenuButton       = transform.Find("Panel/testMenuButton").GetComponent<Button>();
		outputMenuButton     = transform.Find("Panel/outputMenuButton").GetComponent<Button>();
		
		parametersMenu      = transform.Find("ParametersMenu").gameObject;
		logMenu             = transform.Find("LogMenu").gameObject;
		testMenu            = transform.Find("TestMenu").gameObject;
		outputMenu          = transform.Find("OutputMenu").gameObject;
		
		userButton   = transform.FindChild("ParametersMenu/userButton").GetComponent<Button>();
		developerButton = transform.FindChild("ParametersMenu/developerButton").GetComponent<Button>();
		
		pauseToggle      = transform.FindChild("ParametersMenu/pauseToggle").GetComponent<Toggle>();
		levelEndToggle   = transform.FindChild("ParametersMenu/levelEndToggle").GetComponent<Toggle>();
		levelLockToggle  = transform.FindChild("ParametersMenu/levelLockToggle").GetComponent<Toggle>();
		showFPSToggle    = transform.FindChild("ParametersMenu/showFPSToggle").GetComponent<Toggle>();
		
		mirrorLeftActiveToggle  = transform.FindChild("ParametersMenu/mirrorLeftActiveToggle").GetComponent<Toggle>();
		mirrorRightActiveToggle = transform.FindChild("ParametersMenu/mirrorRightActiveToggle").GetComponent<Toggle>();
		
		mirrorDistanceInput = transform.FindChild("ParametersMenu/mirrorDistanceInput").GetComponent<InputField>();
		mirrorFPSInput      = transform.FindChild("ParametersMenu/mirrorFPSInput").GetComponent<InputField>();
		
		mirrorResolutionDropdown  = transform.FindChild("ParametersMenu/mirrorResolutionDropdown").GetComponent<Dropdown>();
		mirrorHighQualityToggle   = transform.FindChild("ParametersMenu/mirrorHighQualityToggle").GetComponent<Toggle>();
		mirror24bitToggle         = transform.FindChild("ParametersMenu/mirror24bitToggle").GetComponent<Toggle>();
		mirrorAAToggle            = transform.FindChild("ParametersMenu/mirrorAAToggle").GetComponent<Toggle>();
		mirrorOCToggle            = transform.FindChild("ParametersMenu/mirrorOCToggle").GetComponent<Toggle>();
		mirrorOSToggle            = transform.FindChild("ParametersMenu/mirrorOSToggle").GetComponent<Toggle>();
		mirrorFogStartInput       = transform.FindChild("ParametersMenu/mirrorFogStartInput").GetComponent<InputField>();
		mirrorFogEndInput         = transform.FindChild("ParametersMenu/mirrorFogEndInput").GetComponent<InputField>();
		
		adTimeInput = transform.Find("ParametersMenu/adTimeInput").GetComponent<InputField>();
		shadowBiasInput = transform.Find("ParametersMenu/shadowBiasInput").GetComponent<InputField>();
		shadowNormalBiasInput = transform.Find("ParametersMenu/shadowNormalBiasInput").GetComponent<InputField>();
		
		testMenu_objectRenderTimeButton = transform.FindChild("TestMenu/objectRenderTimeButton").GetComponent<Button>();
		testMenu_objectRenderTimeInput  = transform.FindChild("TestMenu/objectRenderTimeInput").GetComponent<InputField>();
		
		outputMenu_outputText = transform.FindChild("OutputMenu/outputText").GetComponent<TextScroll>();
		outputMenu_filter     = transform.FindChild("OutputMenu/filterInput").GetComponent<InputField>();
		
		logText         = transform.FindChild("LogMenu/logText").GetComponent<TextScroll>();
		logFilterInput  = transform.Find("LogMenu/filterInput").GetComponent<InputField>();
		logLockToggle   = transform.Find("LogMenu/logLockToggle").GetComponent<Toggle>();
	}
	
	/// <summary>
	/// Setting Toggle.isOn, Dropdown.value or InputField.text raises their change events when the
	/// value differs, so the mirror listeners above can run from here and rebuild the camera. The
	/// mirror side toggles, distance, shadow bias and log lock controls are not loaded.
	/// </summary>
	public void updateValues(GameObject backMenu) {
		this.backMenu             = backMenu;
		pauseToggle.isOn          = !GameDebug.noPause;
		levelEndToggle.isOn       = !GameDebug.noLevelEnd;
		levelLockToggle.isOn      = !GameDebug.levelLockDisabled;
		showFPSToggle.isOn        = GameDebug.showFPS;
		
		mirrorHighQualityToggle.isOn = GameSession.camManager.mirrorHighQuality;
		mirror24bitToggle.isOn       = GameSession.camManager.mirror24bit;
		mirrorAAToggle.isOn          = GameSession.camManager.mirrorAA > 1;
		mirrorOCToggle.isOn          = GameSession.camManager.mirrorOC;
		mirrorOSToggle.isOn          = GameSession.camManager.mirrorOS;
		
		mirrorFPSInput.text         = string.Empty + GameSession.camManager.mirrorFPS;
		// Reverses the dropdown mapping with a base-2 logarithm truncated to int, e.g. divider 4
		// gives index 2 and a divider of 6 would also give 2.
		mirrorResolutionDropdown.value = (int)Mathf.Log(GameSession.camManager.mirrorResolutionDivider , 2);
		
		mirrorFogStartInput.text   = string.Empty + GameSession.camManager.mirrorFogStart;
		mirrorFogEndInput.text     = string.Empty + GameSession.camManager.mirrorFogEnd;
		
		adTimeInput.text      = string.Empty + AdUtility.MIN_INTERSTITIAL_AD_TIME;
		
		testMenu_objectRenderTimeInput.text = string.Empty + PerformanceTest.testTime;
	}
}
