using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PassiveIncreaseDmg : BasePassive
{
    public float increaseAmount;

    public override void Active(object obj)
    {
    }

    protected override IEnumerator ActiveIE()
    {
        yield break;
    }

    public override void Apply()
    {
        BaseAtk myAtk = owner.GetComponent<BaseAtk>();
        // Raises the percent bonus Binding puts on the weapon's damage: 50 damage with 15 gives 58.
        myAtk.bonusPecentDmg += Mathf.RoundToInt(increaseAmount);
    }

    public override void OnStart()
    {
    }
}
