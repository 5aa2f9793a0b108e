/*
 * Builds the upgrade screen under upgradeContainer. FillUpgradeInfo destroys previously spawned
 * rows, then spawns one row per bot, a separator and one row per weapon, placing each at the next
 * entry of objectPositions. Every buy handler deducts gold from GameDataContainer, raises the
 * matching level, saves, and calls FillUpgradeInfo again. That rebuild refreshes all costs and
 * button states. GoldChanged is subscribed once per enable and dropped in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeController : MonoBehaviour {

	public GameObject upgradeContainer;

	public GameObject playerUpgradePrefab;
	public GameObject unitUpgradePrefab;
	public GameObject separatorObject;
	public GameObject weaponElementPrefab;

	public Text goldText;

	/// <summary>
	/// Rows and the separator spawned by the last fill; RemoveUpgradeInfo destroys them before the
	/// next fill.
	/// </summary>
	private List<GameObject> upgradeElements;

	public Sprite lockAvatar;

	/// <summary>
	/// Guards against subscribing ChangeGoldText repeatedly, since FillUpgradeInfo runs after every
	/// purchase; OnDisable resets it.
	/// </summary>
	private bool goldChangeSubscribed;

	/// <summary>
	/// Slots are consumed in spawn order: bots, then the separator, then weapons. It needs at least
	/// bots + 1 + weapons entries, or indexing throws.
	/// </summary>
	public Vector3[] objectPositions;

	/// <summary>
	/// Next unused slot in objectPositions, reset to zero at the start of each fill.
	/// </summary>
	private int currentIndexPosition;

	public void FillUpgradeInfo()
	{
		currentIndexPosition = 0;

		// Runs first so that a rebuild started from a button click replaces the old rows instead
		// of stacking new ones on top.
		RemoveUpgradeInfo();

		upgradeElements = new List<GameObject>();

		Debug.Log("Now I filling upgrade info");

		UpgradeGameData.BotUnit[] botsData = GameDataContainer.instance.currentGang.bots;
		WeaponData[] weaponsData = GameDataContainer.instance.currentGang.weaponData;

		Debug.Log(goldChangeSubscribed);
		if(!goldChangeSubscribed)
		{
			GameDataContainer.instance.GoldChanged += ChangeGoldText;
			goldChangeSubscribed = true;
		}

		// This call order decides which objectPositions slot each row receives.
		DrawBotsUpgrade(botsData);
		DrawSeparator();
		DrawWeaonsUpgrade(weaponsData);
	}

	void DrawWeaonsUpgrade(WeaponData[] weapons)
	{
		for(int i = 0; i < weapons.Length; i ++)
		{
			GameObject newUpgradeObject = Instantiate(weaponElementPrefab, upgradeContainer.transform);
			upgradeElements.Add(newUpgradeObject);
			newUpgradeObject.GetComponent<RectTransform>().localScale = Vector3.one;
			newUpgradeObject.GetComponent<RectTransform>().localPosition = objectPositions[currentIndexPosition ++];

			UpgradeWeaponElement upgradeComponent = newUpgradeObject.GetComponent<UpgradeWeaponElement>();

			//install values
			upgradeComponent.weaponName.text = weapons[i].weaponName;
			upgradeComponent.weaponImage.overrideSprite = weapons[i].avatar;

			upgradeComponent.currentDamage.text = weapons[i].GetDamage().ToString();
			upgradeComponent.incrementDamage.text = "+" + weapons[i].increaseDamagePerOneUpgrade.ToString();

			upgradeComponent.upgradePriceText.text = weapons[i].GetPrice().ToString();

			// Copied into a local so each lambda captures its own index; the for-loop variable is
			// shared across iterations.
			int unitIndex = i;


			// Reflects gold at build time only; the rebuild after each purchase recomputes it.
			upgradeComponent.upgradeDamageButton.interactable = GameDataContainer.instance.Gold >= weapons[i].GetPrice();

			upgradeComponent.upgradeDamageButton.onClick.AddListener(()=>
				{
					// Re-reads the weapon from the current gang when clicked rather than using the
					// array passed in.
					WeaponData weapData = GameDataContainer.instance.currentGang.weaponData[unitIndex];

					//can be upgraded
					GameDataContainer.instance.Gold -= weapData.GetPrice();
					weapData.weaponInfo.damageUpgrade ++;

					GameDataContainer.instance.saveData.Save();
					// Rebuilds the whole panel from inside this handler, destroying the row that
					// holds this button.
					FillUpgradeInfo();
				});
		}
	}

	void DrawSeparator()
	{
		GameObject newSeparator = Instantiate(separatorObject, upgradeContainer.transform);
		newSeparator.GetComponent<RectTransform>().localPosition = objectPositions[currentIndexPosition ++];
		upgradeElements.Add(newSeparator);
	}

	void DrawBotsUpgrade(UpgradeGameData.BotUnit[] data)
	{
		for(int i = 0; i < data.Length; i ++)
		{
			
			// Index 0 of the bots array is treated as the player and uses playerUpgradePrefab;
			// every later index uses unitUpgradePrefab.
			GameObject newUpgradeObject = null;

			//player 
			if(i == 0)
			{
				//player
				newUpgradeObject = Instantiate(playerUpgradePrefab, upgradeContainer.transform);
			}
			else
			{
				//unit
				newUpgradeObject = Instantiate(unitUpgradePrefab, upgradeContainer.transform);

			}

			newUpgradeObject.GetComponent<RectTransform>().localScale = Vector3.one;
			newUpgradeObject.GetComponent<RectTransform>().localPosition = objectPositions[currentIndexPosition ++];

			UpgradeUnitElement unitToUpgrade = newUpgradeObject.GetComponent<UpgradeUnitElement>();
			upgradeElements.Add(newUpgradeObject);

			//get unit data
			UpgradeGameData.BotUnit unitData = data[i];

			unitToUpgrade.unitName.text = unitData.name;

			RefreshUpgradeData(unitToUpgrade, unitData);

			// Suffixes are appended after RefreshUpgradeData has written the numbers, so they must
			// follow that call or be overwritten. The player's damage shows as a percent, and
			// other units' fire rate shows in seconds.
			if(i == 0)
			{
				unitToUpgrade.damageParameterText.text += "%";
				unitToUpgrade.damageIncrementText.text += "%";
			}

			if(i != 0)
			{
				unitToUpgrade.fireRateParameterText.text += " sec";
			}

			RefreshGoldText();

			int unitIndex = i;

			unitToUpgrade.damageParameterBuyButton.onClick.AddListener(()=>
			{
					UpgradeGameData.BotUnit unitdata = GameDataContainer.instance.currentGang.bots[unitIndex];

				// Cost is taken at the current level before the increment below. E.g. base 100,
				// increment 50 at level 2 costs 100 + 50 * 2 = 200, and the level then becomes 3.
				GameDataContainer.instance.Gold -= CalculateCost(unitdata.baseDamageUpgradeCost, 
					unitdata.damageCostIncrement, unitdata.upgrades.damage);
					
					GameDataContainer.instance.currentGang.bots[unitIndex].upgrades.damage ++;
					GameDataContainer.instance.saveData.Save();
					FillUpgradeInfo(); //refresh data
			});

			unitToUpgrade.hpParameterBuyButton.onClick.AddListener(()=>
				{
					UpgradeGameData.BotUnit unitdata = GameDataContainer.instance.currentGang.bots[unitIndex];

					GameDataContainer.instance.Gold -= CalculateCost(unitdata.baseHealthUpgradeCost, 
						unitdata.healthCostIncrement, unitdata.upgrades.health);
					
					GameDataContainer.instance.currentGang.bots[unitIndex].upgrades.health ++;
					GameDataContainer.instance.saveData.Save();
					FillUpgradeInfo(); //refresh data
				});

			unitToUpgrade.fireRateParameterBuyButton.onClick.AddListener(()=>
				{
					UpgradeGameData.BotUnit unitdata = GameDataContainer.instance.currentGang.bots[unitIndex];

					GameDataContainer.instance.Gold -= CalculateCost(unitdata.baseFireRateUpgradeCost, unitdata.fireRateCostIncrement, 
						unitdata.upgrades.fireRate);
					
					GameDataContainer.instance.currentGang.bots[unitIndex].upgrades.fireRate ++;
					GameDataContainer.instance.saveData.Save();
					FillUpgradeInfo(); //refresh data
				});
		}
	
	}

	void RemoveUpgradeInfo()
	{
		// Null on the very first fill, because the list is created only after this call returns.
		if(upgradeElements != null)
		{
			for(int i = 0; i < upgradeElements.Count; i ++)
			{
				// Skips entries Unity already reports as destroyed.
				if(upgradeElements[i] != null)
				{
					Destroy(upgradeElements[i].gameObject);
				}
			}
			upgradeElements.Clear();
		}

		RefreshGoldText();
	}

	void OnDisable()
	{
		goldChangeSubscribed = false;

		// Skips the unsubscribe when no container instance exists anymore.
		if(GameDataContainer.instance != null)
		{
			GameDataContainer.instance.GoldChanged -= ChangeGoldText;
		}
	}

	/// <summary>
	/// GoldChanged handler; it updates only the label, not the buy buttons, which change only on
	/// the next FillUpgradeInfo.
	/// </summary>
	void ChangeGoldText()
	{
		goldText.text = GameDataContainer.instance.Gold.ToString();
	}

	public void RefreshGoldText()
	{
		goldText.text = GameDataContainer.instance.Gold.ToString();
	}

	/// <summary>
	/// Linear cost: base plus increment per level already bought. E.g. base 100 with increment 50
	/// costs 100 at level 0 and 250 at level 3.
	/// </summary>
	static int CalculateCost(int baseCost, int increment, int upgradeLevel)
	{
		return baseCost + increment * upgradeLevel;
	}

	/// <summary>
	/// Writes one bot row's current stats, per-upgrade increments and next costs. Stats follow the
	/// same linear rule as costs, e.g. base damage 10, increment 2, level 3 gives 16.
	/// </summary>
	void RefreshUpgradeData(UpgradeUnitElement unitToUpgrade, UpgradeGameData.BotUnit unitData)
	{
		float damage = unitData.baseDamage + 
			unitData.damageIncrement * unitData.upgrades.damage;

		float health = unitData.baseHealth +
			unitData.healthIncrement * unitData.upgrades.health;

		float fireRate = unitData.baseFireRate + 
			unitData.fireRateIncrement * unitData.upgrades.fireRate;

		int damageCost = CalculateCost(unitData.baseDamageUpgradeCost, unitData.damageCostIncrement, unitData.upgrades.damage);
		int healthCost = CalculateCost(unitData.baseHealthUpgradeCost, unitData.healthCostIncrement, unitData.upgrades.health);
		int fireRateCost = CalculateCost(unitData.baseFireRateUpgradeCost, unitData.fireRateCostIncrement, unitData.upgrades.fireRate);

		unitToUpgrade.damageParameterText.text = damage.ToString();
		unitToUpgrade.hpParameterText.text = health.ToString();
		unitToUpgrade.fireRateParameterText.text = fireRate.ToString();

		unitToUpgrade.damageIncrementText.text = "+" +unitData.damageIncrement.ToString();
		unitToUpgrade.hpIncrementText.text = "+" +unitData.healthIncrement.ToString();
		unitToUpgrade.fireRateIncrementText.text = "+" + unitData.fireRateIncrement.ToString();

		unitToUpgrade.damageCostText.text = damageCost.ToString();
		unitToUpgrade.hpCostText.text = healthCost.ToString();
		unitToUpgrade.fireRateCostText.text = fireRateCost.ToString();

		// The test is >= 0, so an exact balance still allows the purchase.
		if(GameDataContainer.instance.Gold - damageCost >= 0)
		{
			//can be bought
			unitToUpgrade.damageParameterBuyButton.interactable = true;
		}
		else
		{
			//can not be bought
			unitToUpgrade.damageParameterBuyButton.interactable = false;
		}

		if(GameDataContainer.instance.Gold - healthCost >= 0)
		{
			//can be bought
			unitToUpgrade.hpParameterBuyButton.interactable = true;
		}
		else
		{
			//can not be bought
			unitToUpgrade.hpParameterBuyButton.interactable = false;
		}

		if(GameDataContainer.instance.Gold - fireRateCost >= 0)
		{
			//can be bought
			unitToUpgrade.fireRateParameterBuyButton.interactable = true;
		}
		else
		{
			//can not be bought
			unitToUpgrade.fireRateParameterBuyButton.interactable = false;
		}

		CheckIfUserBoughtUnit(unitToUpgrade, unitData);
	}

	/// <summary>
	/// Shows either the purchase panel or the stats panel depending on bought; unbought units show
	/// lockAvatar instead of their own avatar.
	/// </summary>
	void CheckIfUserBoughtUnit(UpgradeUnitElement unitToUpgrade, UpgradeGameData.BotUnit unitData)
	{
		unitToUpgrade.buyUnitGameobject.SetActive(!unitData.bought);
		unitToUpgrade.characteristicksRef.SetActive(unitData.bought);
		

		//unit avatar
		unitToUpgrade.avatar.overrideSprite = unitData.avatar;

		if(!unitData.bought)
		{

			unitToUpgrade.avatar.overrideSprite = lockAvatar;

			//user not bought this unit, check if he can
			unitToUpgrade.buyUnitText.text = unitData.unitPrice.ToString();

			if(GameDataContainer.instance.Gold - unitData.unitPrice >= 0)
			{
				//can be bought
				unitToUpgrade.buyUnitButton.interactable = true;
			}
			else
			{
				//can not be bought
				unitToUpgrade.buyUnitButton.interactable = false;
			}

			// A listener is attached only when the unit is affordable, so an unaffordable button
			// gets no runtime handler here.
			if(unitToUpgrade.buyUnitButton.interactable)
			{
				unitToUpgrade.buyUnitButton.onClick.RemoveAllListeners();
				unitToUpgrade.buyUnitButton.onClick.AddListener(()=>
					{
						GameDataContainer.instance.Gold -= unitData.unitPrice;
						unitData.bought = true;
						GameDataContainer.instance.saveData.Save();
						FillUpgradeInfo();
					});
			}
		}
	}
}
