/*
 * Asset holding one gacha entry's ID, name, amount and per-rarity rate values.
 */
using UnityEngine;

public class GachaponData : ScriptableObject
{
    public int ID;
    public string Name;
    public float Amount;
    public float RateGun;
    public float RateCommon;
    public float RateRare;
    public float RateEpic;
    public float RateLegend;
}
