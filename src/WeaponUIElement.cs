/*
 * Groups the button, ammo text and background image for one weapon type.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponUIElement : MonoBehaviour
{
    public WeaponType type;
    public Button chooseButton;
    public Text ammoText;
    public Image backImage;
}
