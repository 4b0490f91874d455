using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// A hero asset (Resources/Heroes). Level and SkinIndex are set from the player's save.
/// </summary>
[CreateAssetMenu(menuName = "Data/Hero")]
public class HeroData : ScriptableObject
{
    public string HeroName;
    public int Level;
    public int SkinIndex;
    public string[] Skins = new string[0];

    public SkeletonDataAsset Body;
    public SkeletonDataAsset Hand;
    public RuntimeAnimatorController AnimController;
    public RuntimeAnimatorController HandAnimController;
    public Sprite SmallIcon;
    public Sprite AvatarNormal;
    public Sprite AvatarHit;
    public Sprite AvatarDead;
    public AudioClip hitClip;
    public AudioClip deadClip;

    public float Speed;
    public int BaseHP;
    public int BaseArmor;
    public float BaseCrit;
    public HeroUpgradeInfo UpgradeInfo = new HeroUpgradeInfo();
    /// <summary>
    /// PricesPerLV[i] is the cost of going from level i to level i + 1.
    /// </summary>
    public int[] PricesPerLV = new int[0];

    public SkillBase Skill;
    public List<PassiveBase> Passives = new List<PassiveBase>();
    public UnlockCondition UnlockCondition = new UnlockCondition();

    // Levels start at 0, where the totals equal the base values.
    public int TotalHP => BaseHP + Level * UpgradeInfo.HPPerLV;

    public int TotalArmor => BaseArmor + Level * UpgradeInfo.ArmorPerLV;

    public float TotalCrit => BaseCrit + Level * UpgradeInfo.CritPerLV;
}

[Serializable]
public class HeroUpgradeInfo
{
    public int HPPerLV;
    public int ArmorPerLV;
    public float CritPerLV;
}

[Serializable]
public class PassiveBase
{
    public BasePassive Skill;
}
