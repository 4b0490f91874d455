/*
 * Suicide attacker: Attack sets the attack trigger. DoExplosion spawns the damaging bulletPrefab
 * at the enemy's position, binds its debuffs at full damage, and then kills the enemy by dealing
 * 9999 damage to its own BaseHp. CallPrepareAnimation is guarded by isPrepared, so it acts at most
 * once; it stops movement until EndPrepare restores it.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySuicideAttack : BaseAtk
{
   
    bool isPrepared;

    public List<DebuffInfo> listDebuff = new List<DebuffInfo>();

    // Start is called before the first frame update
    void Start()
    {
        Binding();
    }

    void CallPrepareAnimation()
    {
        if(!isPrepared)
        {
            myMove.CanMove(false);
            anim.SetTrigger("Prepare");
          
            isPrepared = true;
        }
    }

   public void EndPrepare()
    {
        myMove.CanMove(true);
    }

    void CallAttackAnimation()
    {
        anim.SetTrigger(ATTACK_ANIM_STRING);
        

    }
    public void DoExplosion()
    {
        GameObject bullet = Instantiate(bulletPrefab, transform.position, Quaternion.identity);

        BindDmgToBullet(bullet, listDebuff, 100f);

        GetComponent<BaseHp>().TakeDmgCalculate(9999, false);
    }

    public override void Attack(BaseHp target)
    {
        if (canAttack)
        {
            base.Attack(target);
            CallAttackAnimation();
        }
    }
}
