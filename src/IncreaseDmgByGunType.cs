/*
 * Gives the owner's BaseAtk a damage bonus only while the equipped weapon's GunType matches
 * bonusByType. The bonus is applied or removed as ON_CHANGE_WEAPON events arrive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Passive/IncreaseByWeapon")]
public class IncreaseDmgByGunType : BasePassive
{
    public float increaseAmount;
    /// <summary>
    /// Tracks whether the bonus is applied, so it is added once and removed once. With
    /// increaseAmount 10, two switches to a matching gun add 10 in total, and a switch to another
    /// type subtracts it.
    /// </summary>
    bool isGainBonus;
    public EGunType bonusByType;
    BaseAtk myAtk;

    public override void Active(object obj)
    {
    }

    protected override IEnumerator ActiveIE()
    {
        yield break;
    }

    public override void Apply()
    {
        owner.registerListener(EventID.ON_CHANGE_WEAPON, (sender, param) =>
        {
            IncreaseDmgOnChangeWeapon((WeaponData)param);
        });
        myAtk = owner.GetComponent<BaseAtk>();
    }

    public override void OnStart()
    {
    }

    private void IncreaseDmgOnChangeWeapon(WeaponData data)   //check if player change to the proper gun. if yes and player haven't get bonus ->increase dmg
    {
        if (data.GunType == bonusByType)
        {
            if (!isGainBonus)
            {
                myAtk.IncreaseDmg(increaseAmount);
                isGainBonus = true;
            }

        }
        else
        {
            if (isGainBonus)
            {
                myAtk.IncreaseDmg(-increaseAmount);
                isGainBonus = false;
            }
        }
    }

}
