/*
 * Fires a burst of numberOfBullet shots, delayBetweenBullet seconds apart, from a coroutine on the
 * owner. It spends one ammo for the whole burst and starts the cooldown only after the burst ends.
 */
using UnityEngine;
using System.Collections;

[CreateAssetMenuAttribute(menuName = "AttackType/ShotMulti")]
public class ShotMultiple : BaseGunType {

    /// <summary>
    /// so phat toi da khi bam vao nut ban 
    /// </summary>

    public int numberOfBullet = 3;
    /// <summary>
    /// The wait also follows the last shot, so 3 shots at 0.5 take 1.5 seconds before reAtkTime is
    /// set.
    /// </summary>
    public float delayBetweenBullet = 0.5f;

    System.Collections.IEnumerator attackRoutine;

    /// <summary>
    /// Only one burst may run at a time; attackRoutine stays set until the burst ends.
    /// </summary>
    public override void Attack()
    {
        if (playerAtk.IsNeedReload())
        {
            playerAtk.Reload();
            return;
        }
        if (playerAtk.reAtkTime <= 0)
        {
            
            // reAtkTime is not reset until the burst ends, so OnHold keeps calling Attack every
            // frame, and this check is what stops those calls from starting a second burst.
            if(attackRoutine!=null)
            return;

            attackRoutine = AttackIE();
            playerAtk.StartCoroutine(attackRoutine);
        }
    }

    System.Collections.IEnumerator AttackIE()
    {
        playerAtk.DecreaseAmmo();
        for (int i = 0; i < numberOfBullet; i++)
        {

            if (attackKey != string.Empty)
            {
                Debug.Log("attack--" + attackKey);
                playerAtk.handAnim.SetTrigger(attackKey);
                playerAtk.handAnim.SetTrigger(PREPAREKEY);
            }
            playerAtk.currWeaponAnimator.SetBool("Fire", true);
            var bullet = SpawnBullet(playerAtk.bulletPrefab);

            // For doubled guns a second bullet is cloned from the first and aimed the opposite
            // way.
            if (playerAtk.currGunData.GunType == EGunType.Gun && playerAtk.isDouble)
            {


                float shotAngle = Mathf.Atan2(playerAtk.direction.y
                        , playerAtk.direction.x) * Mathf.Rad2Deg;
                Quaternion rotate =
                    Quaternion.AngleAxis(shotAngle - 270, Vector3.forward);
                GameObject.Instantiate(bullet
                    , playerAtk.atkPoint.position, rotate);
            }



           playerAtk.postEvent(EventID.ON_PLAYER_ATK, bullet);

            yield return new WaitForSeconds(delayBetweenBullet);
        }

        playerAtk.reAtkTime = playerAtk.currAtkRate;
        // Clearing the field lets the next Attack start a new burst.
        attackRoutine = null;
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
