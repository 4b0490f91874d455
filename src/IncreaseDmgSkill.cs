/*
 * Timed damage buff: Active plays the cast sound if one is set and runs ActiveIE on the owner.
 * ActiveIE shows an icon and an effect, raises the owner's BaseAtk bonusPecentDmg by
 * increasePercent for duration seconds, and then removes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Skill/IncreaseDmg")]

public class IncreaseDmgSkill : SkillSO
{
    public int increasePercent;
    public float duration;
    private BaseAtk myAtk;
    public override void Active(object obj)
    {
        if (castSkillAudio != null)
        {
            AutoSingleton<SoundManager>.Instance.Play(castSkillAudio);
        }
        owner.StartCoroutine(ActiveIE());
    }
    protected override IEnumerator ActiveIE()
    {
        myAtk.GetComponent<ReceiveDebuff>().AddStatusIcon(Preload.instance.effectStatusIcon.effectIncreaseDmg, duration);
        myAtk.GetComponent<DisplayEffect>().SetEffect(Preload.instance.effectPrefab.effectIncreaseDmg, duration);
        // Each cast adds and later subtracts its own amount, so overlapping casts stack and unwind
        // independently: with 20 cast twice, the bonus rises by 40 and then falls back by 20 at
        // each end.
        myAtk.bonusPecentDmg += increasePercent;
        yield return new WaitForSeconds(duration);
        myAtk.bonusPecentDmg -= increasePercent;
    }

    public override void OnStart()
    {
        myAtk = owner.GetComponent<BaseAtk>();
    }
}
