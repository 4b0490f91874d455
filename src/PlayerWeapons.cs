/*
 * Keeps the player's weapon inventory and carry slots, rolls new weapons with their passives, and
 * stores both lists as binary files. SaveLoadData loads or saves the lists and then rebuilds the
 * carried WeaponData copies, the gacha pools and the rare, epic and legendary passive pools, so it
 * must run before any weapon is added. Gacha and fusion rolls pick a name and a rarity and pass
 * them to AddWeapon, which records passives, appends, sorts and saves. Carried weapons sit at the
 * front of _infos, because EquipWeapon swaps them there, and SortInfos orders only the entries
 * after them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;
using Object = System.Object;

public class PlayerWeapons : AssetSingleton<PlayerWeapons>
{
    /// <summary>
    /// A fresh inventory holds one default entry, and the default carry list below equips it in
    /// slot 0 while slot 1 stays empty (-1).
    /// </summary>
    [SerializeField] private List<WeaponInfo> _infos = new List<WeaponInfo>(1) {new WeaponInfo("Glock")};
    /// <summary>
    /// Each element is an index into _infos, or -1 for an empty slot; RemoveWeapon shifts these
    /// indices when an earlier entry is removed.
    /// </summary>
    [SerializeField] private List<int> _carryIndex = new List<int>(2){0, -1};
    /// <summary>
    /// One instantiated WeaponData per non-negative carry index, in slot order, so an empty slot 0
    /// puts slot 1's weapon at position 0 here.
    /// </summary>
    private List<WeaponData> _carry;

    private PlayerGacha _gachaGold;
    private PlayerGacha _gachaDiamond;
    /// <summary>
    /// AddWeapon draws one random entry from each pool its rarity unlocks, so those pools must not
    /// be empty.
    /// </summary>
    private BaseGunPassive[] _rares, _epics, _legends;

    private const string WEAPON_PATH = "Weapons";
    private const string GOLD_PATH = "Gachapon/Gold";
    private const string DIAMOND_PATH = "Gachapon/Diamond";
    private const string COMMON_PATH = "Passives/Common";
    private const string RARE_PATH = "Passives/Rare";
    private const string EPIC_PATH = "Passives/Epic";
    private const string LEGEND_PATH = "Passives/Legend";

    private WeaponCompare _compare = new WeaponCompare();

    #region Events

    /// <summary>
    /// Raised with the new entry while it is still last in _infos, before sorting.
    /// </summary>
    public Action<WeaponInfo> OnWeaponAdded;
    public Action<int, int> OnSortNewWeapon;

    #endregion

    /// <summary>
    /// With isLoadData true, both lists are replaced from their files, and File.Open throws if a
    /// file does not exist yet; either way, the carried copies and pools are rebuilt afterwards.
    /// </summary>
    protected override void SaveLoadData(bool isLoadData)
    {
        if (isLoadData)
        {
            _infos = SaveLoad.LoadList<WeaponInfo>(SavePath);
            _carryIndex = SaveLoad.LoadList<int>(CarryPath);
        }
        else
        {
            // Before saving, each stored passive's Percent and Decs are overwritten with what its
            // asset yields after Init, using the same rarity-to-folder mapping as GetPassives.
            for (int i = 0; i < _infos.Count; i++)
            {
                var passives = _infos[i].Passives;
                for (int j = 0; j < passives.Length; j++)
                {
                    string path = COMMON_PATH;
                    switch (passives[j].Type)
                    {
                        case ERare.RARE:
                            path = RARE_PATH;
                            break;
                        case ERare.EPIC:
                            path = EPIC_PATH;
                            break;
                        case ERare.LEGENDARY:
                            path = LEGEND_PATH;
                            break;
                    }

                    var passive = Resources.Load<BaseGunPassive>(Path.Combine(path, passives[j].Name));
                    passive.Init();
                    passives[j].Percent = passive.GetAmount();
                    passives[j].Decs = passive.GetDescription();
                }
            }
            
            SaveLoad.SaveList(SavePath, Infos);
            SaveLoad.SaveList(CarryPath, Slots);
        }

        _carry = new List<WeaponData>();
        for (int i = 0; i < _carryIndex.Count; i++)
        {
            // -1 marks an empty slot and adds nothing to _carry.
            if (_carryIndex[i] < 0) continue;
            
            _carry.Add(ScriptableObject.CreateInstance<WeaponData>());
            WeaponInfo info = _infos[_carryIndex[i]];
            // The asset is instantiated, so the level, rarity and passives set next change only
            // this copy.
            _carry[_carry.Count - 1] = Instantiate(Resources.Load<WeaponData>(Path.Combine(WEAPON_PATH, info.Name)));
            _carry[_carry.Count - 1].Level = info.Level;
            _carry[_carry.Count - 1].Rarelity = info.Rarelity;
            _carry[_carry.Count - 1].Passives = GetPassives(info.Passives);
        }
        
        _gachaGold = new PlayerGacha(GOLD_PATH);
        _gachaDiamond = new PlayerGacha(DIAMOND_PATH);

        _rares = Resources.LoadAll<BaseGunPassive>(RARE_PATH);
        _epics = Resources.LoadAll<BaseGunPassive>(EPIC_PATH);
        _legends = Resources.LoadAll<BaseGunPassive>(LEGEND_PATH);
    }

    private static string CarryPath => Path.Combine(Application.persistentDataPath, "Carry.dat");

    public List<WeaponInfo> Infos => _infos;

    public List<int> Slots => _carryIndex;
    
    public List<WeaponData> WeaponCarry => _carry;

    /// <summary>
    /// Returns the loaded asset itself, not a copy; the WeaponInfo overload instantiates one
    /// instead.
    /// </summary>
    public WeaponData GetWeaponData(string weaponName)
    {
        return Resources.Load<WeaponData>(Path.Combine(WEAPON_PATH, weaponName));
    }

    /// <summary>
    /// The first _carry.Count entries are carried and stay in place. With 2 carried and 10 entries,
    /// indices 2 to 9 are sorted and listeners get (2, 8).
    /// </summary>
    public void SortInfos()
    {
        int start = _carry.Count;
        int count = _infos.Count - start;
        _infos.Sort(start, count, _compare);

        if (OnSortNewWeapon != null)
        {
            OnSortNewWeapon(start, count);
        }
    }
    
    public WeaponData GetWeaponData(WeaponInfo info)
    {
        var weaponData = Instantiate(Resources.Load<WeaponData>(Path.Combine(WEAPON_PATH, info.Name)));
        // Instantiate names the copy after the asset plus the seven-character "(Clone)" suffix,
        // which is cut here so the name matches the asset again.
        weaponData.name = weaponData.name.Remove(weaponData.name.Length - 7);
        weaponData.Rarelity = info.Rarelity;
        weaponData.Level = info.Level;
        weaponData.isNew = info.IsNew;
        weaponData.Passives = GetPassives(info.Passives);

        return weaponData;
    }

    public List<BaseGunPassive> GetPassives(int inventoryIndex)
    {
        return GetPassives(_infos[inventoryIndex].Passives);
    }
    
    /// <summary>
    /// Each record's name is loaded from its rarity's folder as a fresh copy, and the saved Percent
    /// is written to amount, so a weapon keeps the value recorded when it was added.
    /// </summary>
    public List<BaseGunPassive> GetPassives(PassiveInfo[] info)
    {
        List<BaseGunPassive> passives = new List<BaseGunPassive>();
        for (int i = 0; i < info.Length; i++)
        {
            string path = COMMON_PATH;
            switch (info[i].Type)
            {
                case ERare.RARE:
                    path = RARE_PATH;
                    break;
                case ERare.EPIC:
                    path = EPIC_PATH;
                    break;
                case ERare.LEGENDARY:
                    path = LEGEND_PATH;
                    break;
            }
            Debug.Log(Path.Combine(path, info[i].Name));
            passives.Add(Instantiate(Resources.Load<BaseGunPassive>(Path.Combine(path, info[i].Name))));
            passives[i].amount = info[i].Percent;
        }

        return passives;
    }

    /// <summary>
    /// Records the weapon's own first passive as the common entry, then one random passive per tier
    /// the rarity unlocks; EPIC gives a rare and an epic entry besides the common one.
    /// </summary>
    public WeaponInfo AddWeapon(string newWeaponName, ERare rarelity)
    {
        WeaponInfo weaponInfo = new WeaponInfo(newWeaponName);
        List<PassiveInfo> passives = new List<PassiveInfo>();
        var weaponData = GetWeaponData(newWeaponName);
        if (weaponData.Passives.Count > 0)
        {
            // The record stores the weapon asset's name, so GetPassives later looks for a passive
            // of that same name in the common folder.
            passives.Add(new PassiveInfo(ERare.COMMON, weaponData.name, weaponData.Passives[0].GetDescription(),
            weaponData.Passives[0].GetAmount()));
        }
        var rareFlags = GetRareFlag(rarelity);
        BaseGunPassive passive;
        if ((rareFlags & ERareFlags.RARE) == ERareFlags.RARE)
        {
            passive = _rares[Random.Range(0, _rares.Length)];
            // Init runs before the description and amount are read and copied into the record.
            passive.Init();
            passives.Add(new PassiveInfo(ERare.RARE, passive.name, passive.GetDescription(), passive.GetAmount()));
		}

        if ((rareFlags & ERareFlags.EPIC) == ERareFlags.EPIC)
        {
            passive = _epics[Random.Range(0, _epics.Length)];
            passive.Init();
            passives.Add(new PassiveInfo(ERare.EPIC, passive.name, passive.GetDescription(), passive.GetAmount()));
        }

        if ((rareFlags & ERareFlags.LEGEND) == ERareFlags.LEGEND)
        {
            passive = _legends[Random.Range(0, _legends.Length)];
            passive.Init();
            passives.Add(new PassiveInfo(ERare.LEGENDARY, passive.name, passive.GetDescription(), passive.GetAmount()));
        }

        weaponInfo.Rarelity = rarelity;
        weaponInfo.Passives = passives.ToArray();
        _infos.Add(weaponInfo);

		if (OnWeaponAdded != null)
		{
			OnWeaponAdded(weaponInfo);
		}

        SortInfos();
        SaveLoad.SaveList(SavePath, _infos);
        return weaponInfo;
    }

    public WeaponInfo AddWeaponFromGacha(bool isHighRate = false)
    {
        // isHighRate picks the diamond pool, otherwise gold; the rarity roll is given the chosen
        // weapon index.
        var gacha = isHighRate ? _gachaDiamond : _gachaGold;
        var weaponIndex = gacha.RandomWeaponIndex();
        var weaponName = gacha.GetWeaponName(weaponIndex);
        ERare rarelity = gacha.RandomRarelity(weaponIndex);

        return AddWeapon(weaponName, rarelity);
    }

    /// <summary>
    /// Rarity comes from cumulative percentages. With rates 60, 30 and 10 and a roll of 75, the
    /// running total reaches 60 and then 90, so the second rarity is chosen; if the total never
    /// exceeds the roll, RARE stays.
    /// </summary>
    public WeaponInfo FusionWeapon(FusionRate[] rates)
    {
        var weaponIndex = _gachaDiamond.RandomWeaponIndex();
        var weaponName = _gachaDiamond.GetWeaponName(weaponIndex);
        var randomizedRate = UnityEngine.Random.Range(0f, 100f);
        var rarelity = ERare.RARE;
        float rateCeil = 0f;
        for (int i = 0; i < rates.Length; i++)
        {
            rateCeil += rates[i].Percent;
            if (randomizedRate < rateCeil)
            {
                rarelity = rates[i].Rarelity;
                break;
            }
        }
        return AddWeapon(weaponName, rarelity);
    }

    public void RemoveWeapon(int weaponIndex)
    {
        // -1 or any other negative index changes nothing.
        if(weaponIndex < 0) return;
        
        _infos.RemoveAt(weaponIndex);
        // Carry indices above the removed one shift down to keep pointing at the same weapons, and
        // an equal one becomes -1. With slots {0, 3} and index 2 removed, the slots become {0, 2}.
        for (int i = 0; i < _carryIndex.Count; i++)
        {
            if (weaponIndex < _carryIndex[i])
            {
                _carryIndex[i]--;
                continue;
            }
            if (weaponIndex == _carryIndex[i])
            {
                _carryIndex[i] = -1;
            }
        }
        
        SaveLoad.SaveList(SavePath, _infos);
        SaveLoad.SaveList(CarryPath, _carryIndex);
    }

    /// <summary>
    /// Tiers accumulate: RARE adds RARE, EPIC adds RARE and EPIC, LEGENDARY adds all three; any
    /// other value gives COMMON alone.
    /// </summary>
    private ERareFlags GetRareFlag(ERare type)
    {
        ERareFlags rareFlags = ERareFlags.COMMON;
        switch (type)
        {
            case ERare.RARE:
                rareFlags |= ERareFlags.RARE;
                break;
			case ERare.EPIC:
				rareFlags |= ERareFlags.RARE;
				rareFlags |= ERareFlags.EPIC;
				break;
			case ERare.LEGENDARY:
				rareFlags |= ERareFlags.RARE;
				rareFlags |= ERareFlags.EPIC;
				rareFlags |= ERareFlags.LEGEND;
				break;
        }

        return rareFlags;
    }

    public int UpgradeWeapon(int index)
    {
        _infos[index].Level++;
        SaveLoad.SaveList(SavePath, _infos);
        return _infos[index].Level;
    }

    /// <summary>
    /// Changes only the runtime list and saves nothing. Slot 0 must already exist; for another slot
    /// the list grows only from one to two, so slot 1 is the only other slot that can be filled.
    /// </summary>
    public void CarryWeapon(int slot, WeaponData weaponData)
    {
        if (slot == 0)
        {
            _carry[slot] = weaponData;
        }
        else
        {
            if (_carry.Count == 1)
            {
                _carry.Add(ScriptableObject.CreateInstance<WeaponData>());
            }

            _carry[slot] = weaponData;
        }
    }

    /// <summary>
    /// Swaps the chosen entry into position slot, so the carry index equals the slot. _carry must
    /// already cover slot, as through CarryWeapon, or the sort starting at _carry.Count would move
    /// the entry just placed.
    /// </summary>
    public void EquipWeapon(int slot, int index)
    {
        _carryIndex[slot] = slot;
        _infos.Swap(slot, index);
        SortInfos();
        SaveLoad.SaveList(SavePath, _infos);
        SaveLoad.SaveList(CarryPath, _carryIndex);
    }

    public void UnequipWeapon(int slot)
    {
        if (slot == 1)
        {
            _carry.RemoveAt(slot);
            _carryIndex[slot] = -1;
            // With two carried, RemoveAt leaves one, so the sort starting at index 1 puts both the
            // swapped-in entry and the unequipped weapon in order.
            _infos.Swap(slot, _infos.Count - 1); // move to last
            SortInfos();
            SaveLoad.SaveList(SavePath, _infos);
            SaveLoad.SaveList(CarryPath, _carryIndex);
        }
    }

    public void SetNew(int index, bool isNew)
    {
        _infos[index].IsNew = isNew;
        SaveLoad.SaveList(SavePath, _infos);
    }

    /// <summary>
    /// Greater Rarelity value comes first, then higher level, then ordinal name order when both are
    /// equal.
    /// </summary>
    public class WeaponCompare : IComparer<WeaponInfo>
    {
    	public int Compare (WeaponInfo i1, WeaponInfo i2)
		{
			if (i1.Rarelity > i2.Rarelity)
			{
				return -1;
			}

			if (i1.Rarelity < i2.Rarelity)
			{
				return 1;
			}
			
			if (i1.Level > i2.Level)
			{
				return -1;
			}

			if (i1.Level < i2.Level)
			{
				return 1;
			}

			return string.Compare(i1.Name, i2.Name, StringComparison.Ordinal);
		}
    }
}

/// <summary>
/// Each call writes or reads one object with BinaryFormatter; Save methods create or overwrite the
/// file, and Load methods need it to exist and throw InvalidCastException if the stored object has
/// another type.
/// </summary>
public static class SaveLoad
{
    public static void SaveInt(string path, int value)
    {
        using (FileStream fs = File.Create(path))
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            formatter.Serialize(fs, value);
        }
    }

    public static int LoadInt(string path)
    {
        using (FileStream fs = File.Open(path, FileMode.Open))
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            return (int) formatter.Deserialize(fs);
        }
    }
    
    public static void SaveClass<T>(string path, T value)
    {
        using (FileStream fs = File.Create(path))
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            formatter.Serialize(fs, value);
        }
    }

    public static T LoadClass<T>(string path)
    {
        using (FileStream fs = File.Open(path, FileMode.Open))
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            return (T) formatter.Deserialize(fs);
        }
    }
    
    public static void SaveList<T>(string path, List<T> list)
    {
        using (FileStream fs = File.Create(path))
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            formatter.Serialize(fs, list);
        }
    }
    
    public static List<T> LoadList<T>(string path)
    {
        using (FileStream fs = File.Open(path, FileMode.Open))
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            return (List<T>) formatter.Deserialize(fs);
        }
    }

    public static void SaveDict<T, U>(string path, Dictionary<T, U> dict)
    {
        using (FileStream fs = File.Create(path))
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            formatter.Serialize(fs, dict);
        }
    }

    public static Dictionary<T, U> LoadDict<T, U>(string path)
    {
        using (FileStream fs = File.Open(path, FileMode.Open))
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            return (Dictionary<T, U>) formatter.Deserialize(fs);
        }
    }
}
