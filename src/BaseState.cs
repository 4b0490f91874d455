using UnityEngine;

/// <summary>
/// One AI state. The assets are cloned per character (EnemyAI.Start), which then sets myAI and
/// nextState. currRate counts down to the next scan, which happens every scanRate seconds.
/// </summary>
public class BaseState : ScriptableObject
{
    [HideInInspector]
    public BaseAI myAI;
    [HideInInspector]
    public BaseState nextState;
    public float currRate;
    public float scanRate;

    public virtual void StartState(BaseState fromState, params object[] param)
    {
        myAI.currState = this;
    }

    public virtual void UpdateState()
    {
    }

    public virtual void StopState()
    {
        myAI.prevousState = this;
    }

    public virtual void SwitchState(BaseState currState, BaseState nextState)
    {
        myAI.ChangeState(nextState);
    }

    public virtual void Facing(Vector2 targetPos)
    {
        float dx = targetPos.x - myAI.transform.position.x;
        if (dx > 0)
        {
            myAI.myMove.Facing(true);
        }
        else if (dx < 0)
        {
            myAI.myMove.Facing(false);
        }
    }
}
