/*
 * UI references for one weapon row: name, image, damage, increment, upgrade button and price.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeWeaponElement : MonoBehaviour {

	public Text weaponName;

	public Image weaponImage;
	public Text currentDamage;
	public Text incrementDamage;

	public Button upgradeDamageButton;

	public Text upgradePriceText;
}
