using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Health of a character. The hooks are plain delegates so handlers can be added with += or set
/// with =; deleOnTakeLethalDmg returning true tells the subclass to cancel the death.
/// </summary>
public class BaseHp : BaseCharacter
{
    public float maxHp;
    public float currHp;
    public Slider hpSlider;
    [HideInInspector]
    public bool isInvicible;
    [HideInInspector]
    public bool isNotSpawnCorpse;
    /// <summary>
    /// Objects (item drops) spawned where the character dies.
    /// </summary>
    public List<GameObject> spawnOnDestroyList = new List<GameObject>();

    [NonSerialized]
    public Func<bool> deleOnTakeDmg;
    [NonSerialized]
    public Func<bool> deleOnTakeLethalDmg;
    [NonSerialized]
    public Func<bool> deleOnShieldDepleted;

    /// <summary>
    /// Set by subclasses once their death has been handled.
    /// </summary>
    protected bool isDeathHandled;

    bool isDead;
    float invincibleTime;
    Coroutine invincibleCoroutine;

    /// <summary>
    /// Runs after the level scaling (EnemyInfo.InitLevelEnemy right after Instantiate), so the
    /// character starts at its final max health.
    /// </summary>
    protected virtual void Start()
    {
        currHp = maxHp;
        // The player's bars are handed over by InputManager.BindPlayer; until then there is
        // nothing to bind.
        if (hpSlider != null)
        {
            BindSlider();
        }
    }

    public override void SetOnActive(bool active)
    {
        base.SetOnActive(active);
        if (active)
        {
            OutOfStun();
        }
        else
        {
            OnStun();
        }
    }

    public virtual void TakeDmg(BaseDealDmg dealer, bool isTrigger)
    {
        // Attached bullet effects run only for real hits, not for direct damage.
        if (isTrigger)
        {
            dealer.ExecuteEffect(gameObject);
        }
        TakeDmgCalculate(dealer.dmg, dealer.isCrit);
    }

    public virtual void TakeDmgCalculate(int dmg, bool isCrit)
    {
        if (isInvicible)
        {
            return;
        }
        currHp -= dmg;
        OnHitAva();
        if (currHp <= 0)
        {
            currHp = 0;
            Death();
        }
    }

    /// <summary>
    /// Spawns the drops once and removes the character at the end of the frame. The lethal hook
    /// is left to the subclasses, which decide whether the death is cancelled.
    /// </summary>
    public virtual void Death()
    {
        if (isDead)
        {
            return;
        }
        isDead = true;
        foreach (var drop in spawnOnDestroyList)
        {
            if (drop != null)
            {
                Instantiate(drop, transform.position, Quaternion.identity);
            }
        }
        Destroy(gameObject);
    }

    public virtual void BindSlider()
    {
        if (hpSlider != null)
        {
            hpSlider.maxValue = maxHp;
            hpSlider.value = currHp;
        }
    }

    public virtual void UpdateHealthBar()
    {
        if (hpSlider != null)
        {
            hpSlider.value = currHp;
        }
    }

    public virtual void OnStun()
    {
    }

    public virtual void OutOfStun()
    {
    }

    public virtual void OnHitAva()
    {
    }

    public void Heal(float amount)
    {
        currHp += amount;
        if (currHp > maxHp)
        {
            currHp = maxHp;
        }
        UpdateHealthBar();
        DisplayDamageManager.instance.DisplayHeal(Mathf.RoundToInt(amount), transform.position);
    }

    public void HealByPercent(float percent)
    {
        Heal(maxHp * percent / 100f);
    }

    /// <summary>
    /// No damage for duration seconds of game time. Overlapping calls keep the longer remaining
    /// time.
    /// </summary>
    public void Invincible(float duration)
    {
        if (duration > invincibleTime)
        {
            invincibleTime = duration;
        }
        isInvicible = true;
        if (invincibleCoroutine == null)
        {
            invincibleCoroutine = StartCoroutine(InvincibleIE());
        }
    }

    IEnumerator InvincibleIE()
    {
        while (invincibleTime > 0)
        {
            yield return null;
            invincibleTime -= Time.deltaTime;
        }
        invincibleTime = 0;
        isInvicible = false;
        invincibleCoroutine = null;
    }
}
