/*
 * Sets its weapon's Ammo to 9999 when applied and does nothing on switching. SetWeapon must be
 * called before Apply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Passive/InfinityAmmo")]
public class InfinityAmmo : BaseGunPassive
{
    public override void Active(object obj)
    {

    }

    public override void Apply()
    {
        weapon.Ammo = 9999;
    }

    public override void OnStart()
    {

    }

    public override void OnSwitchOut()
    {

    }

    public override void OnSwitchTo()
    {

    }
    protected override IEnumerator ActiveIE()
    {
        yield break;
    }
}
