using UnityEngine;

/// <summary>
/// Boss attack: the basic attack waits while a skill holds canAttack, and its animation event
/// DoAttack shoots bulletPrefab at the target.
/// </summary>
public class BossAtk : BaseAtk
{
    public override void Attack(BaseHp target)
    {
        if (canAttack)
        {
            base.Attack(target);
        }
    }

    /// <summary>
    /// Called from the attack animation. Arcing bullets (ParabolMove) are aimed at the target's
    /// position.
    /// </summary>
    public void DoAttack()
    {
        if (currTarget == null)
        {
            return;
        }
        Vector3 dir = currTarget.transform.position - transform.position;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        GameObject bullet = Instantiate(bulletPrefab, atkPoint.position, Quaternion.AngleAxis(angle, Vector3.forward));
        BindDmgToBullet(bullet, null);
        ParabolMove parabol = bullet.GetComponent<ParabolMove>();
        if (parabol != null)
        {
            parabol.Fire(currTarget.transform.position);
        }
    }
}
