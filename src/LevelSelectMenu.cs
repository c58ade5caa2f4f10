/*
 * Pages a fixed set of level buttons over all levels. editor_start indexes the buttons by their
 * printed level number and styles their stars. Start wires each button to a level offset by
 * currentPage. updateButtons redraws names, locks and stars for the current page and hides unused
 * buttons. currentPage is changed only by the page buttons, which updateButtons disables at the
 * first and last page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DorteTor;

public class LevelSelectMenu : MonoBehaviour, MenuController.MenuInterface
{
    public Texture2D levelButtonStarTexture;

    public Button mainMenuButton;

    public Button[] levelButtons;
    public Text[] levelButtons_levelNumText;
    public GameObject[] levelButtons_star1;
    public GameObject[] levelButtons_star2;
    public GameObject[] levelButtons_star3;

    public Button previousPageButton;
    public Button nextPageButton;
    public int currentPage = 0;

    int levelCount
    {
        get
        {
            return LevelInfo.l.Length;
        }
    }

    int pageCount
    {
        get
        {
            // Ceiling division: with 25 levels and 12 buttons, (25 - 1) / 12 + 1 gives 3 pages.
            return (levelCount - 1) / levelButtons.Length + 1;
        }
    }

    //specific
    public void editor_start()
    {
        mainMenuButton = transform.FindChild("mainMenuButton").GetComponent<Button>();

        nextPageButton = transform.FindChild("nextPageButton").GetComponent<Button>();
        previousPageButton = transform.FindChild("previousPageButton").GetComponent<Button>();

        //init arrays
        int countOfLevelButtons = 0;
        // Two passes are needed: the first counts the buttons named "level" to size the five
        // parallel arrays, and the second fills them.
        foreach (Button button in transform.GetComponentsInChildren<Button>())
        {
            if (button.name == "level") countOfLevelButtons++;
        }
        levelButtons = new Button[countOfLevelButtons];
        levelButtons_levelNumText = new Text[countOfLevelButtons];
        levelButtons_star1 = new GameObject[countOfLevelButtons];
        levelButtons_star2 = new GameObject[countOfLevelButtons];
        levelButtons_star3 = new GameObject[countOfLevelButtons];

        foreach (Button button_ in transform.GetComponentsInChildren<Button>())
        {
            if (button_.name == "level")
            {
                // The slot comes from the LevelNum label minus one, so the labels must run from 1
                // to N with no gaps or repeats. A gap leaves the index out of range or a slot
                // null, and non-numeric text makes Int32.Parse throw.
                int levelIndex = Int32.Parse(button_.transform.FindChild("LevelNum").GetComponent<Text>().text) - 1;
                levelButtons[levelIndex] = button_;
                levelButtons_levelNumText[levelIndex] = button_.transform.FindChild("LevelNum").GetComponent<Text>();
                levelButtons_star1[levelIndex] = button_.transform.FindChild("Star1").gameObject;
                levelButtons_star2[levelIndex] = button_.transform.FindChild("Star2").gameObject;
                levelButtons_star3[levelIndex] = button_.transform.FindChild("Star3").gameObject;

                RawImage star1RawImage = button_.transform.FindChild("Star1").GetComponent<RawImage>();

                RawImage star2RawImage = button_.transform.FindChild("Star2").GetComponent<RawImage>();
                RawImage star3RawImage = button_.transform.FindChild("Star3").GetComponent<RawImage>();

                // All three stars on every button share one texture and are tinted yellow.
                star3RawImage.texture = star2RawImage.texture = star1RawImage.texture = levelButtonStarTexture;
                star3RawImage.color = star2RawImage.color = star1RawImage.color = Color.yellow;
            }
        }
    }

    //MenuInterface
    public void updateValues(GameObject backMenu) {}

    void Start()
    {
        Timer.start("LevelSelectMenu.Start()");

        LogManager.Log("LevelSelectMenu.Start");

        //level buttons
        for (int i = 0; i < levelButtons.Length; i++)
        {
            //necessary
            int i2 = i;
            // The listener captures i2 rather than i; a lambda capturing the for-loop variable
            // would see its final value, equal to levelButtons.Length.
            levelButtons[i].onClick.AddListener(()=>
            {
                // A slot maps to a level by page: slot 2 on page 1 with 12 buttons loads index 2 +
                // 1 * 12 = 14.
                int levelIndex = i2 + currentPage * levelButtons.Length;
                LogManager.Log("[LevelSelectMenu] load level : " + (i2 + 1));
                GameSession.loadLevel(levelIndex);
                GameSession.menuController.showLevelStartMenu();
            });
        }

        mainMenuButton.onClick.AddListener(() => 
        {
            GameSession.menuController.showMainMenu(true);
        });

        nextPageButton.onClick.AddListener(() =>
        {
            currentPage++;
            updateButtons();
        });

        previousPageButton.onClick.AddListener(() =>
        {
            currentPage--;
            updateButtons();
        });

        updateButtons();
        Timer.stop("LevelSelectMenu.Start()", true, false);
    }

    public void updateButtons()
    {
        if (currentPage == 0)
        {
            previousPageButton.interactable = false;
        }
        else
        {
            previousPageButton.interactable = true;
        }

        int maxI;
        // On the last page only the remaining levels get buttons. With 25 levels and 12 buttons,
        // page 2 gives maxI = 25 - 24 = 1, and the final loop hides slots 1 to 11.
        if (currentPage == pageCount - 1)
        {
            nextPageButton.interactable = false;
            maxI = levelCount - currentPage * levelButtons.Length;
        }
        else
        {
            nextPageButton.interactable = true;
            maxI = levelButtons.Length;
        }

        for (int i = 0; i < maxI; i++)
        {
            int levelIndex = i + currentPage * levelButtons.Length;

            levelButtons_levelNumText[i].text = LevelInfo.getLevelName(levelIndex);

            // Buttons hidden while the last page was shown are made visible again here.
            levelButtons[i].gameObject.SetActive(true);
            // Locked levels stay visible but cannot be clicked and show no stars.
            if (LevelInfo.isLevelLocked(levelIndex))
            {
                levelButtons[i].interactable = false;
                levelButtons_star1[i].SetActive(false);
                levelButtons_star2[i].SetActive(false);
                levelButtons_star3[i].SetActive(false);
            }
            else
            {
                levelButtons[i].interactable = true;

                int starCount = LevelInfo.getPlayerStarCount(levelIndex);
                levelButtons_star3[i].SetActive(starCount == 3);
                levelButtons_star2[i].SetActive(starCount >= 2);
                levelButtons_star1[i].SetActive(starCount >= 1);
            }
        }

        for (int i = maxI; i < levelButtons.Length; i++)
        {
            levelButtons[i].gameObject.SetActive(false);
        }
    }
}
