/*
 * Boss state that tweens a SplitEnemyAI back to its originalPos over 1.5 seconds, then asks
 * SplitSkillManager to merge the parts. Its other state hooks do nothing.
 */
using DG.Tweening;
using UnityEngine;


[CreateAssetMenu(menuName = "EnemyAI/Boss/MergeState")]

public class MergeState : BaseState
{
    SplitEnemyAI splitAI;

    public override void StopState()
    {
    }

    public override void StartState(BaseState fromState, object[] param)
    {
        if (myAI != null)
        {
            Debug.LogError(myAI);
            // The cast throws if myAI is not a SplitEnemyAI.
            splitAI = (SplitEnemyAI)myAI;
            myAI.transform.DOMove(splitAI.originalPos, 1.5f).OnComplete(AfterMove);

            void AfterMove()
            {
                Debug.Log("cc");
                SplitSkillManager.instance.MergePart();
            }
        }
    }

    public override void UpdateState()
    {

    }

    public override void SwitchState(BaseState currState, BaseState nextState)
    {

    }

    public override void Facing(Vector2 targetPos)
    {
        base.Facing(targetPos);
    }
}
