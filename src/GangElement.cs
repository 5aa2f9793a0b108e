/*
 * Holds one gang slot's UI references plus the GangType that the buy handler uses for lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class GangElement : MonoBehaviour
{
    public GangType gangType; 
    public Image gangImage;
    public Text gangName;
    public Button chooseGangButton;
    public Button buyGangButton;
    public Text moneyPriceText;
    public Image lockImage;
}
