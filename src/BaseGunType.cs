/*
 * Abstract base for weapon behaviours kept as ScriptableObject assets. The owner's input calls
 * OnPress, OnHold and OnRelease, subclasses decide when Attack fires, and SpawnBullet creates the
 * aimed projectiles. SetOwner must run first, since every method reads playerAtk.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BaseGunType : ScriptableObject
{
    public string attackKey;
    protected const string PREPAREKEY = "Prepared";
    protected PlayerAttack playerAtk;

    public abstract void OnPress();

    public abstract void OnRelease();

    public abstract void OnHold();

    public abstract void Attack();

    public virtual GameObject SpawnBullet(GameObject spawnObj, float multiple = 100)
    {
        // The bullet's local up axis is turned to follow direction: for (1,0) Atan2 gives 0
        // degrees, and a -90 degree turn points up along +x.
        float shotAngle = Mathf.Atan2(playerAtk.direction.y
                , playerAtk.direction.x) * Mathf.Rad2Deg;
        Quaternion rotate =
            Quaternion.AngleAxis(shotAngle - 90, Vector3.forward);
        GameObject bullet = GameObject.Instantiate(spawnObj
            , playerAtk.atkPoint.position, rotate);

        playerAtk.BindDmgToBullet(bullet, playerAtk.currGunData.GunData.listDebuff, multiple);

        AutoSingleton<SoundManager>.Instance.Play(playerAtk.currGunData.GunData.shotClip);
        return bullet;
    }

    public virtual void OnStart()
    {

    }

    public void SetOwner(PlayerAttack plAtk)
    {
        playerAtk = plAtk;
    }

}
