/*
 * Settings panel that edits GameSettings for sound, graphics quality, shadows and automatic
 * graphics configuration. updateValues stores the menu to return to and calls updateGui, which
 * reads every control's state back from GameSettings. Each control's listener writes one setting,
 * wrapping graphics changes between stopGraphicsTimeAnalytics and startGraphicsTimeAnalytics,
 * applies it through GameSession, then calls updateGui so dependent controls stay in step.
 */
using UnityEngine;
using UnityEngine.UI;
using DorteTor;

public class SettingsMenu : MonoBehaviour, MenuController.MenuInterface
{

	public Button mainMenuButton;
	public Button soundButton;
	public Image soundButton_on;
	public Image soundButton_off;
	public Slider graphicQualitySlider;
	public Text graphicQualitySelectedText;
	public Slider shadowsEnabledSlider;
	public Text shadowsEnabledSelectedText;
	public Slider shadowQualitySlider;
	public Slider antiAliasingSlider;
	public Slider lightSlider;
	public Toggle autoGraphicsConfigToggle;

	/// <summary>
	/// Null means the back button goes to the main menu.
	/// </summary>
	GameObject backMenu;

	public void editor_start ()
	{
		mainMenuButton = transform.FindChild ("mainMenuButton").GetComponent<Button> ();
		soundButton = transform.FindChild ("soundButton").GetComponent<Button> ();
		graphicQualitySlider = transform.FindChild ("graphicQualitySlider").GetComponent<Slider> ();
		graphicQualitySelectedText = transform.FindChild ("graphicQualitySelectedText").GetComponent<Text> ();
		shadowsEnabledSlider = transform.Find ("shadowsEnabledSlider").GetComponent<Slider> ();
		shadowsEnabledSelectedText = transform.FindChild ("shadowsEnabledSelectedText").GetComponent<Text> ();
		shadowQualitySlider = transform.Find ("Hidden/shadowQualitySlider").GetComponent<Slider> ();
		antiAliasingSlider = transform.Find ("Hidden/antiAliasingSlider").GetComponent<Slider> ();
		lightSlider = transform.Find ("Hidden/lightSlider").GetComponent<Slider> ();
		autoGraphicsConfigToggle = transform.FindChild ("autoGraphicsConfigToggle").GetComponent<Toggle> ();
	}

	/// <summary>
	/// Exactly one of the two icons is visible: off when muted, on otherwise.
	/// </summary>
	void update_soundButton (bool mute)
	{
		soundButton_off.enabled = mute;
		soundButton_on.enabled = !mute;
	}

	public void updateValues (GameObject backMenu = null)
	{
		this.backMenu = backMenu;
		updateGui ();
	}

	void updateGui ()
	{
		int selectedIndex = GameSettings.getQualityIndex ();

		graphicQualitySlider.value = selectedIndex;
		// With automatic configuration on, the quality slider is read-only.
		graphicQualitySlider.interactable = !GameSettings.autoGraphicsConfig;
		// The enum name of the quality is used as the translation key.
		graphicQualitySelectedText.text = L.t ("/MenuController/SettingsMenu", GameSettings.graphicQuality.ToString ("G"));

		shadowsEnabledSlider.value = (GameSettings.shadowsEnabled) ? 1 : 0;
		// Shadows can be toggled only when auto config is off and the selected quality has a
		// shadow distance above zero.
		shadowsEnabledSlider.interactable = !GameSettings.autoGraphicsConfig && (GameSettings.graphicQualityOptions_shadowDistance [selectedIndex] > 0);
		shadowsEnabledSelectedText.text = (GameSettings.shadowsEnabled) ? L.t ("/MenuController/SettingsMenu", "Enabled") : L.t ("/MenuController/SettingsMenu", "Disabled");

		autoGraphicsConfigToggle.isOn = GameSettings.autoGraphicsConfig;
	}

	void Start ()
	{
		mainMenuButton.onClick.AddListener (() => {
			if (backMenu == null) {
				GameSession.menuController.showMainMenu (true);
			} else {
				GameSession.menuController.showMenu (backMenu);
			}
		});

		// Icon is set from the stored setting before any click.
		update_soundButton (GameSettings.sound_mute);
		soundButton.onClick.AddListener (() => {            
            bool toggle = !GameSettings.sound_mute;
            
			GameSettings.sound_mute = toggle;
			update_soundButton (toggle);
		});

		graphicQualitySlider.onValueChanged.AddListener ((float arg) => {

			// The slider's float is rounded to an index into graphicQualityOptions, e.g. 1.6
			// selects entry 2.
			int sliderValue = Mathf.RoundToInt (arg);

			GameSettings.GraphicsQuality selectedQuality = GameSettings.graphicQualityOptions [sliderValue];

			graphicQualitySelectedText.text = L.t ("/MenuController/SettingsMenu", selectedQuality.ToString ("G"));

			// The panel is hidden at once and the new quality applied one frame later, after which
			// the controls refresh and the panel is shown again.
			InvokeRealTime.invokeAtFrame (() => {

				GameSettings.stopGraphicsTimeAnalytics ();
				GameSettings.graphicQuality = selectedQuality;
				GameSettings.startGraphicsTimeAnalytics ();

				GameSession.updateObjectGraphicsQuality ();
				GameSession.updatePlayerGraphicsQuality ();

				updateGui ();

				gameObject.SetActive (true);
			}, 1);

			gameObject.SetActive (false);
		});

		shadowsEnabledSlider.onValueChanged.AddListener ((float arg) => {
			int sliderValue = Mathf.RoundToInt (arg);

			GameSettings.stopGraphicsTimeAnalytics ();
			// Only a rounded value of 1 enables shadows; any other value disables them.
			GameSettings.shadowsEnabled = (sliderValue == 1);
			GameSettings.startGraphicsTimeAnalytics ();

			GameSession.updateObjectGraphicsQuality ();
			updateGui ();

		});

		autoGraphicsConfigToggle.onValueChanged.AddListener ((bool selected) => {

			GameSettings.stopGraphicsTimeAnalytics ();
			// updateGui then re-locks or unlocks the quality and shadow sliders for the new mode.
			GameSettings.autoGraphicsConfig = selected;
			GameSettings.startGraphicsTimeAnalytics ();

			updateGui ();
		});
	}
}
