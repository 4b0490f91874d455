/*
 * Throws a boomerang after a short wind-up. Ammo and cooldown are taken at once, then a coroutine
 * on the owner spawns the projectile 0.3 seconds later and sets up its flight, with an optional
 * second one thrown backward.
 */
using UnityEngine;
using System.Collections;

[CreateAssetMenu(menuName = "AttackType/Boomerang")]
public class BoomerangType : ShotType
{


    public override void Attack()
    {
        // A weapon that needs reloading just returns here without calling Reload, and an empty
        // attackKey also blocks the throw.
        if (playerAtk.IsNeedReload())
        {
            return;
        }
        if (playerAtk.reAtkTime <= 0 && attackKey != string.Empty)
        {
            playerAtk.handAnim.SetTrigger(attackKey);
            playerAtk.handAnim.SetTrigger(PREPAREKEY);
          
            // The coroutine runs on playerAtk because a ScriptableObject cannot start one, and it
            // reads direction only when it resumes, so the aim is taken 0.3 seconds after the
            // press.
            playerAtk.StartCoroutine(DelayBoomerang());
            playerAtk.DecreaseAmmo();
            playerAtk.reAtkTime = playerAtk.currAtkRate;
        }

    }

    System.Collections.IEnumerator DelayBoomerang()
    {

        yield return new WaitForSeconds(0.3f);
        var bullet = SpawnBullet(playerAtk.bulletPrefab);

        bullet.GetComponent<BoomerangMove>().SetUpBoomerang(playerAtk);


        if (playerAtk.currGunData.GunType == EGunType.Gun && playerAtk.isDouble)
        {


            float shotAngle = Mathf.Atan2(playerAtk.direction.y
                    , playerAtk.direction.x) * Mathf.Rad2Deg;
            Quaternion rotate =
                Quaternion.AngleAxis(shotAngle - 270, Vector3.forward);
            // Cloning the fired bullet copies its components and the damage already bound to it;
            // the flight is set up again, since its target and slot are not copied.
            GameObject bullet2 = GameObject.Instantiate(bullet
                , playerAtk.atkPoint.position, rotate);
            bullet2.GetComponent<BoomerangMove>().SetUpBoomerang(playerAtk);
        }
        playerAtk.postEvent(EventID.ON_PLAYER_ATK, bullet);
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
