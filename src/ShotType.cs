/*
 * The basic single shot. Past the cooldown it plays the fire animations, spawns a bullet along the
 * aim, adds a backward copy for doubled guns, spends ammo unless isMelee, posts the attack event
 * and restarts the cooldown. Holding fires again whenever reAtkTime is back at or below zero.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "AttackType/Shot")]
public class ShotType : BaseGunType {
    public bool isMelee;
    public override void Attack()
    {
        if (playerAtk.IsNeedReload())
        {
            playerAtk.Reload();
            return;
        }
        if (playerAtk.reAtkTime <= 0)
        {

            playerAtk.currWeaponAnimator.SetBool("Fire", true);
            if (attackKey != string.Empty)
            {
                playerAtk.handAnim.SetTrigger(attackKey);
                playerAtk.handAnim.SetTrigger(PREPAREKEY);
            }
            var bullet = SpawnBullet(playerAtk.bulletPrefab);


            if (playerAtk.currGunData.GunType == EGunType.Gun && playerAtk.isDouble)
            {


                float shotAngle = Mathf.Atan2(playerAtk.direction.y
                        , playerAtk.direction.x) * Mathf.Rad2Deg;
                Quaternion rotate =
                    Quaternion.AngleAxis(shotAngle - 270, Vector3.forward);
                // The clone copies the bullet as spawned, and shotAngle - 270 aims it backward:
                // direction (0,1) gives 90, so the clone's up axis points down.
                GameObject.Instantiate(bullet
                    , playerAtk.atkPoint.position, rotate);
            }


            if (!isMelee) playerAtk.DecreaseAmmo();

            playerAtk.postEvent(EventID.ON_PLAYER_ATK, bullet);
            playerAtk.reAtkTime = playerAtk.currAtkRate;


        }
            
    }

    public override void OnHold()
    {
        if (playerAtk.reAtkTime <= 0)
        {
            Attack();
        }
    }

    public override void OnPress()
    {
        if (playerAtk.reAtkTime <= 0)
        {
            Attack();
        }

    }

    public override void OnRelease()
    {
    }
}
