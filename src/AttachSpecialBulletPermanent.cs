/*
 * Attaches effectToAttach to each bullet the owner fires while this passive's weapon is in use.
 * OnSwitchTo and OnSwitchOut flip isActive, and the ON_PLAYER_ATK listener set in Apply checks it
 * on every shot.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[CreateAssetMenu(menuName = "Passive/AttachSpecialBulletPermanent")]
public class AttachSpecialBulletPermanent : BaseGunPassive
{
    public BaseAttachBullet effectToAttach;

    public override void Active(object obj)
    {

    }
    public override void Apply()
    {
        owner.registerListener(EventID.ON_PLAYER_ATK, (sender, param) =>
        {
            AttachToBullet((GameObject)param);
        });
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

    void AttachToBullet(GameObject bullet)
    {
        if (isActive)
        {
            // The effect goes on the BaseDealDmg of the bullet's root object, not on its children.
            bullet.GetComponent<BaseDealDmg>().AddEffect(effectToAttach);
        }
    }
}
