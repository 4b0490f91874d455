/*
 * Spawns an explosion on the owner each time its PlayerHp reports the shield depleted, at most
 * once per coolDownTime. The blast's damage scales with the owner's max HP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Passive/ExplodeOnDamage")]
public class ExplodeOnDmg : BasePassive
{
    public GameObject explosionObj;
    bool isOnCoolDown;
    public float dmgByHp;


    public override void Apply()
    {
        owner.GetComponent<PlayerHp>().deleOnShieldDepleted += OnShieldDepleted;

    }

    public bool OnShieldDepleted()
    {
        if (!isOnCoolDown)
        {
            var explosion = Instantiate(explosionObj, owner.transform.position, Quaternion.identity);
            // dmgByHp is a percent of max HP, rounded up: max HP 120 with 12.5 gives 15, and 100
            // with 12.5 gives 12.5, which becomes 13.
            float dmg = owner.GetComponent<BaseHp>().maxHp * dmgByHp / 100;
            explosion.GetComponent<BaseDealDmg>().dmg = Mathf.CeilToInt(dmg);
            owner.StartCoroutine(CooldownIE());
        }
        return false;
    }

    IEnumerator CooldownIE()
    {
        isOnCoolDown = true;
        yield return new WaitForSeconds(coolDownTime);
        isOnCoolDown = false;
    }
    public override void Active(object obj)
    {
    }

    protected override IEnumerator ActiveIE()
    {
        yield break;
    }

    public override void OnStart()
    {
    }
}
