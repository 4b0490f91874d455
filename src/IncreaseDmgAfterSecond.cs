/*
 * Boosts one bullet fired with its weapon held, then waits cooldownTime seconds before the next
 * boost. With the default 6, the first shot after each 6-second gap gets scale 2 and has its
 * damage multiplied by amount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Passive/IncreaseDmgAfterSecond")]
public class IncreaseDmgAfterSecond : BaseGunPassive
{
    bool isOnCoolDown;
    public float cooldownTime = 6;


    public override void Apply()
    {
        owner.registerListener(EventID.ON_PLAYER_ATK, (sender, param) =>
        {
            IncreaseDmgBullet((GameObject)param);
        });
    }

    public void IncreaseDmgBullet(GameObject bullet)
    {
        if (isActive && !isOnCoolDown)
        {
            // The scale is set to 2, not multiplied, whatever the bullet's prior scale.
            bullet.transform.localScale = Vector2.one * 2;
            var deals = bullet.GetComponentsInChildren<BaseDealDmg>();
            foreach (var deal in deals)
            {
                deal.MultipleDmg(amount);
            }
            // The cooldown keeps running on the owner after a switch-out, so it can expire while
            // the weapon is put away.
            owner.StartCoroutine(CoolDown());
        }
    }

    public IEnumerator CoolDown()
    {
        isOnCoolDown = true;
        yield return new WaitForSeconds(cooldownTime);
        isOnCoolDown = false;
        Debug.Log("cooldown done");
    }

    public override void OnSwitchTo()
    {
        isActive = true;
    }

    public override void OnSwitchOut()
    {
        isActive = false;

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
