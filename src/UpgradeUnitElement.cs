/*
 * Holds the UI references of one bot row, assigned in the inspector and written by the upgrade
 * screen. Each stat has a value text, increment text, buy button and cost label. A separate panel
 * is shown while the unit is unbought.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeUnitElement : MonoBehaviour {

	public Image avatar;
	public Text unitName;

	public GameObject characteristicksRef;

	[Space(10)]
	public Text damageParameterText;
	public Text hpParameterText;
	public Text fireRateParameterText;

	[Space(10)]
	public Text damageIncrementText;
	public Text hpIncrementText;
	public Text fireRateIncrementText;

	[Space(10)]
	public Button damageParameterBuyButton;
	public Button hpParameterBuyButton;
	public Button fireRateParameterBuyButton;

	[Space(10)]
	public Text damageCostText;
	public Text hpCostText;
	public Text fireRateCostText;

	[Space(10)]
	public GameObject buyUnitGameobject;
	public Text buyUnitText;
	public Button buyUnitButton;
}
