using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A weapon asset (Resources/Weapons/&lt;name&gt;). Level, rarity, isNew and passives are set from the
/// player's WeaponInfo; the Buff values are set at run time by the passives.
/// </summary>
[CreateAssetMenu(menuName = "Data/Weapon")]
public class WeaponData : ScriptableObject
{
    public int Id;
    public GunData GunData = new GunData();
    public ERare Rarelity;
    public int Level;
    public bool isNew;
    public bool isMeele;
    public EGunType GunType;
    public Sprite Icon;
    public List<BaseGunPassive> Passives = new List<BaseGunPassive>();

    public int OriginDamage;
    public float OriginReloadSpeed;
    public int OriginAmmo;
    /// <summary>
    /// Seconds between two attacks.
    /// </summary>
    public float AttackSpeed;
    public WeaponUpgradeInfo UpgradeInfos = new WeaponUpgradeInfo();
    /// <summary>
    /// Prices[i] is the gold cost of going from level i to level i + 1.
    /// </summary>
    public int[] Prices = new int[0];

    [NonSerialized] public int BuffDamage;
    [NonSerialized] public int BuffAmmo;
    /// <summary>
    /// Percent taken off the reload time.
    /// </summary>
    [NonSerialized] public int BuffReloadSpeed;

    /// <summary>
    /// The magazine before level steps and buffs.
    /// </summary>
    public int Ammo
    {
        get { return OriginAmmo; }
        set { OriginAmmo = value; }
    }

    // Levels start at 0, where the totals equal the origin values.
    public int TotalDamage => OriginDamage + Level * UpgradeInfos.DamagePerLV + BuffDamage;

    public int TotalAmmo => OriginAmmo + Level * UpgradeInfos.AmmoPerLV + BuffAmmo;

    public float TotalReloadSpeed =>
        (OriginReloadSpeed - Level * UpgradeInfos.ReloadSpeedPerLV) * (100 - BuffReloadSpeed) / 100f;

    public int GetPrices => Prices[Level];
}

[Serializable]
public class WeaponUpgradeInfo
{
    public int DamagePerLV;
    /// <summary>
    /// Seconds taken off the reload time per level.
    /// </summary>
    public float ReloadSpeedPerLV;
    public int AmmoPerLV;
}
