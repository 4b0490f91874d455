/*
 * Raises one player stat by amount once, in Apply, and keeps it through weapon switches.
 * IncreaseStat works in both directions, so a subclass can add the same amount and later take it
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Passive/IncreaseStat")]
public class IncreaseStatGun : BaseGunPassive
{
    public EStat statIncrease;

    public override void Active(object obj)
    {
    }

    protected override IEnumerator ActiveIE()
    {
        yield break;
    }

    public override void Apply()
    {
        IncreaseStat(true);
        isActive = true;
    }

    public void IncreaseStat(bool increase)
    {
        // The sign flips every branch, so IncreaseStat(false) undoes exactly what
        // IncreaseStat(true) added. With amount 20 on HP, maxHp goes up 20 and then down 20.
        int multipler = 1;
        if (!increase)
        {
            multipler = -1;
        }

        // EStat values without a case here change nothing.
        switch (statIncrease)
        {
            case EStat.HP:
                owner.GetComponent<BaseHp>().maxHp += amount * multipler;
                owner.GetComponent<PlayerHp>().ReloadHp();
                break;

            case EStat.DMG:
                weapon.BuffDamage += Mathf.RoundToInt(amount) * multipler;
                var holder = owner.GetComponent<PlayerAttack>();
                // If this weapon is the one held, originalDmg is refreshed from the buffed
                // TotalDamage. The DMG and RELOADSPEED cases need SetWeapon to have run.
                if (holder.currGunData == weapon) holder.originalDmg = weapon.TotalDamage;
                break;

            case EStat.SPEED:
                owner.GetComponent<BaseMove>().BonusSpeed(amount * multipler);
                break;

            case EStat.ARMOR:
                var hp = owner.GetComponent<PlayerHp>();
                hp.maxArmor += Mathf.RoundToInt(amount) * multipler;
                hp.ReloadHp();
                break;

            case EStat.CRIT:
                owner.GetComponent<BaseAtk>().critRate += Mathf.CeilToInt(amount) * multipler;
                break;

            case EStat.AMMO:
                var playerAtk = owner.GetComponent<PlayerAttack>();
                // Ammo is buffed on every weapon the player carries, not just this one.
                foreach (WeaponData w in playerAtk.weaponDatas)
                {
                    w.BuffAmmo += Mathf.RoundToInt(amount) * multipler;
                }
                break;

            case EStat.RELOADSPEED:
                weapon.BuffReloadSpeed += Mathf.RoundToInt(amount) * multipler;
                break;
        }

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
}
