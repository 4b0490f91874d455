/*
 * Instant heal skill: Active plays the cast sound if one is set and heals the owner's BaseHp, and
 * ActiveIE does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Skill/Heal")]

public class HealSkill : SkillSO
{
    public int healAmountPercent;
    private BaseHp myHp;
    public override void Active(object obj)
    {
        if (castSkillAudio != null)
        {
            AutoSingleton<SoundManager>.Instance.Play(castSkillAudio);
        }
        // Example: maxHp 200 with healAmountPercent 25 gives 200 / 100f * 25 = 50 hp; the float
        // division keeps fractional amounts.
        myHp.Heal(myHp.maxHp / 100f * healAmountPercent);
    }

    public override void OnStart()
    {
        myHp = owner.GetComponent<BaseHp>();
    }

    protected override IEnumerator ActiveIE()
    {
        yield break;
    }
}
