/*
 * Spawns a line of skill objects from the attacker toward the target's position taken at the
 * start, one every delayTime seconds, then runs EndSkill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "BossSkill/SpawnOnDirection")]
public class SpawnOnDirectionSkill : EnemySkill
{
    public float maxDistance;

    public float spacing;

    public float delayTime = 0.1f;
    public List<DebuffInfo> debuffList = new List<DebuffInfo>();

    public override void Execute(BaseAtk atk)
    {
        atk.StartCoroutine(SpawnIE(atk));
    }

    IEnumerator SpawnIE(BaseAtk atk)
    {
        Vector3 dir = myAI.currTarget.transform.position - atk.transform.position;

        // The count is floor(maxDistance / spacing). With maxDistance 5 and spacing 1.5 that gives
        // 3 objects, at 0, 1.5 and 3 units, the first one on the attacker itself.
        int spawnCount = Mathf.FloorToInt(maxDistance / spacing);

        for(int i = 0; i < spawnCount; i++)
        {
            Vector3 newSpot = atk.transform.position + (dir.normalized * i * spacing);
            GameObject spawnObj = Instantiate(spawnOnSkill, newSpot, Quaternion.identity);

            BaseDealDmg[] dealers = spawnObj.GetComponentsInChildren<BaseDealDmg>();

            foreach(BaseDealDmg dealer in dealers)
            {
                atk.BindDmgToBullet(spawnObj, debuffList, percentDmg);
            }

            yield return new WaitForSeconds(delayTime);
        }
        yield return EndSkill(atk);
    }

}
