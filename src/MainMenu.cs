/*
 * Top-level menu: the footer buttons open the level select, garage or settings menu through
 * GameSession.menuController, or quit the application. Two more buttons open external social
 * pages.
 */
using UnityEngine;
using UnityEngine.UI;
using DorteTor;

public class MainMenu : MonoBehaviour, MenuController.MenuInterface
{
    public Button startButton;
    public Button garageButton;
    public Button settingsButton;
    public Button quitButton;

    public Button facebookButton;
    public Button twitterButton;

    //specific
    public void editor_start()
    {
        // Find takes slash-separated paths, so these four buttons live under a FooterMenu child.
        startButton = transform.Find("FooterMenu/Play").GetComponent<Button>();
        garageButton = transform.Find("FooterMenu/Garage").GetComponent<Button>();
        settingsButton = transform.Find("FooterMenu/Settings").GetComponent<Button>();
        quitButton = transform.Find("FooterMenu/Quit").GetComponent<Button>();

        facebookButton = transform.Find("Facebook").GetComponent<Button>();
        twitterButton = transform.Find("Twitter").GetComponent<Button>();
    }

    //MenuInterface
    public void updateValues(GameObject backMenu) {}

    void Start()
    {
        startButton.onClick.AddListener(()=>
        {
            GameSession.menuController.showLevelSelectMenu(true);
        });

        garageButton.onClick.AddListener(()=>
        {
            GameSession.menuController.showGarageMenu();
        });

        settingsButton.onClick.AddListener(()=>
        {
            // Unlike the other menu calls in these files, showSettingsMenu is given null as its
            // argument.
            GameSession.menuController.showSettingsMenu(null);
        });

        quitButton.onClick.AddListener(()=>
        {
            // Application.Quit has no effect while running in the Unity editor.
            Application.Quit();
        });

        facebookButton.onClick.AddListener(()=>
        {
            // Both social buttons pass a fixed address to Application.OpenURL, which opens it
            // outside the game.
            Application.OpenURL("https://www.facebook.com/samplestudio");
        });

        twitterButton.onClick.AddListener(()=>
        {
            Application.OpenURL("https://www.twitter.com/samplestudio");
        });
    }
}
