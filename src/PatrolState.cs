/*
 * An enemy AI state that wanders by sending the A* mover to random points near itself. Each time a
 * path finishes or is missing, it picks a new one. Meanwhile it counts down a scan timer. When the
 * timer expires, it looks up the Player-tagged object and, if that object has BaseHp, makes it the
 * target and hands control to nextState.
 */
using Pathfinding;
using UnityEngine;

[CreateAssetMenu(menuName ="EnemyAI/Common/PatrolState")]
public class PatrolState : BaseState
{
    public Vector3 finalPoint;
    Seeker seeker;
    private bool inState;
    private int directX;
    private int directY;

    public override void UpdateState()
    {
        if (!myAI.myMove.aiAStar.pathPending)
        {
            // A new point is chosen only once no path request is pending, so a search in progress
            // is not replaced every frame.
            if (myAI.myMove.aiAStar.reachedEndOfPath || !myAI.myMove.aiAStar.hasPath)
            {
                GetPointRandom();
                myAI.myMove.destination = finalPoint;
                myAI.myMove.aiAStar.SearchPath();
            }

        }
        if (currRate <= 0)
        {
            BaseHp target = GameObject.FindGameObjectWithTag("Player").GetComponent<BaseHp>();

            // If no BaseHp is found, the timer restarts from scanRate and the patrol continues.
            if (target != null)
            {
                myAI.currTarget = target.gameObject;
                myAI.ChangeState(nextState, target);
            }
            else
                currRate = scanRate;
        }
        else
        {
            currRate -= Time.deltaTime;
        }
    }

    public override void SwitchState(BaseState currState, BaseState nextState)
    {
    }

    public override void StopState()
    {
        myAI.prevousState = this;
        inState = false;
    }

    public override void StartState(BaseState fromState, params object[] param)
    {
        // The Seeker is looked up once and kept for later entries into this state.
        if (seeker == null)
        {
            seeker = myAI.GetComponent<Seeker>();
        }
        inState = true;
        myAI.currState = this;
        myAI.myMove.CanMove(true);
        GetPointRandom();
    }

    public void GetPointRandom()
    {
        // Picks a point inside a sphere of radius searchRange, flattens it onto the plane, then
        // offsets it by the AI's position. Example: range 5 and a sphere sample of (0.2, -0.6,
        // 0.7) give (1, -3, 0) plus the position.
        finalPoint = Random.insideUnitSphere * myAI.mySearch.searchRange;
        finalPoint.z = 0;        
        finalPoint += myAI.myMove.aiAStar.position;
    }
}
