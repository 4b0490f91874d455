/*
 * Charges a shot while the button is held. OnPress starts the charge and shows the power slider,
 * OnHold adds frame time to chargeTime, and OnRelease fires a bullet whose size and damage grow
 * with the charge, then resets the charge state.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "AttackType/Charge")]
public class ChargeType : BaseGunType
{

    protected float chargeTime;
    protected float maxChargeTime = Constant.maxChargeTime;

    protected bool isHold;

    public override void Attack()
    {
        
        playerAtk.currWeaponAnimator.SetBool("Fire", true);
        if (attackKey != string.Empty)
        {
            playerAtk.handAnim.SetTrigger(PREPAREKEY);
        }
        var bullet = SpawnBullet(playerAtk.bulletPrefab);
        // With chargeTime 1.5 the bullet is 1.75 times its prefab size, and BindDmgToBullet is
        // called again with 250 after SpawnBullet's own call with 100.
        bullet.transform.localScale = (1+chargeTime*0.5f) * Vector3.one;
        List<DebuffInfo> listDebuff = playerAtk.currGunData.GunData.listDebuff;
        playerAtk.BindDmgToBullet(bullet, listDebuff,100 + 100 * chargeTime);
        playerAtk.DecreaseAmmo();
        playerAtk.Attack(playerAtk.direction);
        playerAtk.powerSlider.gameObject.SetActive(false);
        chargeTime = 0;
        isHold = false;

    }

    public override void OnHold()
    {
        // The slider gets the value from before the increment, and the last step can pass
        // maxChargeTime by one frame's deltaTime.
        if (isHold && chargeTime < maxChargeTime)
        {
            playerAtk.powerSlider.value = chargeTime;
            chargeTime += Time.deltaTime;
        }
    }

    public override void OnPress()
    {
        if (playerAtk.IsNeedReload())
        {
            playerAtk.Reload();
            return;
        }
        if (playerAtk.reAtkTime <= 0)
        {
            isHold = true;
            Debug.Log(playerAtk.gameObject.name);
            playerAtk.powerSlider.gameObject.SetActive(true);

            if (attackKey != string.Empty)
            {
                playerAtk.handAnim.SetTrigger(attackKey);
            }
        }

    }

    /// <summary>
    /// Fires only if a press started the charge; a quick tap still shoots uncharged.
    /// </summary>
    public override void OnRelease()
    {
        if (isHold) Attack();
    }
}
