/*
 * Describes one reward; its rarity defaults to EPIC unless set.
 */
using System;

[Serializable]
public class RewardData
{
    public RewardType Type;
    public EItem Item;
    public int Amount;
    public string WeaponName;
    public ERare Rarelity = ERare.EPIC;
}
