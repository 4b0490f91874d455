/*
 * Runs the chase step of an enemy's state machine. StartState takes the target from param[0],
 * which must be a BaseHp. Each frame UpdateState steers toward the target, faces it and attacks
 * when it is in range and the attack cooldown has run out. Once the target is null or destroyed,
 * control passes to nextState. StopState resets the scan delay for the next entry.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemyAI/Common/ChaseState")]
public class ChaseState : BaseState
{
    protected BaseHp target;
    private bool inProcess = false;
   
    public override void StartState(BaseState fromState , object[] param)
    {        
        myAI.currState = this;       
        target = (BaseHp)param[0];
        myAI.myMove.CanMove(true);
    }

    public override void Facing(Vector2 targetPos)
	{
        base.Facing(targetPos);
        Vector3 diff = targetPos - (Vector2)myAI.transform.position;
        float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;         
   
    }

    public override void UpdateState()
    {      
        if (target!= null)
        {
            // While currRate is above zero the state only counts down; chasing starts once the
            // delay set in StopState has elapsed.
            if (currRate <= 0)
            {
                myAI.myMove.destination = target.transform.position;
                Facing(target.transform.position);
                if (Vector2.Distance(myAI.transform.position, target.transform.position) < myAI.myAtk.atkRange && myAI.myAtk.reAtkTime <= 0f)
                {
                    myAI.myAtk.Attack(target);                 
                }
            }
            else
            {
                currRate -= Time.deltaTime;
            }
            // The attack cooldown is counted down here, so it runs only while this state is
            // active.
            if (myAI.myAtk.reAtkTime > 0f)
            {
                myAI.myAtk.reAtkTime -= Time.deltaTime;
            }
        }
        else
        {           
            myAI.ChangeState(nextState);
        }
    }

    public override void StopState()
    {      
        myAI.prevousState = this;
        currRate = scanRate;
        if(myAI.IEFinder!= null)
        {
            myAI.StopCoroutine(myAI.IEFinder);
        } 
        inProcess = false;
    }
}
