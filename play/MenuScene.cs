// The menu scene as the Unity editor would hold it, built in code: the controllers on objects
// that are always active, the screens that MenuController switches, and the prefabs of the
// gang, upgrade and ammo rows.
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using VALRABEX.Plugins.DailyReward;
using static Play.Ui;

namespace Play
{
    static class MenuScene
    {
        public static void Build(GameAssets assets)
        {
            // The data container and its SaveDataContainer sit on the same object. The timers
            // field gets an empty array rather than null.
            GameObject data = new GameObject("GameData");
            GameDataContainer container = data.AddComponent<GameDataContainer>();
            container.textData = assets.textData;
            container.balanceData = assets.balance;
            container.gangsData = assets.gangs;
            container.zombieGang = assets.zombieGang;
            container.timers = new Timer[0];
            container.saveData = data.AddComponent<SaveDataContainer>();

            AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
            audio.source = Add<AudioSource>("source", audio.transform);
            audio.source2 = Add<AudioSource>("source2", audio.transform);
            audio.clips = assets.clips;

            // Canvas is a plain node, with the RectTransform that Node always adds. Nearly all the
            // menu UI hangs from it.
            Transform canvas = Node("Canvas", null).transform;
            var menu = new GameObject("MenuController").AddComponent<MenuController>();

            // Start screen
            menu.startButton = Button("startButton", canvas);
            menu.socialButtons = Node("socialButtons", canvas);
            URLButton freeGames = Add<URLButton>("FreeGames", menu.socialButtons.transform);
            // The URL buttons are wired here, in code, by adding a listener to each one's onClick.
            freeGames.gameObject.AddComponent<Button>().onClick.AddListener(freeGames.FreeGamesBtn);
            URLButton rateUs = Add<URLButton>("RateUs", menu.socialButtons.transform);
            rateUs.gameObject.AddComponent<Button>().onClick.AddListener(rateUs.RateUs);

            // Top menu, gold and titles
            menu.topMenuContainer = Node("topMenuContainer", canvas);
            menu.backButton = Button("backButton", menu.topMenuContainer.transform);
            menu.earnButton = Button("earnButton", menu.topMenuContainer.transform);
            // The AdChecker sits on an image under the earn button.
            Image("adIndicator", menu.earnButton.transform).gameObject.AddComponent<AdChecker>();
            menu.spinWheel = Image("spinWheel", menu.topMenuContainer.transform).gameObject;
            menu.moneyGameObj = Node("moneyGameObj", canvas);
            // This one Text is handed to both GangController and UpgradeController, so both write
            // the same gold label.
            Text gold = Label("GoldText", menu.moneyGameObj.transform, "0");
            menu.chooseYourGang = Label("chooseYourGang", canvas, "CHOOSE YOUR GANG").gameObject;
            menu.chooseYourFighters = Label("chooseYourFighters", canvas, "CHOOSE YOUR FIGHTERS").gameObject;
            menu.infextationTextGO = Label("infextationTextGO", canvas, "ZOMBIE INFESTATION").gameObject;
            menu.trainingCamp = Label("trainingCamp", canvas, "TRAINING CAMP").gameObject;

            // Gang menu
            menu.chooseGangScreen = Node("chooseGangScreen", canvas, false);
            // The controllers live on root objects of their own, not under their screens, so
            // hiding a screen does not deactivate its controller.
            var gangs = new GameObject("GangController").AddComponent<GangController>();
            gangs.gangContainer = Node("gangContainer", menu.chooseGangScreen.transform);
            gangs.gangContainer.AddComponent<GameObjectEnableListener>();
            gangs.gangElementPrefab = GangElementPrefab();
            gangs.slotImage = GameAssets.Blank("slot");
            gangs.goldText = gold;

            // Choose menu: map, training camp and the sudden outbreak
            menu.chooseGangMenuScreenGameObj = Node("chooseGangMenuScreenGameObj", canvas, false);
            Transform choose = menu.chooseGangMenuScreenGameObj.transform;
            menu.chooseLevelImage = Image("chooseLevelImage", choose);
            menu.chooseArmyImage = Image("chooseArmyImage", choose);
            menu.chooseToGoToMapScreenButton = Button("chooseToGoToMapScreenButton", choose);
            menu.chooseToGoTrainingRoom = Button("chooseToGoTrainingRoom", choose);
            var outbreak = new GameObject("SuddenOutbreak").AddComponent<SuddenOutbreak>();
            // The same Button is held by the menu and by SuddenOutbreak.
            menu.chooseSuddenOutBreakModeButton = outbreak.suddenOutbreakButton = Button("suddenOutbreakButton", choose);
            outbreak.timerText = Label("timerText", outbreak.suddenOutbreakButton.transform);
            outbreak.rewardText = Label("rewardText", outbreak.suddenOutbreakButton.transform);
            // The outbreak's timer choices are 30, 45 and 60.
            outbreak.randomTimers = new[] { 30f, 45f, 60f };

            // Territory map
            menu.chooseLevelScreen = Node("chooseLevelScreen", canvas, false);
            var map = new GameObject("MapLevelsController").AddComponent<MapLevelsController>();
            map.menu = menu;
            // This enable listener sits on the level screen object itself, while the gang menu's
            // listener sits on its container.
            map.enableLevelsListener = menu.chooseLevelScreen.AddComponent<GameObjectEnableListener>();
            map.levelsContainer = Node("levelContainer", menu.chooseLevelScreen.transform);
            // This cast holds because Node creates every object with a RectTransform.
            menu.levelContainer = (RectTransform)map.levelsContainer.transform;
            // Ten territories are built in place under the container. A separate LevelElement,
            // outside the canvas, becomes the prefab. levelsPerScreen is set equal to that same
            // count.
            map.levels = new LevelElement[GameAssets.LevelCount];
            for (int i = 0; i < map.levels.Length; i++)
                map.levels[i] = Territory("Territory" + (i + 1), map.levelsContainer.transform);
            LevelElement levelPrefab = Territory("LevelElement", null);
            Host.MakePrefab(levelPrefab.gameObject);
            menu.levelElementPrefab = levelPrefab.gameObject;
            menu.levelsPerScreen = GameAssets.LevelCount;
            menu.nextLevelsButton = Button("nextLevelsButton", menu.chooseLevelScreen.transform);
            menu.previousLevelsButton = Button("previousLevelsButton", menu.chooseLevelScreen.transform);

            // Buy ammo screen, where the level starts
            menu.chooseArmyScreen = Node("chooseArmyScreen", canvas, false);
            var ammo = new GameObject("BuyAmmoController").AddComponent<BuyAmmoController>();
            ammo.enableAmmoListener = menu.chooseArmyScreen.AddComponent<GameObjectEnableListener>();
            ammo.buyAmmoElementContainer = Node("buyAmmoElementContainer", menu.chooseArmyScreen.transform).transform;
            ammo.ammoBuyElementPrefab = AmmoRowPrefab();
            // The start button hangs from the canvas, not from chooseArmyScreen, so it begins
            // active. Label has no active parameter, so the loading screen is hidden afterwards
            // with SetActive(false).
            menu.startLevelButton = Button("startLevelButton", canvas);
            menu.loadingScreen = Label("loadingScreen", canvas, "LOADING...").gameObject;
            menu.loadingScreen.SetActive(false);

            // Training camp
            menu.trainArmyScreen = Node("trainArmyScreen", canvas, false);
            var upgrades = new GameObject("UpgradeController").AddComponent<UpgradeController>();
            upgrades.upgradeContainer = Node("upgradeContainer", menu.trainArmyScreen.transform);
            upgrades.playerUpgradePrefab = UnitRowPrefab("PlayerUpgrade");
            upgrades.unitUpgradePrefab = UnitRowPrefab("UnitUpgrade");
            // The separator is built with no parent before it becomes a prefab.
            upgrades.separatorObject = Node("Separator", null);
            Host.MakePrefab(upgrades.separatorObject);
            upgrades.weaponElementPrefab = WeaponRowPrefab();
            upgrades.goldText = gold;
            upgrades.lockAvatar = GameAssets.Blank("lock");
            // Twelve row positions run down in steps of 120: i = 0 gives y 0 and i = 11 gives y
            // -1320. z is 0.
            upgrades.objectPositions = new Vector3[12];
            for (int i = 0; i < upgrades.objectPositions.Length; i++)
                upgrades.objectPositions[i] = new Vector3(0, -120 * i);
            menu.upgradeController = upgrades;
            menu.chooseOppenentMenuController = new GameObject("ChooseOppenentMenu").AddComponent<ChooseOppenentMenu>();

            menu.areUSureGameObj = Node("areUSureGameObj", canvas, false);
            menu.yesImSure = Button("yesImSure", menu.areUSureGameObj.transform);
            menu.notSure = Button("notSure", menu.areUSureGameObj.transform);

            // Daily reward
            DailyRewardScript daily = new GameObject("DailyRewardScript").AddComponent<DailyRewardScript>();
            // The handler's object stays active, while its panel and debug panel start hidden.
            DailyRewardUIHandler panel = daily.dailyRewardUIHandler = Add<DailyRewardUIHandler>("dailyRewardUIHandler", canvas);
            panel.panel = Node("panel", panel.transform, false);
            panel.dayText = Label("dayText", panel.panel.transform);
            panel.rewardText = Label("rewardText", panel.panel.transform);
            panel.claimButton = Button("claimButton", panel.panel.transform);
            panel.debugPanel = Node("debugPanel", panel.transform, false);
        }

