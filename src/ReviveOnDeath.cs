/*
 * A general passive that turns the owner's first lethal hit into a revive at pecentHpOnRevive
 * percent of HP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Passive/ReviveOnDeath")]

public class ReviveOnDeath : BasePassive
{
    public int pecentHpOnRevive = 30;
    bool isOnCoolDown;
    PlayerHp playerHp;
    public override void Apply()
    {
        playerHp = owner.GetComponent<PlayerHp>();
        playerHp.deleOnTakeLethalDmg += OnTakeLethalDmg;
    }

    public bool OnTakeLethalDmg()
    {
        if (!isOnCoolDown)
        {
            playerHp.Revive(pecentHpOnRevive);
            isOnCoolDown = true;
            // Returning true tells PlayerHp.Death to skip the death sequence. Nothing in this
            // class clears isOnCoolDown, so it fires once per instance.
            return true;
        }
        return false;
    }
    public override void Active(object obj)
    {
    }

    protected override IEnumerator ActiveIE()
    {
        yield break;
    }

    public override void OnStart()
    {
    }
}
