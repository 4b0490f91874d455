/*
 * A weapon passive that adds amount to the owner's debuff reduceTimeEffect value and takes it back
 * when its weapon is switched out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Passive/ReduceTimeEffect")]
public class ReduceTimeEffect : BaseGunPassive
{
    public override void Active(object obj)
    {
        
    }

    protected override IEnumerator ActiveIE()
    {
        yield break;
    }

    public override void Apply()
    {
        // Adds amount once at setup. The switch methods then add and remove amount in pairs on top
        // of this.
        owner.GetComponent<ReceiveDebuff>().reduceTimeEffect += amount;
    }

    public override void OnStart()
    {
        
    }
    public override void OnSwitchOut()
    {
        owner.GetComponent<ReceiveDebuff>().reduceTimeEffect -= amount;
        isActive = true;
    }
    public override void OnSwitchTo()
    {
        owner.GetComponent<ReceiveDebuff>().reduceTimeEffect += amount;
        isActive = false;
    }
}
