/*
 * A weapon passive that listens to the owner's take-damage delegate and reacts when health drops
 * below threshHold percent, but only while its weapon is selected and no cooldown is running.
 * REGEN heals by amount, and only once health has reached zero or less. DODGE makes the owner
 * invincible for amount seconds once health is under 30% of max. Either reaction starts a cooldown
 * that also lasts amount seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(menuName ="Passive/WhenLowHealth")]
public class PassiveWhenLowHealth : BaseGunPassive
{
    public EReact react;
    public float threshHold;
    bool isCoolDown;
    BaseHp hp;
    void Start()
    {
        
    }
    /// <summary>
    /// Called through the owner's deleOnTakeDmg after health has already dropped; it returns false
    /// on every path.
    /// </summary>
    bool OnTakeDmg()
    {
        if (isActive)
        {
            float percentHp = hp.currHp / hp.maxHp * 100;
            if (percentHp < threshHold && !isCoolDown)
            {
                switch (react)
                {
                    case EReact.REGEN:
                        if (hp.currHp <= 0)
                        {
                            Regen();
                            // The coroutine runs on the BaseHp component because a
                            // ScriptableObject asset cannot start coroutines itself.
                            hp.StartCoroutine(CooldownIE());
                            return false;
                        }
                        break;
                    case EReact.DODGE:
                        // Example: maxHp 200 and currHp 50 gives 50 < 200 * 30 / 100 = 60, so
                        // Dodge runs.
                        if (hp.currHp < hp.maxHp * 30f / 100)
                        {
                            Dodge();
                            hp.StartCoroutine(CooldownIE());
                            return false;
                        }
                        break;
                    default:
                        break;
                }
            }

        }
        return false;
        
    }
    public IEnumerator CooldownIE()
    {
        isCoolDown = true;
        yield return new WaitForSeconds(amount);
        isCoolDown = false;
    }
    void Regen()
    {
        owner.GetComponent<BaseHp>().Heal(amount);
    }
    void Dodge()
    {
        owner.GetComponent<BaseHp>().Invincible(amount);
    }

    /// <summary>
    /// Must run after the owner is set, because hp is read from the owner here.
    /// </summary>
    public override void Apply()
    {
        hp = owner.GetComponent<BaseHp>();
        hp.deleOnTakeDmg += OnTakeDmg;
    }

    public override void Active(object obj)
    {
        
    }
    protected override IEnumerator ActiveIE()
    {
        yield break;
    }

    public override void OnStart()
    {
        
    }
    public override void OnSwitchTo()
    {
        isActive = true;
    }
    public override void OnSwitchOut()
    {
        isActive = false;
    }
}
