/*
 * Serializable records for an owned weapon and its passive bonuses. A new weapon starts at level
 * 0, marked new, COMMON, with no passives, and a passive's Percent defaults to 0.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponInfo
{
    public string Name;
    public int Level;
    public bool IsNew;
    public ERare Rarelity;
    public PassiveInfo[] Passives;

    public WeaponInfo(string name)
    {
        Name = name;
        Level = 0;
        IsNew = true;
        Rarelity = ERare.COMMON;
        Passives = new PassiveInfo[0];
    }
}

[Serializable]
public class PassiveInfo
{
    public ERare Type;
    public string Name;
    public string Decs;
    public int Percent;

    public PassiveInfo(ERare type, string name, string decs, int percent = 0)
    {
        Type = type;
        Name = name;
        Decs = decs;
        Percent = percent;
    }
}
