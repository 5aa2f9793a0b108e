/*
 * Acts as the menu's state machine. ChooseScreen hides every managed panel, records the screen and
 * clears the back button. It then turns on the panels for the requested screen and points back at
 * that screen's parent. Start shows the start screen, wires the navigation buttons and keeps the
 * gold label in sync through GoldChanged. If ChooseArmyFlag is set and a level is stored, Start
 * jumps straight to the choose menu. StartLevel takes either the map choice or the stored sudden
 * outbreak level and loads the scene that has that level's name. Other controllers call
 * ChooseScreen and set levelToLoad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    /// <summary>
    /// ChooseLevel has no case in ChooseScreen, so choosing it only hides the panels.
    /// </summary>
    public enum MenuScreen
    {
        Start,
        ChooseLevel,
        BuyAmmo,
        TrainArmy,
        ChooseMenu,
        TrainArmyFromChooseArmyMenu,
        GangMenu,
        ChooseLevelOnMap,
        BuyAmmoFromChooseMenu,
    }

    public Button startButton;
    public Button startLevelButton;
    public GameObject loadingScreen;

    [Header("Choose NextScreen Refs")]
    public GameObject chooseGangMenuScreenGameObj;
    public Button chooseToGoToMapScreenButton;
    public Button chooseToGoTrainingRoom;
    public Button chooseSuddenOutBreakModeButton;
    public GameObject socialButtons;
    public GameObject areUSureGameObj;

    public Button yesImSure;
    public Button notSure;

    [Header("Top menu refs")]
    public GameObject topMenuContainer;
    public Button backButton;


    public GameObject moneyGameObj;

    public GameObject chooseYourFighters;
    public GameObject chooseYourGang;
    public GameObject infextationTextGO;
    public GameObject trainingCamp;
    public GameObject spinWheel;

    public Button earnButton;

    [Header("Choose Level Screen Refs")]
    public GameObject chooseLevelScreen;
    public RectTransform levelContainer;
    public GameObject levelElementPrefab;
    public Button nextLevelsButton;
    public Button previousLevelsButton;
    public int levelsPerScreen;
    [Tooltip("Картинка зависит от выбранной банды")]
    public Image chooseLevelImage;
    [Tooltip("Картинка зависит от выбранной банды")]
    public Image chooseArmyImage;

    [HideInInspector]
    public LevelData.LevelInfo levelToLoad; //Выбранный игроком уровень
    GameObject[] levelElements;
    int levelScreensCount;
    int currentLevelScreen;

    [Space(15f)]
    public GameObject chooseArmyScreen;
    public UpgradeController upgradeController;
    public ChooseOppenentMenu chooseOppenentMenuController;

    public GameObject trainArmyScreen;

    public GameObject chooseGangScreen;

    [Space(15)]
    public MenuScreen currentScreen;

    Text goldText;

    void Start()
    {
        ChooseScreen(MenuScreen.Start);
        SetUpButtons();

        // Needs a child named GoldText under moneyGameObj; without it this line throws.
        goldText = moneyGameObj.transform.Find("GoldText").gameObject.GetComponent<Text>();
        // Subscribed here and removed in OnDestroy.
        GameDataContainer.instance.GoldChanged += RefreshMoneyText;
        RefreshMoneyText();
        // When the flag is set and a level is stored, the start screen shown above is immediately
        // replaced by the choose menu.
        if (GameDataContainer.instance.ChooseArmyFlag && GameDataContainer.instance.levelToLoad != null)
        {
            ChooseScreen(MenuScreen.ChooseMenu);
        }
    }

    private void OnDestroy()
    {
        // The null check allows for the data container being gone during teardown.
        if (GameDataContainer.instance != null)
        {
            GameDataContainer.instance.GoldChanged -= RefreshMoneyText;
        }
    }


    #region Display the information

    void RefreshMoneyText()
    {
        goldText.text = GameDataContainer.instance.Gold.ToString();
    }

    #endregion

    #region Button handlers

    void SetUpButtons()
    {
        // Start leads to gang selection; the choose-menu buttons lead to the map, the training
        // room or the outbreak ammo screen.
        startButton.onClick.AddListener(() => ChooseScreen(MenuScreen.GangMenu));

        chooseToGoToMapScreenButton.onClick.AddListener(() => ChooseScreen(MenuScreen.ChooseLevelOnMap));

        chooseToGoTrainingRoom.onClick.AddListener(() => ChooseScreen(MenuScreen.TrainArmy));

        startLevelButton.onClick.AddListener(() => StartLevel());

        chooseSuddenOutBreakModeButton.onClick.AddListener(() => ChooseScreen(MenuScreen.BuyAmmoFromChooseMenu));
    }
    
    /// <summary>
    /// In normal mode, the map choice is copied into GameDataContainer. In outbreak mode, the level
    /// that SuddenOutbreak stored there replaces the local choice.
    /// </summary>
    void StartLevel()
    {
        if (!GameDataContainer.instance.suddenOutbreakMode)
        {
            GameDataContainer.instance.levelToLoad = levelToLoad;
        }
        else
        {
            levelToLoad = GameDataContainer.instance.levelToLoad;
        }

        loadingScreen.SetActive(true);
        // The level's name is used as the scene name, so it must match a scene that SceneManager
        // can load.
        SceneManager.LoadScene(levelToLoad.name);
    }
    #endregion

    #region Screens handle

    /// <summary>
    /// Выбор одного из экранов меню...
    /// </summary>
    /// <param name="screen">Выбираемое меню...</param>
    public void ChooseScreen(MenuScreen screen)
    {
        Debug.Log(screen);

        // Every managed panel is switched off first, so each case lists only what it shows.
        startButton.gameObject.SetActive(false);
        chooseLevelScreen.gameObject.SetActive(false);
        topMenuContainer.gameObject.SetActive(false);
        moneyGameObj.SetActive(false);
        chooseArmyScreen.SetActive(false);
        trainArmyScreen.SetActive(false);
        startLevelButton.gameObject.SetActive(false);
        chooseGangMenuScreenGameObj.SetActive(false);
        chooseYourFighters.SetActive(false);
        chooseGangScreen.SetActive(false);
        trainingCamp.SetActive(false);
        socialButtons.SetActive(false);
        spinWheel.SetActive(false);
        chooseYourGang.SetActive(false);
        infextationTextGO.SetActive(false);
        earnButton.gameObject.SetActive(false);


        currentScreen = screen;

        // Clearing here leaves at most one back action per screen; the Start screen ends up with
        // none.
        backButton.onClick.RemoveAllListeners();

        // Back goes from ChooseMenu to GangMenu, from BuyAmmoFromChooseMenu to ChooseMenu, from
        // BuyAmmo to ChooseLevelOnMap, from TrainArmy to ChooseMenu, from
        // TrainArmyFromChooseArmyMenu to BuyAmmo, from GangMenu to Start, and from
        // ChooseLevelOnMap to ChooseMenu.
        switch (screen)
        {
            case MenuScreen.Start:
                startButton.gameObject.SetActive(true);
                socialButtons.SetActive(true);
                break;
            case MenuScreen.ChooseMenu:
                topMenuContainer.gameObject.SetActive(true);
                chooseGangMenuScreenGameObj.SetActive(true);

                // Replaces the pictures only when the current gang provides sprites; otherwise the
                // earlier override stays.
                SetGangImages(chooseArmyImage, chooseLevelImage);

                backButton.onClick.AddListener(() =>
                {
                    ChooseScreen(MenuScreen.GangMenu);
                }
                );
                break;
            // Shows the same panels as BuyAmmo; only the back target differs (choose menu here,
            // map there).
            case MenuScreen.BuyAmmoFromChooseMenu:

                topMenuContainer.gameObject.SetActive(true);
                earnButton.gameObject.SetActive(true);
                spinWheel.gameObject.SetActive(true);

                moneyGameObj.SetActive(true);
                chooseArmyScreen.SetActive(true);
                startLevelButton.gameObject.SetActive(true);
                chooseYourFighters.SetActive(true);
                backButton.onClick.AddListener(() => ChooseScreen(MenuScreen.ChooseMenu));
                break;
            case MenuScreen.BuyAmmo:
                topMenuContainer.gameObject.SetActive(true);
                earnButton.gameObject.SetActive(true);
                spinWheel.gameObject.SetActive(true);

                moneyGameObj.SetActive(true);
                chooseArmyScreen.SetActive(true);
                startLevelButton.gameObject.SetActive(true);
                chooseYourFighters.SetActive(true);
                backButton.onClick.AddListener(() => ChooseScreen(MenuScreen.ChooseLevelOnMap));
                break;
            case MenuScreen.TrainArmy:
                // Refreshes the upgrade data before the training screen is shown.
                upgradeController.FillUpgradeInfo();
                topMenuContainer.gameObject.SetActive(true);
                moneyGameObj.SetActive(true);
                trainArmyScreen.SetActive(true);
                trainingCamp.SetActive(true);
                earnButton.gameObject.SetActive(true);
                spinWheel.gameObject.SetActive(true);

                backButton.onClick.AddListener(() => ChooseScreen(MenuScreen.ChooseMenu));
                break;
            // Shows the same panels as TrainArmy, but back returns to the ammo screen.
            case MenuScreen.TrainArmyFromChooseArmyMenu:
                upgradeController.FillUpgradeInfo();
                topMenuContainer.gameObject.SetActive(true);
                moneyGameObj.SetActive(true);
                trainArmyScreen.SetActive(true);
                trainingCamp.SetActive(true);
                earnButton.gameObject.SetActive(true);
                spinWheel.gameObject.SetActive(true);
                backButton.onClick.AddListener(() => ChooseScreen(MenuScreen.BuyAmmo));
                break;
            case MenuScreen.GangMenu:
                topMenuContainer.gameObject.SetActive(true);
                chooseGangScreen.SetActive(true);
                chooseYourGang.SetActive(true);
                moneyGameObj.SetActive(true);
                earnButton.gameObject.SetActive(true);
                spinWheel.gameObject.SetActive(true);

                backButton.onClick.AddListener(() => ChooseScreen(MenuScreen.Start));
                break;
            case MenuScreen.ChooseLevelOnMap:
                topMenuContainer.gameObject.SetActive(true);
                chooseLevelScreen.SetActive(true);
                moneyGameObj.SetActive(true);
                earnButton.gameObject.SetActive(true);
                spinWheel.gameObject.SetActive(true);
                infextationTextGO.SetActive(true);
                backButton.onClick.AddListener(() => ChooseScreen(MenuScreen.ChooseMenu));
                break;
        }
    }

    /// <summary>
    /// The parameters shadow the fields of the same name; the only call passes those fields in
    /// matching order. Nothing changes when there is no current gang.
    /// </summary>
    void SetGangImages(Image chooseArmyImage, Image chooseLevelImage)
    {
        if (GameDataContainer.instance.currentGang != null)
        {
            if (GameDataContainer.instance.currentGang.chooseArmyIcon != null)
            {
                chooseArmyImage.overrideSprite = GameDataContainer.instance.currentGang.chooseArmyIcon;
            }

            if (GameDataContainer.instance.currentGang.chooseLevelIcon != null)
            {
                chooseLevelImage.overrideSprite = GameDataContainer.instance.currentGang.chooseLevelIcon;
            }
        }
    }
    #endregion
}
