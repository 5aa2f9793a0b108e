/*
 * Holds the UI references for one ammo shop row that BuyAmmoController fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyAmmoElement : MonoBehaviour
{
    public Text weaponName;
    public Image weaponAvatar;
    public Text ammoCountText;
    public Text ammoIncrementText;
    public Button buyAmmoButton;
    public Text buyAmmoText;
    public Text currentDamage;
}
