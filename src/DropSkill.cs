/*
 * Drops numberDrop projectiles onto the target one after another, with dropRate seconds between
 * drops. Each spawns at the top edge of the camera view above the target's current position, is
 * rotated toward the target and is sent there through MoveToPosition. After the last drop the end
 * animation trigger fires and EndSkill restores the attacker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName ="EnemyAI/BossSkill/DropSkill")]
public class DropSkill : EnemySkill
{

    public string endAnimationStringKey;
    public List<DebuffInfo> debuffList = new List<DebuffInfo>();

    public int numberDrop = 1;

    public float dropRate = 0.5f;
    public override void Execute(BaseAtk atk)
    {
        atk.StartCoroutine(ExecuteIE(atk));
    }

    IEnumerator ExecuteIE(BaseAtk atk)
    {
        Debug.LogError("drop");
        for(int i = 0; i < numberDrop; i++)
        {
            Vector2 dropStart = myAI.currTarget.transform.position;
            // Viewport (1,1,1) is the top-right corner of the view, so only its y is used, to lift
            // the start point to the top of the screen.
            Vector2 topScreen = Camera.main.ViewportToWorldPoint(Vector3.one);
            dropStart.y = topScreen.y;

            Vector3 dir = myAI.currTarget.transform.position - (Vector3)dropStart;

            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

            Quaternion rotate = Quaternion.AngleAxis(angle, Vector3.forward);

            GameObject skill = Instantiate(spawnOnSkill, dropStart, rotate);

            atk.BindDmgToBullet(skill, debuffList, percentDmg);

            skill.GetComponent<MoveToPosition>().destination = myAI.currTarget.transform.position;

            yield return new WaitForSeconds(dropRate);
        }


        atk.anim.SetTrigger(endAnimationStringKey);

        yield return EndSkill(atk);
    }
}
