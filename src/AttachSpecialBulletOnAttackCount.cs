/*
 * Counts the owner's shots while its weapon is held and attaches effectToAttach to every amount-th
 * bullet. It keeps the parent's effect field and on/off switching but swaps the every-shot
 * listener for this counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Passive/AttachSpecialBulletOnAttackCount")]
public class AttachSpecialBulletOnAttackCount : AttachSpecialBulletPermanent
{
    /// <summary>
    /// Shots counted since the last attached effect. OnSwitchOut does not reset it, so the count
    /// carries over between weapon switches.
    /// </summary>
    protected int currHitCount;

    public override void Active(object obj)
    {
    }

    public override void Apply()
    {
        owner.registerListener(EventID.ON_PLAYER_ATK, (sender, param) =>
        {
            CountNumberShot((GameObject)param);
        });
    }

    public override void OnStart()
    {
    }

    public override void OnSwitchOut()
    {
        isActive = false;
    }

    public override void OnSwitchTo()
    {
        isActive = true;
    }

    protected override IEnumerator ActiveIE()
    {
        yield break;
    }

    void CountNumberShot(GameObject bullet)
    {
        if (isActive)
        {
            currHitCount += 1;

            // With amount 3, the third, sixth and ninth counted shots get the effect. Shots fired
            // while inactive are not counted.
            if (currHitCount >= amount)
            {
                bullet.GetComponent<BaseDealDmg>().AddEffect(effectToAttach);
                currHitCount = 0;
            }
        }
    }

    public override string GetDescription()
    {
        return string.Format(effectToAttach.description + " after hit {0} time", fakeAmount);
    }
}
