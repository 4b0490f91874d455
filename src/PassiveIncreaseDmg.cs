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
        // Raises base damage by a percent, rounded: 50 damage with 15 gives 58.
        myAtk.originalDmg += Mathf.RoundToInt(myAtk.originalDmg * increaseAmount / 100);
    }

    public override void OnStart()
    {
    }
}
