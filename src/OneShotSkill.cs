/*
 * Gives each shot fired with its weapon held a chance, set by amount, to mark every BaseDealDmg in
 * the bullet as deadly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Passive/OneShot")]
public class OneShotSkill : BaseGunPassive
{
    public override void Active(object obj)
    {

    }

    public override void Apply()
    {
        owner.registerListener(EventID.ON_PLAYER_ATK, (sender, param) =>
         {
             DealHugeDmg((GameObject)param);
         });
    }

    void DealHugeDmg(GameObject bullets)
    {
        if (isActive)
        {
            // The int range 0 to 101 yields 0 to 100. So rand < amount hits 25 of 101 values for
            // amount 25, never hits for 0, and always hits from 101 up.
            int rand = Random.Range(0, 101);
            if (rand < amount)
            {
                foreach (var bullet in bullets.GetComponentsInChildren<BaseDealDmg>())
                {
                    bullet.isDeadlyDmg = true;
                }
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