        static GameObject GangElementPrefab()
        {
            GangElement e = Add<GangElement>("GangElement", null);
            e.gangImage = Image("gangImage", e.transform);
            e.lockImage = Image("lockImage", e.transform);
            e.gangName = Label("gangName", e.transform);
            e.chooseGangButton = Button("chooseGangButton", e.transform);
            e.buyGangButton = Button("buyGangButton", e.transform);
            // The price label is a child of the buy button, not of the row.
            e.moneyPriceText = Label("moneyPriceText", e.buyGangButton.transform);
            Host.MakePrefab(e.gameObject);
            return e.gameObject;
        }

        /// <summary>
        /// Territory is used both for the ten in-scene elements and for the prefab. Only the caller
        /// makes the prefab, and element points back to the element's own object.
        /// </summary>
        static LevelElement Territory(string name, Transform parent)
        {
            LevelElement e = Add<LevelElement>(name, parent);
            e.element = e.gameObject;
            e.yourTerritoryBack = Image("yourTerritoryBack", e.transform);
            e.yourTerritoryImage = Image("yourTerritoryImage", e.transform);
            e.yourTerritoryButton = Button("yourTerritoryButton", e.transform);
            e.zombieTerritroyButton = Button("zombieTerritroyButton", e.transform);
            e.moneyText = Label("moneyText", e.transform);
            e.revenueAmount = Node("revenueAmount", e.transform);
            e.revenueText = Label("revenueText", e.revenueAmount.transform);
            return e;
        }

