/*
 * Adds one debuff to its weapon's debuff list while that weapon is held and takes it out on
 * switch-out. Apply first sets the debuff's rate from amount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Passive/IncreaseEffect")]
public class EffectGun : BaseGunPassive
{
    public DebuffInfo debuffInfos;

    public override void Active(object obj)
    {

    }

    public override void Apply()
    {
        debuffInfos.effectRate = amount;
    }

    public override string GetDescription()
    {
        // Placeholders: {0} is fakeAmount, {1} the effect type name, {2} its value and {3} its max
        // duration.
        var description = string.Format(_description, fakeAmount, debuffInfos.effectType.ToString(), debuffInfos.effectValue, debuffInfos.maxDuration);
        Debug.LogError("overide" + description);
        return description;
    }

    public override void OnStart()
    {
    }

    public override void OnSwitchOut()
    {
        weapon.GunData.listDebuff.Remove(debuffInfos);
        isActive = false;
    }

    public override void OnSwitchTo()
    {
        weapon.GunData.listDebuff.Add(debuffInfos);
        isActive = true;
    }

    protected override IEnumerator ActiveIE()
    {
        yield break;
    }
}
