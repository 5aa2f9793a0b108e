/*
 * Keeps player progress in a single binary file under Application.persistentDataPath. Save copies
 * gold, per-bot upgrade levels and bought flags, gang ownership, win counts, level statuses and
 * weapon state from GameDataContainer into a SaveData graph and serializes it with
 * BinaryFormatter. Load does the reverse, then credits each gang with revenue for the minutes
 * since the last session. LoadDefault resets everything to starting values when no file exists or
 * deserialization fails. All arrays are matched by index with
 * GameDataContainer.instance.gangsData, so gang, bot, level and weapon order must stay the same
 * between saving and loading.
 */
using System;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using TalroDor.VSRATE;

public class SaveDataContainer : MonoBehaviour
{
	/// <summary>
	/// Added straight onto persistentDataPath, which has no trailing slash, hence the leading
	/// slash.
	/// </summary>
	private const string savePath = "/blockyZombiesData.dat";

	#region ProfileData
	[ContextMenu("Clear")]
	public void ClearData()
	{
		// Also wipes every PlayerPrefs key, not just this file. It can be run from the component's
		// inspector context menu.
		PlayerPrefs.DeleteAll();
		File.Delete (Application.persistentDataPath + savePath);
	}

	public void Init() 
	{
		Load();
	}
	#endregion
	#region Read/Write PreFs
    public void Save() 
	{
		// File.Create truncates any existing save before writing. The using block closes the
		// stream even if serialization throws.
		using (FileStream file = File.Create (Application.persistentDataPath + savePath))
		{
			BinaryFormatter bf = new BinaryFormatter();

			Debug.Log ("<b>File saved at: </b>" + Application.persistentDataPath + savePath);

			if (GameDataContainer.instance == null)
				return;

			// The constructor makes one empty GangSaveData per gang, and the loop below fills them
			// in place.
			SaveData data = new SaveData(GameDataContainer.instance.gangsData.Length);
			{
				data.gold = GameDataContainer.instance.Gold;

				// Save upgrades
				SaveUpgradeInfo(data);
				// Save gangs and levels
				for (int i = 0; i < data.gangLevelsSaveData.Length; i++)
				{
					var currentTime = System.DateTime.Now;
					data.lastGameSession = currentTime;

					SaveGang(data.gangLevelsSaveData[i], GameDataContainer.instance.gangsData[i]);
				}
			}

			bf.Serialize(file, data);
		}
	}

	private void SaveGang(GangSaveData gangSaveData, GangData gangData)
	{
		gangSaveData.bought = gangData.bought;
		gangSaveData.winMatchTimes = gangData.winMatchesCount;
		gangSaveData.levels = new LevelData.LevelSaveInfo[gangData.levelStatusData.Length];
		// SaveLevelInfo
		SaveLevelInfo(gangSaveData, gangData);
		// SaveWeaponInfo
		gangSaveData.weaponsData = new WeaponData.WeaponSaveData[gangData.weaponData.Length];
		SaveWeaponInfo(gangSaveData, gangData);
	}

	private void SaveWeaponInfo(GangSaveData gangSaveData, GangData gangData)
	{
		for (int i = 0; i < gangData.weaponData.Length; i++)
		{
			gangSaveData.weaponsData[i] = gangData.weaponData[i].weaponInfo; 
			gangSaveData.weaponsData[i].bullets = gangData.weaponData[i].weaponInfo.bullets;
			gangSaveData.weaponsData[i].damageUpgrade = gangData.weaponData[i].weaponInfo.damageUpgrade;
		}
	}

	private void SaveLevelInfo(GangSaveData gangSaveData, GangData gangData)
	{
		// Each level entry is built fresh and filled field by field from the asset's level status.
		gangSaveData.levelStatuses = new LevelStatusData[gangData.levelStatusData.Length];
		for (int i = 0; i < gangData.levelStatusData.Length; i++)
		{
			gangSaveData.levelStatuses[i] = new LevelStatusData();
			gangSaveData.levelStatuses[i].conquered = gangData.levelStatusData[i].conquered;
			gangSaveData.levelStatuses[i].earnedMoney = gangData.levelStatusData[i].earnedMoney;
		}
	}