        static GameObject AmmoRowPrefab()
        {
            BuyAmmoElement e = Add<BuyAmmoElement>("BuyAmmoElement", null);
            e.weaponName = Label("weaponName", e.transform);
            e.weaponAvatar = Image("weaponAvatar", e.transform);
            e.ammoCountText = Label("ammoCountText", e.transform);
            e.ammoIncrementText = Label("ammoIncrementText", e.transform);
            e.currentDamage = Label("currentDamage", e.transform);
            e.buyAmmoButton = Button("buyAmmoButton", e.transform);
            e.buyAmmoText = Label("buyAmmoText", e.buyAmmoButton.transform);
            Host.MakePrefab(e.gameObject);
            return e.gameObject;
        }

        static GameObject UnitRowPrefab(string name)
        {
            // The player row and the unit row share this layout, and only the root name differs.
            // Each stat has a value label, an increment label, a cost label and a buy button, all
            // grouped under characteristicksRef.
            UpgradeUnitElement e = Add<UpgradeUnitElement>(name, null);
            e.avatar = Image("avatar", e.transform);
            e.unitName = Label("unitName", e.transform);
            e.characteristicksRef = Node("characteristicksRef", e.transform);
            Transform stats = e.characteristicksRef.transform;
            e.damageParameterText = Label("damageParameterText", stats);
            e.damageIncrementText = Label("damageIncrementText", stats);
            e.damageCostText = Label("damageCostText", stats);
            e.damageParameterBuyButton = Button("damageParameterBuyButton", stats);
            e.hpParameterText = Label("hpParameterText", stats);
            e.hpIncrementText = Label("hpIncrementText", stats);
            e.hpCostText = Label("hpCostText", stats);
            e.hpParameterBuyButton = Button("hpParameterBuyButton", stats);
            e.fireRateParameterText = Label("fireRateParameterText", stats);
            e.fireRateIncrementText = Label("fireRateIncrementText", stats);
            e.fireRateCostText = Label("fireRateCostText", stats);
            e.fireRateParameterBuyButton = Button("fireRateParameterBuyButton", stats);
            e.buyUnitGameobject = Node("buyUnitGameobject", e.transform);
            e.buyUnitText = Label("buyUnitText", e.buyUnitGameobject.transform);
            e.buyUnitButton = Button("buyUnitButton", e.buyUnitGameobject.transform);
            Host.MakePrefab(e.gameObject);
            return e.gameObject;
        }

        static GameObject WeaponRowPrefab()
        {
            UpgradeWeaponElement e = Add<UpgradeWeaponElement>("UpgradeWeaponElement", null);
            e.weaponName = Label("weaponName", e.transform);
            e.weaponImage = Image("weaponImage", e.transform);
            e.currentDamage = Label("currentDamage", e.transform);
            e.incrementDamage = Label("incrementDamage", e.transform);
            e.upgradeDamageButton = Button("upgradeDamageButton", e.transform);
            e.upgradePriceText = Label("upgradePriceText", e.upgradeDamageButton.transform);
            Host.MakePrefab(e.gameObject);
            return e.gameObject;
        }
    }
}
