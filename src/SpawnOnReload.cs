/*
 * A passive that reuses SpawnOnTakeDmg's prefab, damage percentage and cached attacker, but spawns
 * on reload instead of on being hit. The reload event is posted as PlayerAttack's reload coroutine
 * begins. Each spawn starts a cooldown during which later reloads spawn nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Passive/SpawnOnReload")]
public class SpawnOnReload : SpawnOnTakeDmg
{
    public float cooldown;
    bool isCooldown;
    public override void Active(object obj)
    {
    }
    public override void Apply()
    {
        // The base Apply only caches hp and atk. Because OnSwitchTo is overridden here, the base
        // take-damage subscription is never made.
        base.Apply();
        owner.registerListener(EventID.PLAYER_RELOAD_AMMO, (sender, param) =>
        {
            OnReload();
        });
    }

    public override void OnStart()
    {
        
    }
    void OnReload()
    {
        if (isActive && !isCooldown)
        {
            GameObject bullet = Instantiate(spawnPrefab, owner.transform.position, Quaternion.identity);
            atk.BindDmgToBullet(bullet, null, percentageDmg);
            // The cooldown runs on the owner, since this asset cannot start coroutines itself.
            owner.StartCoroutine(CooldownIE());
        }
    }
    IEnumerator CooldownIE()
    {
        isCooldown = true;
        yield return new WaitForSeconds(cooldown);
        isCooldown = false;
    }
    public override void OnSwitchOut()
    {
        isActive = false;
    }
    public override string GetDescription()
    {
        // Formats with this class's cooldown, the one CooldownIE waits.
        return string.Format(_description, cooldown);
    }
    public override void OnSwitchTo()
    {
        isActive = true;
    }

    protected override IEnumerator ActiveIE()
    {
        yield break;
    }
}
