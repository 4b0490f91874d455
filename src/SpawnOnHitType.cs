/*
 * A ShotType that counts its Attack calls. On every procOnHitCount-th call it spawns
 * spawnOnProcPrefab after delayTime seconds, aimed along the direction at that moment.
 */
using UnityEngine;
using System.Collections;

[CreateAssetMenu(menuName = "AttackType/OnHitCount")]
public class SpawnOnHitType : ShotType {

    public int procOnHitCount = 3;
    public float delayTime;
    public GameObject spawnOnProcPrefab;
    int currHit;
    public override void Attack()
    {
        base.Attack();
        if (attackKey != string.Empty)
        {
            playerAtk.handAnim.SetTrigger(attackKey);
            playerAtk.handAnim.SetTrigger(PREPAREKEY);
        }
        // The count rises on every call, even when base.Attack fired nothing because the weapon
        // needed reloading, and with the default 3, calls 3, 6 and 9 trigger it.
        currHit++;
        if (currHit >= procOnHitCount)
        {
            currHit = 0;
            playerAtk.StartCoroutine(ProcDelay());
        }

    }

    System.Collections.IEnumerator ProcDelay()
    {
        yield return new WaitForSeconds(delayTime);
        float angle = Mathf.Atan2(playerAtk.direction.y
               , playerAtk.direction.x) * Mathf.Rad2Deg;
        Quaternion rotate =
            Quaternion.AngleAxis(angle - 90, Vector3.forward);
        SpawnBullet(spawnOnProcPrefab);
        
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
