/*
 * Drives the menu shown after a failed attempt. editor_start caches its child buttons and texts by
 * name, and Start attaches click handlers that route through GameSession and its menuController.
 * setValues fills in the level name, the info text and whether skipping is offered. The skip
 * handler hands control to the ad utility, then continues in skipLevelButton_AfterAd, either from
 * the ad's close callback or straight away when no ad is shown.
 */
using DorteTor;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameOverMenu : MonoBehaviour, MenuController.MenuInterface
{
    public Button retryButton;
    public Button levelSelectButton;
    public Button mainMenuButton;
    public Button skipLevelButton;
    public Text levelNoText;
    public Text infoText;

    //specific
    public void editor_start()
    {
        // Each lookup needs a direct child with exactly this name; if the child is absent,
        // GetComponent is called on a null reference and throws.
        retryButton = transform.FindChild("retryButton").GetComponent<Button>();
        levelSelectButton = transform.FindChild("levelSelectButton").GetComponent<Button>();
        mainMenuButton = transform.FindChild("mainMenuButton").GetComponent<Button>();
        skipLevelButton = transform.FindChild("skipLevelButton").GetComponent<Button>();
        levelNoText = transform.FindChild("levelNoText").GetComponent<Text>();
        infoText = transform.FindChild("infoText").GetComponent<Text>();
    }

    //MenuInterface
    public void updateValues(GameObject backMenu) {}

    //EngineFunctions
    void Start()
    {
        retryButton.onClick.AddListener(()=>
        {
            try
            {
                // The menu is hidden before loading so that a failed load can be undone: the catch
                // block logs the exception and shows the menu again.
                gameObject.SetActive(false);
                GameSession.loadLevel(GameSession.currentLevel);
                GameSession.menuController.startGame_afterNextFrame();

            }
            catch (Exception e)
            {
                LogManager.LogError(e);
                gameObject.SetActive(true);
            }
        });

        levelSelectButton.onClick.AddListener(()=>
        {
            GameSession.menuController.showLevelSelectMenu(true);
        });

        mainMenuButton.onClick.AddListener(()=>
        {
            GameSession.menuController.showMainMenu(true);
        });

        skipLevelButton.onClick.AddListener(()=>
        {
            // The close callback is set before the ad is requested, so a rewarded ad that closes
            // ends in skipLevelButton_AfterAd(true). When ShowRewarded returns false, the skip
            // goes ahead at once with false.
            GameSession.adUtility.fullScreenAdOnClose = () =>
            {
                skipLevelButton_AfterAd(true);
            };
            GameSession.menuController.closeActiveMenu();
            bool result = GameSession.adUtility.ShowRewarded();
            if (!result)
            {
                skipLevelButton_AfterAd(false);
            }
        });
    }

    void skipLevelButton_AfterAd(bool adOpened)
    {
        // The skip is scheduled through invokeAtFrame with 1. It records a "skip" stat for the
        // current level before loading the next one. After an ad, it waits a further 1f through
        // InvokeRealTime.invoke before opening the level start menu.
        InvokeRealTime.invokeAtFrame(()=>
        {
            LevelInfo.increasePlayerLevelStat("skip", GameSession.currentLevel);
            GameSession.loadNextLevel();
            if (adOpened)
            {
                InvokeRealTime.invoke(() =>
                {
                    GameSession.menuController.showLevelStartMenu();
                }, 1f);
            }
            else
            {
                GameSession.menuController.showLevelStartMenu();
            }

        }, 1);
    }

    //specific
    public void setValues(int levelIndex, string info)
    {
        infoText.text = info;

        // The skip button is visible only when LevelInfo allows skipping this level.
        skipLevelButton.gameObject.SetActive(LevelInfo.isSkipAvailable(levelIndex));
        levelNoText.text = LevelInfo.getLevelName(levelIndex);
    }


}
