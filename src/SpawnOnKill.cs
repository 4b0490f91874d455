/*
 * A weapon passive that, while its weapon is selected, has a chance on each enemy death to spawn
 * spawnObj where the enemy died. The owner's attacker gives the spawn percentageDmg of its damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Passive/SpawnOnKill")]
public class SpawnOnKill : BaseGunPassive
{
    public GameObject spawnObj;
    public float percentageDmg;
    public override void Active(object obj)
    {

    }


    public override void Apply()
    {
        owner.registerListener(EventID.ON_ENEMY_DIE, (sender, param) =>
        {
            // The event parameter is the enemy's Vector3 death position.
            OnEnemyKill((Vector3)param);
        });
    }
    void OnEnemyKill(Vector2 enemyDiePosition)
    {
        if (isActive)
        {
            // The integer range excludes its upper bound, so the roll is 0 to 100. With amount 25,
            // 25 of the 101 values pass, about 24.8%.
            int chance = Random.Range(0, 101);
            if (chance < amount)
            {
                GameObject bullet = Instantiate(spawnObj, enemyDiePosition, Quaternion.identity);
                owner.GetComponent<BaseAtk>().BindDmgToBullet(bullet, null, percentageDmg);
            }

        }
    }
    public override void OnStart()
    {
        
    }
    public override void OnSwitchOut()
    {
        isActive = false;
    }

    public override void OnSwitchTo()
    {
        isActive = true;
    }

    protected override IEnumerator ActiveIE()
    {
        yield break;
    }
}
