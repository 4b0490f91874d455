/*
 * Two-phase boss skill. The first CallAnimation only sets the Prepare trigger and stops movement.
 * The next Execute ends preparation, speeds the boss up and switches range from prepareRange to
 * explosionRange. Later CallAnimation calls set the attack trigger. Each later Execute spawns
 * explosionPrefab and kills the boss without leaving a corpse.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemyAI/BossSkill/SuicideSkill")]
public class SuicideSkill : EnemySkill
{
    public float prepareRange;
    public float explosionRange;

    private bool isPrepared;
    private bool needExplosion;
    public GameObject explosionPrefab;

    public AudioClip runClip;
    public AudioClip explosionClip;

    public override void Execute(BaseAtk atk)
    {
        // EndPrepare sets needExplosion, so the first Execute finishes preparation and every later
        // one explodes.
        if(!needExplosion)
        {
            EndPrepare();
        }
        else
        {
            DoExplosion();
        }
    }

    public override void SetAI(EnemyAI ai)
    {
        base.SetAI(ai);
        range = prepareRange;
    }

    public override void CallAnimation(BaseAtk atk)
    {
        if(!isPrepared)
        {
            CallPrepareAnimation();
        }
        else
        {
            CallAttackAnimation();
        }
    }

    void CallPrepareAnimation()
    {
        if(!isPrepared)
        {
            isPrepared = true;
            isOnSkill = true;
            myAI.myMove.CanMove(false);
            myAI.myAtk.anim.SetTrigger("Prepare");


        }
    }

    public void EndPrepare()
    {
        needExplosion = true;
        // EndSkill runs as a coroutine and restores movement after durationOfAnimation. The speed
        // bonus and the range switch below take effect immediately.
        myAI.myAtk.StartCoroutine(EndSkill(myAI.myAtk));
        myAI.myMove.BonusSpeed(50);
        AutoSingleton<SoundManager>.Instance.Play(runClip);
        range = explosionRange;
    }
    void CallAttackAnimation()
    {
        AutoSingleton<SoundManager>.Instance.Play(explosionClip);
        myAI.myAtk.anim.SetTrigger(BaseAtk.ATTACK_ANIM_STRING);
        myAI.myAtk.canAttack = false;
    }

    void DoExplosion()
    {
        GameObject skillObj = Instantiate(explosionPrefab, myAI.transform.position, Quaternion.identity);
        myAI.myAtk.BindDmgToBullet(skillObj, null, 100);
        myAI.myHp.isNotSpawnCorpse = true;
        myAI.myHp.TakeDmgCalculate(9999, false);
    }


}
