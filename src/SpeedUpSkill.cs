/*
 * Timed speed skill: Active plays the cast sound if one is set and runs ActiveIE on the owner.
 * ActiveIE attaches an after-image effect, shows a status icon, and raises BaseMove speed by
 * increaseSpeedPercent for duration seconds, then reverses the boost and removes the effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Skill/SpeedUp")]

public class SpeedUpSkill : SkillSO
{
    private BaseMove myMove;
    public float duration = 5;
    public GameObject afterImageEffectPrefab;
    public float increaseSpeedPercent = 50;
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
        // The effect is parented to the mover's first child, so that child must exist, and the
        // effect's scale and position are copied from the prefab so it sits the same way relative
        // to that child.
        var afterImageEffect = Instantiate(afterImageEffectPrefab, myMove.transform.GetChild(0));
        afterImageEffect.transform.localScale = afterImageEffectPrefab.transform.localScale;
        afterImageEffect.transform.localPosition = afterImageEffectPrefab.transform.localPosition;
        myMove.GetComponent<ReceiveDebuff>().AddStatusIcon(Preload.instance.effectStatusIcon.effectSpeedUp, duration);
        myMove.BonusSpeed(increaseSpeedPercent);
        yield return new WaitForSeconds(duration);
        // The same percent is passed back negated to undo the boost, for example +50 at the start
        // and -50 at the end.
        myMove.BonusSpeed(-increaseSpeedPercent);
        Destroy(afterImageEffect);
    }
    public override void OnStart()
    {
        myMove = owner.GetComponent<BaseMove>();
    }
}
