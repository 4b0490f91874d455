/*
 * Spawns the skill object at the attack point without aiming, binds damage with no debuff list,
 * and then starts EndSkill to unlock the attacker.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemyAI/BossSkill/AuraSkill")]
public class NoTargetSkill : EnemySkill
{
    public override void Execute(BaseAtk atk)
    {
        isOnSkill = true;
        GameObject skillObj = Instantiate(spawnOnSkill, atk.atkPoint.transform.position, Quaternion.identity);
        atk.BindDmgToBullet(skillObj, null, percentDmg);
        atk.StartCoroutine(EndSkill(atk));
    }
}
