/*
 * Shows the result of a completed level. editor_start caches the buttons, the time texts, the
 * three star objects and the StarPanel's StarSystem. setValues fills them for a level, a star
 * count and a time, while startAnimation and disableAnimation pass through to StarSystem. The
 * next-level handler loads through GameSession and shows the level start menu. Retry starts play
 * directly, and the other two buttons return to the level select menu or the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DorteTor;

public class LevelEndMenu : MonoBehaviour, MenuController.MenuInterface
{
    public Button nextLevelButton;
    public Button retryButton;
    public Button levelSelectButton;
    public Button mainMenuButton;

    public Text TimeText_best;
    public Text TimeText_new;
    public Text levelNoText;

    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    public StarSystem starSystem;
    public BestScoresPanel bestScoresPanel;

    //specific
    public void editor_start()
    {
        nextLevelButton = transform.FindChild("nextLevelButton").GetComponent<Button>();
        retryButton = transform.FindChild("retryButton").GetComponent<Button>();
        levelSelectButton = transform.FindChild("levelSelectButton").GetComponent<Button>();
        mainMenuButton = transform.FindChild("mainMenuButton").GetComponent<Button>();

        TimeText_best = transform.FindChild("TimeText_best").GetComponent<Text>();
        TimeText_new = transform.FindChild("TimeText_new").GetComponent<Text>();
        levelNoText = transform.FindChild("levelNoText").GetComponent<Text>();

        star1 = transform.FindChild("StarPanel/Star1").gameObject;
        star2 = transform.FindChild("StarPanel/Star2").gameObject;
        star3 = transform.FindChild("StarPanel/Star3").gameObject;

        starSystem = transform.FindChild("StarPanel").GetComponent<StarSystem>();
        bestScoresPanel = transform.FindChild("BestScoresPanel").GetComponent<BestScoresPanel>();
    }

    //MenuInterface
    public void updateValues(GameObject backMenu) {}

    void Start()
    {
        nextLevelButton.onClick.AddListener(()=>
        {
            GameSession.loadNextLevel();
            GameSession.menuController.showLevelStartMenu();
        });

        retryButton.onClick.AddListener(()=>
        {
            // Retry reloads the current level and starts play at once, skipping the level start
            // menu that the next-level path goes through.
            GameSession.loadLevel(GameSession.currentLevel);
            GameSession.menuController.startGame_afterNextFrame();
        });

        levelSelectButton.onClick.AddListener(()=>
        {
            GameSession.menuController.showLevelSelectMenu(true);
        });

        mainMenuButton.onClick.AddListener(()=>
        {
            GameSession.menuController.showMainMenu(true);
        });
    }

    //specific
    public void setValues(int levelIndex, int starCount, float time)
    {
        // Resetting first clears star state left from a previous result before the stars are set
        // again.
        starSystem.reset();

        // Times are shown with two decimals, so 12.3 appears as "12.30".
        TimeText_best.text = String.Format(L.t("Best") + " : {0:0.00}", LevelInfo.getPlayerBestTime(levelIndex));
        TimeText_new.text = String.Format(L.t("NewScore","New") + " : {0:0.00}", time);

        // Stars fill cumulatively: a count of 2 shows star1 and star2. star3 needs exactly 3, so a
        // count above 3 shows only two stars.
        star1.SetActive(starCount >= 1);
        star2.SetActive(starCount >= 2);
        star3.SetActive(starCount == 3);
        levelNoText.text = LevelInfo.getLevelName(levelIndex);
    }

    public void startAnimation(int starCount)
    {
        // Fetches the StarSystem from the StarPanel child at call time and plays the animation for
        // starCount stars.
        StarSystem starSystem = transform.FindChild("StarPanel").GetComponent<StarSystem>();
        starSystem.startAnimation(starCount);
    }

    public void disableAnimation()
    {
        starSystem.disableAnimation();
    }
}
