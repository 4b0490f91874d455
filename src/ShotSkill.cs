/*
 * Fires one projectile from the attack point toward the current target with percentDmg damage and
 * the skill's debuffs, then starts EndSkill.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "EnemyAI/BossSkill/ShotSkill")]
public class ShotSkill : EnemySkill
{
    public List<DebuffInfo> debuffList = new List<DebuffInfo>();

    public override void Execute(BaseAtk atk)
    {
        Debug.Log(currCooldown + " is cooldown");
       

        //find direction

        Vector3 dir = myAI.currTarget.transform.position - atk.transform.position;

        //rotate the sprite

        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        // Subtracting 90 points the spawned object's up axis, not its right axis, at the target. A
        // target straight to the right gives 0 - 90 = -90.
        Quaternion rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);

        GameObject skill = Instantiate(spawnOnSkill, atk.atkPoint.position, rotation);

        atk.BindDmgToBullet(skill, debuffList, percentDmg);

        atk.StartCoroutine(EndSkill(atk));
    }
}