	private static void SaveUpgradeInfo(SaveData data)
	{
		for (int i = 0; i < data.gangLevelsSaveData.Length; i++)
		{
			// Arrays are sized by the gang's bot count at save time. LoadUpgradeInfo later walks
			// these saved lengths when indexing bots.
			data.gangLevelsSaveData[i].upgradeData = new UpgradeGameData.BotUnit.UpgradeLevel[GameDataContainer.instance.gangsData[i].bots.Length];
			data.gangLevelsSaveData[i].unitsBought = new bool[GameDataContainer.instance.gangsData[i].bots.Length];
			for (int j = 0; j < data.gangLevelsSaveData[i].upgradeData.Length; j++)
			{
				// UpgradeLevel is a class, so u refers to the array entry and the assignments
				// below land in the save.
				data.gangLevelsSaveData[i].upgradeData[j] = new UpgradeGameData.BotUnit.UpgradeLevel ();
				var u = data.gangLevelsSaveData[i].upgradeData[j];
				u.damage = GameDataContainer.instance.gangsData[i].bots[j].upgrades.damage;
				u.fireRate = GameDataContainer.instance.gangsData[i].bots[j].upgrades.fireRate;
				u.health = GameDataContainer.instance.gangsData[i].bots[j].upgrades.health;
				data.gangLevelsSaveData[i].unitsBought[j] = GameDataContainer.instance.gangsData[i].bots[j].bought;
			}
		}
	}
	/// <summary>
	/// Restores only entries that are present; a missing entry keeps the bot's current upgrade
	/// levels and bought state.
	/// </summary>
	private static void LoadUpgradeInfo(SaveData data)
	{
		for (int i = 0; i < data.gangLevelsSaveData.Length; i++)
		{
			// The bounds come from the file, so every gang's bots array needs at least as many
			// entries as were saved.
			for (int j = 0; j < data.gangLevelsSaveData[i].upgradeData.Length; j++)
			{
				var u = data.gangLevelsSaveData[i].upgradeData[j];
				if (u != null)
				{
					GameDataContainer.instance.gangsData[i].bots[j].upgrades.damage = u.damage;
					GameDataContainer.instance.gangsData[i].bots[j].upgrades.fireRate = u.fireRate;
					GameDataContainer.instance.gangsData[i].bots[j].upgrades.health = u.health;
				}
				// Saves written before units were stored have no entry; their units keep the asset's state.
				if (data.gangLevelsSaveData[i].unitsBought != null)
					GameDataContainer.instance.gangsData[i].bots[j].bought = data.gangLevelsSaveData[i].unitsBought[j];
			}
		}
	}

	private void LoadGang(GangSaveData gangSaveData, GangData gangData)
	{
		gangData.bought = gangSaveData.bought;
		gangData.winMatchesCount = gangSaveData.winMatchTimes;
		// LoadLevelInfo
		LoadLevelInfo(gangSaveData, gangData);
		// LoadWeaponState
		LoadWeaponInfo(gangSaveData, gangData);
	}

	private void LoadWeaponInfo(GangSaveData gangSaveData, GangData gangData)
	{
		for (int i = 0; i < gangData.weaponData.Length; i++)
		{
			// Assigns the deserialized WeaponSaveData object to the asset. The bound is the
			// asset's weapon count, so the save must hold at least that many entries.
			gangData.weaponData[i].weaponInfo = gangSaveData.weaponsData[i];
			gangData.weaponData[i].weaponInfo.bullets = gangSaveData.weaponsData[i].bullets;
			gangData.weaponData[i].weaponInfo.damageUpgrade = gangSaveData.weaponsData[i].damageUpgrade;
		}
	}

	private void LoadLevelInfo(GangSaveData gangSaveData, GangData gangData)
	{
		// Uses the asset's level count, so the saved levelStatuses array must be at least that
		// long.
		for (int i = 0; i < gangData.levelStatusData.Length; i++)
		{
			gangData.levelStatusData[i].conquered = gangSaveData.levelStatuses[i].conquered;
			gangData.levelStatusData[i].earnedMoney = gangSaveData.levelStatuses[i].earnedMoney;
		}
	}

	private void Load ()
	{
		if(File.Exists (Application.persistentDataPath + savePath))
		{
			Debug.Log ("<b>Load File:</b> " + Application.persistentDataPath + savePath);

			using (FileStream file = File.Open (Application.persistentDataPath + savePath, FileMode.Open))
			{
				SaveData save;
				BinaryFormatter bf = new BinaryFormatter();
				// Deserialize resolves every type name through SaveDataBinder, which searches only
				// SaveData's assembly.
				bf.Binder = new SaveDataBinder();
				try 
				{
					save = (SaveData)bf.Deserialize(file);	
				} 
				catch (System.Runtime.Serialization.SerializationException e) 
				{
					Debug.Log (e.Message);
					LoadDefault ();
					
					return;
				}
				GameDataContainer.instance.Gold = save.gold;
				// Load upgrades
				LoadUpgradeInfo (save);
				// Load gangs and levels
				for (int i = 0; i < save.gangLevelsSaveData.Length; i++)
				{
					var saveTime = save.lastGameSession;
					var currentTime = System.DateTime.Now;
					TimeSpan difference = currentTime - saveTime;
					// Truncated to whole minutes: 90.7 minutes gives 90. The same session time
					// applies to every gang.
					int minutes = (int)difference.TotalMinutes;

					// The gang's saved state is restored before AddRevenue is called for that
					// gang.
					LoadGang(save.gangLevelsSaveData[i], GameDataContainer.instance.gangsData[i]);
					GameDataContainer.AddRevenue(GameDataContainer.instance.gangsData[i], minutes);
				}
			}

		} 
		else 
		{
			LoadDefault ();
		}
	}

