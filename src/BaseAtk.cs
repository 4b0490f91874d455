using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attack stats and the damage handed to spawned bullets. Current stats come from the original
/// ones plus bonuses: damage 50 with IncreaseDmg(10) and bonusPecentDmg 20 gives (50 + 10) x 1.2 = 72.
/// </summary>
public class BaseAtk : BaseCharacter
{
    public const string ATTACK_ANIM_STRING = "Attack1";

    public Animator anim;
    public string attackStringTrigger = ATTACK_ANIM_STRING;
    public BaseMove myMove;
    public Transform atkPoint;
    public GameObject bulletPrefab;
    /// <summary>
    /// Layers the bullets of this attacker damage (the enemies for the player, the player for
    /// enemies).
    /// </summary>
    public LayerMask targetLayer;

    public int originalDmg;
    public float originalAtkRate;
    public float atkRange;
    public int critRate;

    [HideInInspector]
    public int currDmg;
    [HideInInspector]
    public float currAtkRate;
    [HideInInspector]
    public int bonusPecentDmg;
    [HideInInspector]
    public float reAtkTime;
    [HideInInspector]
    public BaseHp currTarget;
    [HideInInspector]
    public bool canAttack = true;
    [HideInInspector]
    public bool isOnAttack;
    [HideInInspector]
    public bool isEllite;

    /// <summary>
    /// Invoked on every attack, before the attack animation is triggered.
    /// </summary>
    [System.NonSerialized]
    public System.Action act;

    float bonusDmg;

    /// <summary>
    /// Recomputes current damage and attack rate (seconds between attacks) from the original
    /// values and the bonuses.
    /// </summary>
    public void Binding()
    {
        currDmg = Mathf.RoundToInt((originalDmg + bonusDmg) * (100 + bonusPecentDmg) / 100f);
        currAtkRate = originalAtkRate;
    }

    /// <summary>
    /// Adds a flat damage bonus; a negative amount takes it back.
    /// </summary>
    public void IncreaseDmg(float amount)
    {
        bonusDmg += amount;
        Binding();
    }

    /// <summary>
    /// Starts an attack on target: restarts the cooldown and triggers the attack animation. The
    /// damage itself is dealt by the subclass, usually from an animation event.
    /// </summary>
    public virtual void Attack(BaseHp target)
    {
        currTarget = target;
        OnAttack();
        if (anim != null)
        {
            anim.SetTrigger(attackStringTrigger);
        }
    }

    /// <summary>
    /// Called by charge weapons once their bullets are out: restarts the cooldown.
    /// </summary>
    public void Attack(Vector2 direction)
    {
        OnAttack();
    }

    void OnAttack()
    {
        Binding();
        reAtkTime = currAtkRate;
        if (act != null)
        {
            act();
        }
    }

    /// <summary>
    /// Hands damage (percentDmg of the current damage, doubled on a crit rolled from critRate),
    /// the target layers, this attacker and the debuffs to every BaseDealDmg on the spawned object.
    /// </summary>
    public void BindDmgToBullet(GameObject bullet, List<DebuffInfo> listDebuff, float percentDmg = 100)
    {
        Binding();
        int dmg = Mathf.RoundToInt(currDmg * percentDmg / 100f);
        bool isCrit = critRate > 0 && Random.Range(0, 100) < critRate;
        if (isCrit)
        {
            dmg *= 2;
        }
        ECharacter from = this is PlayerAttack ? ECharacter.PLAYER : ECharacter.ENEMY;
        foreach (var dealer in bullet.GetComponentsInChildren<BaseDealDmg>())
        {
            dealer.BindingBulletInfo(dmg, targetLayer, from, listDebuff, gameObject, isCrit, 1f);
        }
    }
}
