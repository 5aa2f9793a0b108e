/*
 * Holds one map territory's UI references, covering both the conquered view and the zombie-held
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelElement : MonoBehaviour
{
    public GameObject element;
    public Image yourTerritoryBack;
    public Button yourTerritoryButton;
    public Button zombieTerritroyButton;
    public Text moneyText;
    public Text revenueText;
    public GameObject revenueAmount;
    public Image yourTerritoryImage;
}
