/*
 * Drives the territory map for the current gang. Each time the map's listener is enabled, it may
 * hand the first territory back to the zombies. It then sets every LevelElement to its conquered
 * or zombie state, pairs each level with a Timer, and restarts a coroutine that refreshes earned
 * money and timer fill once per second while levelsContainer stays active. Clicking a conquered
 * territory moves its earned money into gold; clicking a zombie territory picks that level for a
 * normal attack and opens the ammo screen. The levels array, levelStatusData and
 * GameDataContainer.timers are indexed together, so levelStatusData and timers need at least as
 * many entries as levels.
 */
using DG.Tweening;
using System.Collections;
using System.Linq;
using UnityEngine;

public class MapLevelsController : MonoBehaviour
{
    public GameObject levelsContainer;

    public LevelElement[] levels;

    public MenuController menu;
    public GameObjectEnableListener enableLevelsListener;

    Timer[] timers;

    void Start()
    {
       // Read once here; SetLevelsState reads it again, because GangController replaces the array
       // when a different gang is chosen.
       timers = GameDataContainer.instance.timers;

        enableLevelsListener.Enabled += () =>
        {
            // A length mismatch is only logged, and only in development builds; setup continues
            // either way.
            if(Debug.isDebugBuild && levels.Length != GameDataContainer.instance.currentGang.levelStatusData.Length)
            {
                Debug.LogError("Не совпадает массив уровней и данных о них");
            }

            ZombiesWinBackTerritory();
            SetLevelsState(levels);
            //Set Coroutine for refreshing Revenue and earned money
            StopAllCoroutines();
            StartCoroutine(RefreshMoneyInfo());
        };
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Counts conquered territories. With more than 9 of them, the first status entry is set to not
    /// conquered in about half of calls. With 9 conquered nothing happens; with 10, the first
    /// territory may flip.
    /// </summary>
    void ZombiesWinBackTerritory()
    {
        var countConquered = 0;
        for (int i = 0; i < GameDataContainer.instance.currentGang.levelStatusData.Length; i++)
        {
            if(GameDataContainer.instance.currentGang.levelStatusData[i].conquered)
            {
                countConquered++;
            }
        }

        if(countConquered > 9)
        {
            var level = GameDataContainer.instance.currentGang.levelStatusData.FirstOrDefault();
            if (level != null && UnityEngine.Random.value > 0.5f)
            {
                level.conquered = false;
            }
        }
    }

    IEnumerator RefreshMoneyInfo()
    {
        // Waits one frame, then ticks once a second, reusing a single WaitForSeconds; the loop
        // ends once levelsContainer is inactive in the hierarchy.
        yield return null;
        var wfs = new WaitForSeconds(1f);

        while (levelsContainer.activeInHierarchy)
        {
            yield return wfs;
            RefreshMoneyTexts();
        }
    }

    void RefreshMoneyTexts()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            int moneyCount = GameDataContainer.instance.currentGang.levelStatusData[i].earnedMoney;
            levels[i].moneyText.text = moneyCount.ToString();
            // The territory image fill comes from the timer paired with this level in
            // SetLevelsState.
            levels[i].yourTerritoryImage.fillAmount = timers[i].GetReadyStatusInPercents();
        }
    }

    void SetLevelsState(LevelElement[] levels)
    {
        // Read again, because the timer array may have been replaced since Start.
        timers = GameDataContainer.instance.timers;

        for (int i = 0; i < levels.Length; i++)
        {
            var conquered = GameDataContainer.instance.currentGang.levelStatusData[i].conquered;

            levels[i].yourTerritoryButton.gameObject.SetActive(conquered);
            levels[i].zombieTerritroyButton.gameObject.SetActive(!conquered);
            levels[i].moneyText.gameObject.SetActive(conquered);
            levels[i].revenueAmount.SetActive(conquered);
            levels[i].yourTerritoryImage.gameObject.SetActive(conquered);
            levels[i].yourTerritoryBack.gameObject.SetActive(conquered);

            levels[i].revenueText.text = GameDataContainer.instance.currentGang.levels.levels[i].revenue.ToString();

            // A timer is created only when it is missing or bound to a different status object, so
            // a level's existing timer keeps its progress across visits to the map.
            if (timers[i] == null || timers[i].levelStatus != GameDataContainer.instance.currentGang.levelStatusData[i])
            {
                timers[i] = new Timer();
            }

            timers[i].levelInfo = GameDataContainer.instance.currentGang.levels.levels[i];
            timers[i].levelStatus = GameDataContainer.instance.currentGang.levelStatusData[i];
            
            // These buttons persist across enables, so old handlers are cleared before new ones
            // are added.
            levels[i].yourTerritoryButton.onClick.RemoveAllListeners();
            levels[i].zombieTerritroyButton.onClick.RemoveAllListeners();

            int index = i;

            if (conquered)
            {
                levels[i].yourTerritoryButton.onClick.AddListener(delegate
                {
                    // A click with no earned money does nothing. Otherwise the icon and its
                    // backdrop scale to 1.5 and back over 0.3 s each, the money moves into gold,
                    // and the level's total is reset to zero.
                    if(GameDataContainer.instance.currentGang.levelStatusData[index].earnedMoney > 0)
                    {
                        levels[index].yourTerritoryImage.transform.DOScale(1.5f, 0.3f).OnComplete(() => levels[index].yourTerritoryImage.transform.DOScale(1f, 0.3f));
                        levels[index].yourTerritoryBack.transform.DOScale(1.5f, 0.3f).OnComplete(() => levels[index].yourTerritoryBack.transform.DOScale(1f, 0.3f));

                        GameDataContainer.instance.Gold += GameDataContainer.instance.currentGang.levelStatusData[index].earnedMoney;
                        GameDataContainer.instance.currentGang.levelStatusData[index].earnedMoney = 0;

                        AudioManager.instance.PlaySound("coins");
                        RefreshMoneyTexts();
                    }
                }
                );
            }
            else
            {
                levels[i].zombieTerritroyButton.onClick.AddListener(delegate
                {
                    // Clears outbreak mode, so StartLevel uses this map choice instead of the
                    // stored outbreak level.
                    GameDataContainer.instance.suddenOutbreakMode = false;
                    menu.levelToLoad = GameDataContainer.instance.currentGang.levels.levels[index];
                    menu.ChooseScreen(MenuController.MenuScreen.BuyAmmo);
                }
                );
            }
        }

        // Fills in the texts and fills now, instead of waiting a second for the coroutine.
        RefreshMoneyTexts();
    }
}
