/*
 * A charge weapon that scatters several copies of the bullet prefab on release instead of one
 * enlarged bullet. Input handling is ChargeType's, while Attack itself checks reload and cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "AttackType/SpawnMultiple")]
public class SpawnMultipleByCharge : ChargeType {

    public int maxObjectSpawn = 8;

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
            float shotAngle = Mathf.Atan2(playerAtk.direction.y
        , playerAtk.direction.x) * Mathf.Rad2Deg;
            List<DebuffInfo> listDebuff = playerAtk.currGunData.GunData.listDebuff;
            // OnHold stops adding once maxChargeTime is reached, so the floor is normally 0 or 1
            // and the count is 1 or 1 + maxObjectSpawn, which is 9 with the default 8.
            for (int i = 0; i < 1 + Mathf.FloorToInt(chargeTime / maxChargeTime) * maxObjectSpawn; i++)
            {
                // The first bullet flies straight, and after it odd indexes get a negative and
                // even ones a positive random offset of 5 to 44 degrees.
                var multi = i % 2 == 0 ? 1 : -1;
                if (i == 0) multi = 0;
                int angleOffset = UnityEngine.Random.Range(5, 45) * multi;
                Quaternion rotate =
                Quaternion.AngleAxis(shotAngle - 90 + angleOffset, Vector3.forward);
               GameObject bulletMain = GameObject.Instantiate(playerAtk.bulletPrefab
                    , playerAtk.atkPoint.position, rotate);
                playerAtk.BindDmgToBullet(bulletMain, listDebuff);

            }


            playerAtk.DecreaseAmmo();
            playerAtk.Attack(playerAtk.direction);
            playerAtk.powerSlider.gameObject.SetActive(false);
            chargeTime = 0;
            isHold = false;
        }
    }


    public override void OnHold()
    {
        base.OnHold();
    }

    public override void OnPress()
    {
        base.OnPress();

    }

    public override void OnRelease()
    {
        base.OnRelease();
        
    }
}
