/*
 * A weapon passive that, while subscribed, may spawn spawnPrefab at the owner's position each time
 * the owner loses health. The attacker gives the spawn percentageDmg of its damage. It subscribes
 * to the take-damage delegate on switch-in and unsubscribes on switch-out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Passive/SpawnOnTakeDmg")]
public class SpawnOnTakeDmg : BaseGunPassive
{
    protected BaseHp hp;
    protected BaseAtk atk;
    public GameObject spawnPrefab;
    public float percentageDmg;

    public override void Active(object obj)
    {
    }

    public override void Apply()
    {
        // Both components are cached once here and used by the switch methods and by subclasses.
        hp = owner.GetComponent<BaseHp>();
        atk = owner.GetComponent<BaseAtk>();
    }

    public override void OnStart()
    {
    }

    public override void OnSwitchOut()
    {
        // Unsubscribes only when it was active, so a switch-out before any switch-in removes
        // nothing.
        if (isActive)
        {
            hp.deleOnTakeDmg -= OnTakeDmg;
        }
    }

    public override void OnSwitchTo()
    {
        hp.deleOnTakeDmg += OnTakeDmg;
        isActive = true;
    }

    bool OnTakeDmg()
    {
        // Rolls 0 to 100 and spawns when the roll is below amount. It returns false either way.
        int chance = Random.Range(0, 101);
        if (chance < amount)
        {
            GameObject bullet = Instantiate(spawnPrefab, owner.transform.position, Quaternion.identity);
            atk.BindDmgToBullet(bullet, null, percentageDmg);
        }
        return false;
    }

    protected override IEnumerator ActiveIE()
    {
        yield break;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