	private void LoadDefault()
	{
		//gold
		GameDataContainer.instance.Gold = GameDataContainer.instance.balanceData.goldAtStart;
		// Debug builds replace the starting gold with the debug amount.
		if(Debug.isDebugBuild)
		{
			GameDataContainer.instance.Gold = GameDataContainer.instance.balanceData.goldForDebugVersion;
		}
		//upgrades
		for (int i = 0; i < GameDataContainer.instance.gangsData.Length; i++)
		{
			for (int j = 0; j < GameDataContainer.instance.gangsData[i].bots.Length; j++)
			{
				GameDataContainer.instance.gangsData[i].bots[j].upgrades.damage = 0;
				GameDataContainer.instance.gangsData[i].bots[j].upgrades.fireRate = 0;
				GameDataContainer.instance.gangsData[i].bots[j].upgrades.health = 0;
				// On a fresh start every bot counts as bought, while only gang 0 is owned. The
				// line after the next loop needs at least one gang.
				GameDataContainer.instance.gangsData[i].bots[j].bought = true;
			}
		}
		//gangbuy
		for (int i = 0; i < GameDataContainer.instance.gangsData.Length; i++)
		{
			GameDataContainer.instance.gangsData[i].bought = false;
		}
		GameDataContainer.instance.gangsData[0].bought = true;
		// weapon
		for (int i = 0; i < GameDataContainer.instance.gangsData.Length; i++)
		{
			for (int j = 0; j < GameDataContainer.instance.gangsData[i].weaponData.Length; j++)
			{
				GameDataContainer.instance.gangsData[i].weaponData[j].weaponInfo.damageUpgrade = 0;
			}
			// Fixed starting ammo by weapon slot, so every gang needs at least five weaponData
			// entries.
			GameDataContainer.instance.gangsData[i].weaponData[0].weaponInfo.bullets = 200;
			GameDataContainer.instance.gangsData[i].weaponData[1].weaponInfo.bullets = 150;
			GameDataContainer.instance.gangsData[i].weaponData[2].weaponInfo.bullets = 100;
			GameDataContainer.instance.gangsData[i].weaponData[3].weaponInfo.bullets = 20;
			GameDataContainer.instance.gangsData[i].weaponData[4].weaponInfo.bullets = 10;

		}
		// levels
		//win
		for (int i = 0; i < GameDataContainer.instance.gangsData.Length; i++)
		{
			GameDataContainer.instance.gangsData[i].winMatchesCount = 0;
		}
		//status
		for (int i = 0; i < GameDataContainer.instance.gangsData.Length; i++)
		{
			for (int j = 0; j < GameDataContainer.instance.gangsData[i].levelStatusData.Length; j++)
			{
				GameDataContainer.instance.gangsData[i].levelStatusData[j].conquered = false;
				GameDataContainer.instance.gangsData[i].levelStatusData[j].earnedMoney = 0;
			}
		}
	}

	private sealed class SaveDataBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			// The assembly name is ignored and the type is looked up by name in SaveData's
			// assembly. Unknown names throw, which Load turns into a default reset.
			Type type = typeof(SaveData).Assembly.GetType(typeName);
			if (type == null)
				throw new SerializationException("Unexpected type in save file: " + typeName);
			return type;
		}
	}
	#endregion
	#region MonoBehaviour
	void OnApplicationQuit ()
	{
		// Quitting writes the current progress through Save.
		Save ();
	}
	#endregion
    
}
/// <summary>
/// Root of the serialized graph, with gold, the last session time and one entry per gang.
/// </summary>
[System.Serializable]
public class SaveData
{
	public int gold;

	public DateTime lastGameSession;

	public GangSaveData [] gangLevelsSaveData;

	public SaveData (int gangsCount)
	{
		gangLevelsSaveData = new GangSaveData[gangsCount];
		for (int i = 0; i < gangsCount; i++)
		{
			gangLevelsSaveData[i] = new GangSaveData ();
		}
	}
}

[System.Serializable]
public class GangSaveData
{
	public bool bought;
	public int winMatchTimes;
	public LevelData.LevelSaveInfo [] levels;
	public LevelStatusData [] levelStatuses;

	public UpgradeGameData.BotUnit.UpgradeLevel [] upgradeData;
	/// <summary>
	/// OptionalField lets older files without this array deserialize. It then stays null, and
	/// LoadUpgradeInfo checks for that.
	/// </summary>
	[OptionalField]
	public bool [] unitsBought;

	public WeaponData.WeaponSaveData [] weaponsData;
}
