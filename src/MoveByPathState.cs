/*
 * Takes a Vector2 as the first start parameter and sets it as the movement destination. It does
 * nothing on update, switch or stop. The cast throws if param[0] is not a Vector2.
 */
using UnityEngine;

public class MoveByPathState : BaseState
{
    public Vector2 vt;
    public override void StartState(BaseState fromState, object[] param)
    {
        vt = (Vector2)param[0];
        myAI.myMove.destination = vt;

    }

    public override void StopState()
    {
    }

    public override void SwitchState(BaseState currState, BaseState nextState)
    {
    }

    public override void UpdateState()
    {
    }
}
