/*
 * Chase state for a boss that, each frame while a target exists, sets the movement destination to
 * it, turns to face it and attacks when the attack timer allows. It hands control to nextState
 * when the target is gone or when the timer coroutine fires. The movement and attack timers live
 * on myAI's components and are counted down here.
 */
using UnityEngine;
using System.Collections;

[CreateAssetMenu(menuName ="EnemyAI/Boss/BossChaseState")]
public class BossChaseScript : ChaseState
{
    public float endTime = 6;
    Coroutine endCoroutine;
    public override void Facing(Vector2 targetPos)
    {
        base.Facing(targetPos);
    }

    public override void StartState(BaseState fromState, object[] param)
    {
        base.StartState(fromState, param);
        // Leaves chase after endTime seconds even if the target is still alive; leaving earlier
        // stops the timer.
        endCoroutine = myAI.StartCoroutine(EndStateByTime());
    }

    IEnumerator EndStateByTime()
    {
        yield return new WaitForSeconds(endTime);
        myAI.ChangeState(nextState, null);
    }

    public override void StopState()
    {
        base.StopState();
        myAI.StopCoroutine(endCoroutine);
    }

    public override void SwitchState(BaseState currState, BaseState nextState)
    {
        base.SwitchState(currState, nextState);
    }

    public override void UpdateState()
    {
        if (target != null)
        {
            // While currRate is positive it only counts down, so destination, facing and attacks
            // stay unchanged until it reaches zero.
            if (currRate <= 0)
            {
                myAI.myMove.destination = target.transform.position;
                Facing(target.transform.position);
                if (myAI.myAtk.reAtkTime <= 0)
                {
                    myAI.myAtk.Attack(target);
                }
            }
            else
            {
                currRate -= Time.deltaTime;
            }
            // The attack cooldown is ticked by this state, so it also runs down during the
            // currRate wait.
            if (myAI.myAtk.reAtkTime > 0)
            {
                myAI.myAtk.reAtkTime -= Time.deltaTime;
            }

        }
        else
        {
            myAI.ChangeState(nextState, null);
        }

    }

}
