/*
 * A charge shot that, on release, first spawns an extra bullet picked by how far chargeTime
 * reached in allThreshHold, then fires the normal charged bullet through ChargeType.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AttackType/SpawnDependCharge")]
public class SpawnDependChargeType : ChargeType {

    public float[] allThreshHold;
    public GameObject[] allSpawnBullet;

    public override void Attack()
    {
        playerAtk.currWeaponAnimator.SetBool("Fire", true);
        int tierIndex = -1;
        // The scan stops at the first threshold not reached: with thresholds 0.5, 1 and 2 and a
        // charge of 1.2, index 1 is picked, and below 0.5 no extra bullet spawns.
        for (int i=0; i < allThreshHold.Length; i++)
        {
            if (chargeTime >= allThreshHold[i])
            {
                tierIndex = i;
            }
            else
            {
                break;
            }
        }
        if (tierIndex != -1)
        {
            SpawnBullet(allSpawnBullet[tierIndex], 100 + 100 * chargeTime);
        }
        // The extra bullet must come first, because base.Attack resets chargeTime.
        base.Attack();
        chargeTime = 0;
        isHold = false;
    }


    public override void OnHold()
    {
        base.OnHold();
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
            base.OnPress();
        }

    }

    public override void OnRelease()
    {
        if (isHold) Attack();
    }
}
