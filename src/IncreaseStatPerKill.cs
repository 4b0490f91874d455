/*
 * Turns the stat boost into timed stacks. Each enemy death, while fewer than maxStack stacks are
 * running, adds amount for durationStack seconds and then removes it. The base class's permanent
 * boost is never applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Passive/IncreaseStatPerKill")]
public class IncreaseStatPerKill : IncreaseStatGun
{
    public int maxStack;
    int currStack;
    public float durationStack = 5;

    public override void Active(object obj)
    {

    }

    public override void Apply()
    {
        owner.registerListener(EventID.ON_ENEMY_DIE, (sender, param) =>
        {
            if (currStack < maxStack)
            {
                owner.StartCoroutine(ActiveIE());
            }
        });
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
        // currStack rises before the first yield, so the next kill already sees it. With maxStack
        // 3, four quick kills give three stacks.
        currStack++;
        IncreaseStat(true);
        yield return new WaitForSeconds(durationStack);
        IncreaseStat(false);
        currStack--;
    }
}
