/*
 * Presents a level before play. setLevelInfo fills the name, best time, stars and arrow states for
 * a level index. updateValues, called through the menu interface, loads the best scores panel for
 * GameSession.currentLevel. The arrows change the current level through GameSession and reopen
 * this menu through menuController, and the start button hands off to startGame_afterNextFrame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DorteTor;

public class LevelStartMenu : MonoBehaviour, MenuController.MenuInterface
{
    public Button startButton;
    public Button mainMenuButton;
    public Button changeLevelButton;
    public Button nextLevelButton;
    public Button previousLevelButton;

    public Text levelNameText;
    public Text bestTimeText;
    public GameObject starPanel;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    public BestScoresPanel bestScoresPanel;

    //specific
    public void editor_start()
    {
        startButton = transform.FindChild("startButton").GetComponent<Button>();
        mainMenuButton = transform.FindChild("mainMenuButton").GetComponent<Button>();
        changeLevelButton = transform.FindChild("changeLevelButton").GetComponent<Button>();
        nextLevelButton = transform.FindChild("nextLevelButton").GetComponent<Button>();
        previousLevelButton = transform.FindChild("previousLevelButton").GetComponent<Button>();

        levelNameText = transform.FindChild("levelNameText").GetComponent<Text>();
        bestTimeText = transform.FindChild("bestTimeText").GetComponent<Text>();

        bestScoresPanel = transform.FindChild("BestScoresPanel").GetComponent<BestScoresPanel>();

        star1 = transform.FindChild("StarPanel/Star1").gameObject;
        star2 = transform.FindChild("StarPanel/Star2").gameObject;
        star3 = transform.FindChild("StarPanel/Star3").gameObject;
        starPanel = transform.FindChild("StarPanel").gameObject;
    }

    //MenuInterface
    public void updateValues(GameObject backMenu) 
    {
        // This uses the session's current level rather than a passed index, so the current level
        // must be set before the menu is updated.
        bestScoresPanel.loadWithQueue(GameSession.currentLevel);
    }

    void Start()
    {
        startButton.onClick.AddListener(()=>
        {
            GameSession.menuController.startGame_afterNextFrame();
        });

        mainMenuButton.onClick.AddListener(()=>
        {
            GameSession.menuController.showMainMenu(true);
        });

        changeLevelButton.onClick.AddListener(()=>
        {
            GameSession.menuController.showLevelSelectMenu(true);
        });

        nextLevelButton.onClick.AddListener(()=>
        {
            // Reopening the menu after the level change lets it show the new level's details.
            GameSession.loadNextLevel();
            GameSession.menuController.showLevelStartMenu();
        });

        previousLevelButton.onClick.AddListener(()=>
        {
            GameSession.loadPrevLevel();
            GameSession.menuController.showLevelStartMenu();
        });
    }

    //specific
    public void setLevelInfo(int levelIndex)
    {
        string levelNameString = LevelInfo.getLevelName(levelIndex);
        int starCount = LevelInfo.getPlayerStarCount(levelIndex);
        float bestTimeFloat = LevelInfo.getPlayerBestTime(levelIndex);

        // The first level has no predecessor. The next arrow follows the lock state of the
        // following level, so it works only once that level is unlocked.
        previousLevelButton.interactable = levelIndex != 0; 
        nextLevelButton.interactable = !LevelInfo.isLevelLocked(levelIndex + 1);

        levelNameText.text = L.t("Level") + " : " + levelNameString;
        // A best time of exactly 0 is taken as no recorded time and leaves the text blank.
        if (bestTimeFloat == 0)
        {
            bestTimeText.text = string.Empty;
        }
        else
        {
            bestTimeText.text = String.Format(L.t("Best") + " : {0:0.00}", bestTimeFloat);
        }

        // Stars fill cumulatively, as on the level end screen, and the whole panel is hidden when
        // no stars have been earned.
        star3.SetActive(starCount == 3);
        star2.SetActive(starCount >= 2);
        star1.SetActive(starCount >= 1);
        starPanel.SetActive(starCount > 0);
    }

}
