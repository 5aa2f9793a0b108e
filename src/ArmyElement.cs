/*
 * Holds UI references for one army unit row: name, avatar, stats, unit cost, buttons to change the
 * unit count, and the current count text. It has no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArmyElement : MonoBehaviour
{
    public Text nameText;
    public Image avatar;
    public Button avatarButton;

    public Text damageText;
    public Text hpText;
    public Text fireRateText;
    public Text unitCostText;

    public Button setLessUnitsButton;
    public Button setMoreUnitsButton;

    public Text currentUnitsCountText;
}
