using UnityEngine;

[CreateAssetMenu(menuName = "EnemyAI/Boss/SplitChase")]
public class SplitChase : BossChaseScript
{
    /// <summary>
    /// param is ignored; the target is always looked up by the Player tag, and base.StartState is
    /// not called.
    /// </summary>
    public override void StartState(BaseState fromState, object[] param)
    {
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<BaseHp>();
        myAI.currState = this;
        myAI.myMove.CanMove(true);
    }

    public override void Facing(Vector2 targetPos)
    {
        base.Facing(targetPos);
    }
    public override void SwitchState(BaseState currState, BaseState nextState)
    {
        base.SwitchState(currState, nextState);
    }

    public override void UpdateState()
    {
        base.UpdateState();
    }
}
