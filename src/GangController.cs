/*
 * Rebuilds the gang selection grid each time gangContainer is enabled. The listener on that
 * container calls SetUpGangContainer, which refreshes the gold label, destroys the old rows and
 * instantiates one GangElement per entry in gangsData. Bought gangs are drawn opaque, with their
 * name and a clickable choose button. Gangs not yet bought are dimmed and locked, and show a buy
 * button that is enabled only when gold covers the price. Choosing a gang sets it as current and
 * opens the choose menu; buying one marks it bought, charges gold, rebuilds the grid and saves.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GangController : MonoBehaviour
{
    [Header("Меню выбора банды")]
    public GameObject gangContainer;
    public GameObject gangElementPrefab;
    public Sprite slotImage;

    public Text goldText;

    MenuController menu;

    GameObject[] gangElementGamoobjects;
    GameObjectEnableListener gangEnableListener;

    void Start()
    {
        menu = FindObjectOfType<MenuController>();

        // Expects a GameObjectEnableListener on gangContainer itself.
        gangEnableListener = gangContainer.GetComponent<GameObjectEnableListener>();
        gangEnableListener.Enabled += SetUpGangContainer;
    }

    private void OnDestroy()
    {
        // Removes the handler so the listener stops calling into this destroyed controller.
        gangEnableListener.Enabled -= SetUpGangContainer;
    }

    void SetUpGangContainer()
    {
        RefreshGoldView();
        RemoveGangElements();
        SetupChooseGangButtons();
    }

    void RefreshGoldView()
    {
        goldText.text = GameDataContainer.instance.Gold.ToString();
    }

    /// <summary>
    /// Destroys the rows from the previous build; the array is replaced in SetupChooseGangButtons,
    /// and Destroy completes at the end of the frame.
    /// </summary>
    void RemoveGangElements()
    {
        if (gangElementGamoobjects != null && gangElementGamoobjects.Length > 0)
        {
            for (int i = 0; i < gangElementGamoobjects.Length; i++)
            {
                Destroy(gangElementGamoobjects[i]);
            }
        }
    }

    void SetupChooseGangButtons()
    {
        gangElementGamoobjects = new GameObject[GameDataContainer.instance.gangsData.Length];

        var gangs = GameDataContainer.instance.gangsData;

        for (int i = 0; i < gangs.Length; i++)
        {
            GameObject g = Instantiate(gangElementPrefab, gangContainer.transform);
            gangElementGamoobjects[i] = g;

            g.GetComponent<RectTransform>().localScale = Vector3.one;

            GangElement gangElement = g.GetComponent<GangElement>();

            gangElement.gangImage.overrideSprite = gangs[i].gangIcon;
            // Gangs not yet bought are drawn at half alpha.
            gangElement.gangImage.color = gangs[i].bought ? Color.white : new Color(1,1,1,0.5f);
            gangElement.lockImage.gameObject.SetActive(gangs[i].bought ? false : true);
            gangElement.gangName.gameObject.SetActive(gangs[i].bought ? true : false);
            gangElement.gangName.text = gangs[i].gangName;
            // Stored on the element so the buy handler can find the gang by type.
            gangElement.gangType = gangs[i].gangType;

            // A per-row copy for the choose closure.
            int index = i;

            // Elements from index 4 onward get their image, name and buy button moved to x 125;
            // with six gangs, for example, indices 4 and 5 are moved.
            if (i > 3)
            {
                gangElement.gangImage.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(125, 0);
                gangElement.gangName.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(125, -142);
                gangElement.buyGangButton.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(125, -162);
            }

            gangElement.chooseGangButton.interactable = gangs[i].bought ? true : false;
            gangElement.chooseGangButton.onClick.AddListener(delegate
            {
                var previousGang = GameDataContainer.instance.currentGang;
                GameDataContainer.instance.currentGang = gangs[index];
                // A new timer array, sized to the gang's level count, is made when a different
                // gang is picked or when no timers exist yet. Picking the same gang again keeps
                // the existing timers.
                if (gangs[index] != previousGang || GameDataContainer.instance.timers == null || GameDataContainer.instance.timers.Length == 0)
                {
                    GameDataContainer.instance.timers = new Timer[GameDataContainer.instance.currentGang.levels.levels.Length];
                }
                menu.ChooseScreen(MenuController.MenuScreen.ChooseMenu);
            }
            );

            gangElement.buyGangButton.gameObject.SetActive(gangs[i].bought ? false : true);
            gangElement.buyGangButton.interactable = gangs[i].price <= GameDataContainer.instance.Gold ? true : false;
            gangElement.buyGangButton.onClick.AddListener(delegate
            {
                // Looks up the gang by the type copied into the element, not by index; if two
                // gangs share a type, the first one is the one marked and charged.
                var gang = GameDataContainer.instance.gangsData.FirstOrDefault(data => data.gangType == gangElement.gangType);
                gang.bought = true;
                GameDataContainer.instance.Gold -= gang.price;
                // Gold has already been reduced, so the rebuilt buy buttons check against the new
                // balance; saving follows the rebuild.
                SetUpGangContainer();
                GameDataContainer.instance.saveData.Save();
            }
            );

            gangElement.moneyPriceText.text = gangs[i].price.ToString();
        }
    }
}
