/*
 * Boss dash skill: it locks the attacker's movement, AI and attacks and attaches a damage object
 * to the boss. It then tweens the boss with DOTween along the line to the current target, and
 * restores everything after the tween and the shared EndSkill wait.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "BossSkill/DashSkill")]
public class DashSkill : EnemySkill
{
    public LayerMask stopMask;
    public float dashSpeed;
    public float dashDistance;

    public List<DebuffInfo> debuffList = new List<DebuffInfo>();
    public override void Execute(BaseAtk atk)
    {
        atk.anim.SetBool("Dash", true);
        atk.canAttack = false;
        isOnSkill = true;

       
        atk.GetComponent<BaseMove>().CanMove(false);
        myAI.enabled = false;
        GameObject dmgObj = Instantiate(spawnOnSkill, atk.transform);
        atk.BindDmgToBullet(dmgObj, debuffList, percentDmg);


        Vector3 dir = myAI.currTarget.transform.position - atk.transform.position;
        Vector3 newSpot = atk.transform.position + dir.normalized * dashDistance;

        // The raycast against stopMask cuts the dash short at the first hit. For example,
        // dashDistance 5 with a wall 3 units away ends at the hit point, and the duration is
        // distance over dashSpeed, 3 / 10 = 0.3 s.
        RaycastHit2D hit = Physics2D.Raycast(atk.transform.position, dir, dashDistance, stopMask);
        float realDashDistance = dashDistance;
        if (hit)
        {
            realDashDistance = hit.distance;
            newSpot = hit.point;
        }
        float timeDash = realDashDistance / dashSpeed;
        atk.transform
            .DOMove(newSpot, timeDash)
            .OnComplete(() =>
            {
                Destroy(dmgObj);
                atk.StartCoroutine(OnDashEnd(atk));
            });
        

    }

    IEnumerator OnDashEnd(BaseAtk atk)
    {
        atk.anim.SetBool("Dash", false);

        yield return EndSkill(atk);

        atk.GetComponent<BaseMove>().CanMove(true);
        myAI.enabled = true;
        atk.canAttack = true;
    }
}
