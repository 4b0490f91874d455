/*
 * Enemy skill whose SetAI uses the base setup of owner and cooldown.
 */
using UnityEngine;

public class HotDogSkill : EnemySkill
{

    public override void Execute(BaseAtk atk)
    {
        
    }

    void RemoveInvicible()
    {

    }

    public override void SetAI(EnemyAI ai)
    {
        base.SetAI(ai);
    }
}
