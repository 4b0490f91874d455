/*
 * Fires a beam on press and ends it on release, keeping the spawned BeamMove between the two
 * calls.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AttackType/Beam")]
public class BeamType : BaseGunType
{
    protected BeamMove beam;

    public override void Attack()
    {
        if (playerAtk.IsNeedReload())
        {
            playerAtk.Reload();
            return;
        }
        // The beam spawns only when reAtkTime is at or below zero, and this type changes neither
        // ammo nor reAtkTime itself.
        if (playerAtk.reAtkTime <= 0)
        {
          
            playerAtk.currWeaponAnimator.SetBool("Fire",true);
            var bullet = SpawnBullet(playerAtk.bulletPrefab);
            beam = bullet.GetComponent<BeamMove>();
            beam.playerAtk = playerAtk;
        }
    }

    public override void OnHold()
    {
    }

    public override void OnPress()
    {
        Debug.Log("beammm");
        Attack();
    }

    public override void OnRelease()
    {
        if(beam!=null)
        {
            beam.OnReleaseAttack();
            beam = null;
        }
    }
}
