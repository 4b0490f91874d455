/*
 * A melee attack that remembers the target each time an attack is allowed and draws a debug box
 * cast toward it.
 */
using UnityEngine;

public class EnemyMelee : BaseAtk
{
    public float atkRadius;
	private BaseHp currTarget;
   
	public override void Attack(BaseHp tg)
	{
        if (canAttack)
        {
            base.Attack(tg);
            currTarget = tg;
        }
	}

    /// <summary>
    /// Needs a target set by an earlier Attack; it draws a 2-by-2 box toward the target for
    /// atkRadius, shown for 10 seconds.
    /// </summary>
    public void DoAttack()
    {
        Vector3 diff = currTarget.transform.position - transform.position;
        float distance = diff.magnitude;
        Vector3 dir = diff / distance;       
        ExtDebug.DrawBoxCastBox(transform.position, new Vector3(2, 2, 0), Quaternion.identity, dir, atkRadius, Color.green, 10f);
    }
}
