/*
 * On SetAI, registers the boss's attack component with the SplitSkillManager singleton; Execute
 * hands the work to that manager's SplitToPart.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemyAI/BossSkill/SplitSkill")]
public class SplitSkill : EnemySkill
{
    public override void SetAI(EnemyAI ai)
    {
        base.SetAI(ai);
        SplitSkillManager.instance.bossAtk = ai.myAtk;
    }

    public override void Execute(BaseAtk atk)
    {
        SplitSkillManager.instance.SplitToPart(this);
    }
}
