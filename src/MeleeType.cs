/*
 * A close-range attack built on ShotType that overrides all its input methods. Each press or held
 * frame past the cooldown spawns a bullet and, for doubled guns, a backward copy, then spends ammo
 * and restarts the cooldown, with no hand animation triggers.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "AttackType/Meele")]
public class MeleeType : ShotType
{

    /// <summary>
    /// No cooldown check here; OnPress and OnHold check it first.
    /// </summary>
    public override void Attack()
    {
        if (playerAtk.IsNeedReload())
        {
            playerAtk.Reload();
            return;
        }
        var bullet = SpawnBullet(playerAtk.bulletPrefab);
        // The copy is turned 180 degrees from the main shot, since shotAngle - 270 equals
        // shotAngle - 90 - 180.
        if (playerAtk.currGunData.GunType == EGunType.Gun && playerAtk.isDouble)
        {

            float shotAngle = Mathf.Atan2(playerAtk.direction.y
                    , playerAtk.direction.x) * Mathf.Rad2Deg;
            Quaternion rotate =
                Quaternion.AngleAxis(shotAngle - 270, Vector3.forward);
            GameObject.Instantiate(bullet
                , playerAtk.atkPoint.position, rotate);
        }
        // Ammo is taken whatever the inherited isMelee flag says.
        playerAtk.DecreaseAmmo();
        playerAtk.postEvent(EventID.ON_PLAYER_ATK,bullet);
        playerAtk.reAtkTime = playerAtk.currAtkRate;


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
