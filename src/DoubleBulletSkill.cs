/*
 * Skill asset that, when cast, plays its cast sound if one is set and runs a coroutine on the
 * owner. The coroutine sets the owner's PlayerAttack isDouble flag and shows a status icon and
 * effect for duration seconds, then clears the flag. OnStart must run after SetOwner, because it
 * looks up myAtk on the owner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Skill/DoubleBullet")]

public class DoubleBulletSkill :SkillSO
{
    public float duration;
    private PlayerAttack myAtk;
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
        // isDouble is set before the wait and cleared after it, so a second cast inside the window
        // clears the flag when the first cast's timer ends.
        myAtk.isDouble = true;
        myAtk.GetComponent<ReceiveDebuff>().AddStatusIcon(Preload.instance.effectStatusIcon.effectDoubleBullet, duration);
        myAtk.GetComponent<DisplayEffect>().SetEffect(Preload.instance.effectPrefab.effectIncreaseDmg, duration);
        yield return new WaitForSeconds(duration);
        myAtk.isDouble = false;
    }

    public override void OnStart()
    {
        myAtk = owner.GetComponent<PlayerAttack>();
    }
}
