/*
 * Base for enemy skills stored as assets. CallAnimation starts a skill by locking movement and
 * attacks, resetting the cooldown, and then either setting the animation trigger or, when no
 * trigger key is set, calling Execute at once. EndSkill waits durationOfAnimation and unlocks
 * everything. SetAI must run first, because both methods use myAI.
 */
using System.Collections;
using UnityEngine;

public abstract class EnemySkill : ScriptableObject
{
    public float cooldown;

    [HideInInspector]
    public float currCooldown;

    public GameObject spawnOnSkill;

    public float range;

    public float percentDmg;
    protected EnemyAI myAI;

    public AudioClip clip;
    [HideInInspector]
    public bool isOnSkill;

    public string animationStringKey = string.Empty;

    public float durationOfAnimation;

    public abstract void Execute(BaseAtk atk);

    public IEnumerator EndSkill(BaseAtk atk)
    {
        yield return new WaitForSeconds(durationOfAnimation);
        isOnSkill = false;
        atk.canAttack = true;
        atk.isOnAttack = false;
        myAI.myMove.CanMove(true);
    }

    public virtual void CallAnimation(BaseAtk atk)
    {
        if(clip != null)
        {
            AutoSingleton<SoundManager>.Instance.Play(clip);
        }
        myAI.myMove.CanMove(false);
        atk.canAttack = false;
        atk.isOnAttack = true;
        isOnSkill = true;
        currCooldown = cooldown;
        // When a trigger key is set, this method does not call Execute itself.
        if(animationStringKey != string.Empty)
        {
            atk.anim.SetTrigger(animationStringKey);
        }
        else
        {
            Execute(atk);
        }
    }

    public virtual void SetAI(EnemyAI ai)
    {
        myAI = ai;
        currCooldown = cooldown;
    }

}
