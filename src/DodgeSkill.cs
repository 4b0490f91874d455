/*
 * A skill asset that, when activated, plays its cast sound if one is set and makes the owner's
 * PlayerHp invincible for duration. OnStart must first cache that PlayerHp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Skill/Dodge")]
public class DodgeSkill : SkillSO
{
    public float duration;
    PlayerHp myHp;
    public override void Active(object obj)
    {
        if (castSkillAudio != null)
            SoundManager.Instance.Play(castSkillAudio);
        myHp.Invincible(duration);
    }

    public override void OnStart()
    {
        myHp = owner.GetComponent<PlayerHp>();
    }

    protected override IEnumerator ActiveIE()
    {
        yield break;
    }
}
