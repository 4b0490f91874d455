/*
 * Spawns a tornado object parented to the attacker so that it follows it, and removes it after
 * durationOfAnimation. It then applies a STUN debuff to the attacker itself and runs EndSkill,
 * which waits durationOfAnimation again before unlocking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "EnemyAI/BossSkill/Ice_cream")]
public class IceCreamSkill : EnemySkill
{
    public override void Execute(BaseAtk atk)
    {
        Debug.Log("ra skill nay");
        atk.StartCoroutine(SkillIE(atk));
    }

    IEnumerator SkillIE(BaseAtk atk)
    {
        isOnSkill = true;
        GameObject tornados =  Instantiate(spawnOnSkill, atk.transform.position, Quaternion.identity);
        tornados.transform.SetParent(atk.transform);
        yield return new WaitForSeconds(durationOfAnimation);
        Destroy(tornados);
        atk.GetComponent<ReceiveDebuff>().AddDirectDebuff(atk.gameObject.GetInstanceID(), EEffectType.STUN, 2f, 0f);
        yield return EndSkill(atk);
    }
}
