/*
 * Edits the player's car. The plate field and each button named "color" update both the live car
 * in GameSession and the stored PlayerData. Leaving through the main menu button logs the stored
 * color as a hex string to analytics.
 */
using DorteTor;
using UnityEngine;
using UnityEngine.UI;

public class GarageMenu : MonoBehaviour, MenuController.MenuInterface
{
    public Button mainMenuButton;
    public InputField plateInput;
    public Button[] buttons;

    //specific
    public void editor_start()
    {
        mainMenuButton = transform.FindChild("mainMenuButton").GetComponent<Button>();
        plateInput = transform.FindChild("plateInput").GetComponent<InputField>();
        // This gathers every Button below this object, mainMenuButton included; Start filters the
        // array by name.
        buttons = transform.GetComponentsInChildren<Button>();
    }

    //MenuInterface
    public void updateValues(GameObject backMenu) {}

    void Start()
    {
        mainMenuButton.onClick.AddListener(()=>
        {
            GameSession.analytics.Log("PlayerData", "Color", DORVANEX_Welbelix_Utility.ColorToHex(PlayerData.getPlayerCar_color()), 0);
            GameSession.menuController.showMainMenu(true);
        });

        //set initial value of the field
        if (!string.IsNullOrEmpty(PlayerData.getPlate()))
        {
            plateInput.text = PlayerData.getPlate();
        }

        // onEndEdit fires when editing finishes, so the car and the stored plate change once per
        // edit rather than on every keystroke.
        plateInput.onEndEdit.AddListener((string plate)=>
        {
            LogManager.Log("yeni plaka : " + plate);
            GameSession.playerCar.setPlate(plate);
            PlayerData.setPlate(plate);
        });

        foreach (Button button in buttons)
        {
            if (button.name == "color")
            {
                Button button2 = button;
                button.onClick.AddListener(()=>
                {
                    // The color applied is the button's normal tint, so the palette is defined by
                    // each button's color settings.
                    GameSession.playerCar.setColor(button2.colors.normalColor);
                    PlayerData.setPlayerCar_color(button2.colors.normalColor);
                });
            }
        }
    }

}
