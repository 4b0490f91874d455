/*
 * The player's health with an armor layer in front of it. A hit first consumes armor, and only the
 * excess reduces HP. Each hit restarts a delayed armor refill and briefly swaps the avatar image,
 * unless a stun avatar is showing. Lethal damage is either absorbed by the can't-die flag, handed
 * to deleOnTakeLethalDmg for a revive, or ends the game. The revive coroutine pauses time, plays
 * the reborn animation and then restores play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHp : BaseHp
{
    public int maxArmor;
    public int currArmor;
    /// <summary>
    /// Seconds between each single point of armor regained.
    /// </summary>
    public float armorRefillRate = 0.1f;
    [HideInInspector]
    public Slider armorSlider;
    /// <summary>
    /// Seconds to wait after the last hit before armor starts refilling.
    /// </summary>
    public float armorRefillTime;
    public Animator anim;
    private ReceiveDebuff receiver;
    public bool isCantDie;
    bool isOnRevive;
    private void Awake()
    {
        receiver = GetComponent<ReceiveDebuff>();
    }
    // Start is called before the first frame update
    private void Start()
    {
        // Registers for a revive request carrying an int HP percent, and for the can't-die switch.
        base.Start();
        this.registerListener(EventID.REVIVE_PLAYER, (sender, param) => {
            Revive((int)param);
        });
        this.registerListener(EventID.CANT_DIE, (sender, param) => {
            isCantDie = true;
            print("iam imortal");
        });
        ResetAvatar();
     }
    IEnumerator RefillArmor()
    {
        yield return new WaitForSeconds(armorRefillTime);
        // Example: maxArmor 5, currArmor 2, armorRefillTime 3 and rate 0.1 give full armor about
        // 3.3 seconds after the last hit.
        while (currArmor < maxArmor)
        {
            yield return new WaitForSeconds(armorRefillRate);
            currArmor++;
            UpdateArmorBar();
        }
    }
    bool isOnStunAva;
    public override void OnStun()
    {
        AvatarPlayer.instance.avaImg.sprite = AssetSingleton<PlayerHeroes>.Instance.HeroData.AvatarDead;
        AvatarPlayer.instance.avaImg.SetNativeSize();
        isOnStunAva = true;
        // The hit-flash coroutine is stopped so its reset cannot overwrite the stun avatar.
        if (OnHitCoroutine != null)
        {
            StopCoroutine(OnHitCoroutine);
            OnHitCoroutine = null;
        }
    }
    public override void OutOfStun()
    {
        ResetAvatar();
        isOnStunAva = false;
    }
    IEnumerator OnHitCoroutine;
    public override void OnHitAva()
    {
        // Only one hit flash runs at a time, and none while stunned.
        if (OnHitCoroutine != null || isOnStunAva)
        {
            return;
        }
        OnHitCoroutine = OnHitAvaIE();
        StartCoroutine(OnHitCoroutine);        
    }
    IEnumerator OnHitAvaIE()
    {
        AvatarPlayer.instance.avaImg.sprite = AssetSingleton<PlayerHeroes>.Instance.HeroData.AvatarHit;
        AvatarPlayer.instance.avaImg.SetNativeSize();
        yield return new WaitForSeconds(0.5f);
        ResetAvatar();
        OnHitCoroutine = null;
    }
    public void ResetAvatar()
    {       
        AvatarPlayer.instance.avaImg.sprite = AssetSingleton<PlayerHeroes>.Instance.HeroData.AvatarNormal;
        AvatarPlayer.instance.avaImg.SetNativeSize();
    }
    public void InitHp(HeroData heroData)
    {
        maxHp = heroData.TotalHP;
        currHp = maxHp;
        maxArmor = heroData.TotalArmor;
        currArmor = maxArmor;
        BindSlider();
    }
    public void ReloadHp()
    {
        currHp = maxHp;
        currArmor = maxArmor;
        BindSlider();
    }
    public override void TakeDmg(BaseDealDmg dealer, bool isTrigger)
    {
        if (isInvicible)
        {
            return;
        }

        // The damage is read before the trigger effect runs, so the amount applied is the one the
        // dealer had on entry.
        int dmg = dealer.dmg;
        if (isTrigger)
        {
            dealer.ExecuteEffect(gameObject);
        }

        receiver.OnTakeDmg(dealer);
        TakeDmgCalculate(dmg, dealer.isCrit);        
    }
    public override void TakeDmgCalculate(int dmg, bool isCrit)
    {
        if (isInvicible)
        {
            return;
        }
        else if (dmg == 0)
        {
            return;
        }
        DisplayDamageManager.instance.Display(dmg, isCrit, ECharacter.PLAYER, transform.position);
        anim.SetTrigger("Hit");
        OnHitAva();
        AutoSingleton<SoundManager>.Instance.Play(AssetSingleton<PlayerHeroes>.Instance.HeroData.hitClip);
        // Armor absorbs first. Example: armor 3 and damage 5 give newDmg 2 and armor -2, which is
        // clamped to 0 after the shield-depleted callback. Armor 10 and damage 4 give newDmg -6,
        // so HP is untouched and armor becomes 6.
        int newDmg = dmg - currArmor;
        currArmor -= dmg;        
        // This also fires when armor was already 0 before the hit.
        if (currArmor <= 0)
        {
            if (deleOnShieldDepleted != null)
            {
                deleOnShieldDepleted();
            }
            currArmor = 0;
        }
        if (newDmg > 0)
        {
            currHp -= newDmg;
            // Listeners on deleOnTakeDmg are told only when HP actually dropped.
            if (deleOnTakeDmg != null)
            {
                deleOnTakeDmg();
            }            
        }
        
        UpdateHealthBar();
        if (currHp <= 0)
        {
            currHp = 0;
            UpdateHealthBar();
            Death();
        }
        // Every hit restarts the refill, so the waiting delay always counts from the latest hit.
        if (Refill != null)
        {
            StopCoroutine(Refill);
        }
        Refill = RefillArmor();
        StartCoroutine(Refill);
    }
    IEnumerator Refill;
    bool isDeath;
    public override void Death()
    {
        if (isCantDie)
        {
            currHp = 1;
            Heal(30);
            UpdateHealthBar();
            return;
        }
        bool turnFromDeath = false;
        if (deleOnTakeLethalDmg != null)
        {
            // With several subscribers, a multicast delegate returns only the last one's result.
            turnFromDeath = deleOnTakeLethalDmg();
        }
        
        // When a listener turned death aside, nothing happens here; the revive is started by that
        // listener.
        if (turnFromDeath)
        {

        }
        else if (!isDeath)
        {
            // The animator runs on unscaled time so the death animation plays even after time is
            // frozen.
            anim.updateMode = AnimatorUpdateMode.UnscaledTime;
            AutoSingleton<SoundManager>.Instance.Play(AssetSingleton<PlayerHeroes>.Instance.HeroData.deadClip);
            anim.SetTrigger("Die");
            CameraFollow.instance.FocusTarget(gameObject, () => {
                StartCoroutine(DelayEndgame()); }, true, 0.1f);
            // isDeath stops later lethal hits from repeating the death sequence until a revive
            // clears it.
            isDeath = true;
        }       
    }
    IEnumerator DelayEndgame()
    {
        // Waits in real time because the scaled clock may already be stopped.
        yield return new WaitForSecondsRealtime(1.5f);
        this.postEvent(EventID.END_GAME, false);
        CameraFollow.instance.focusMask.enabled = false;
        Time.timeScale = 0;
    }
    public override void BindSlider()
    {
        base.BindSlider();
        armorSlider.maxValue = maxArmor;
        UpdateHealthBar();
    }
    public override void UpdateHealthBar()
    {
        base.UpdateHealthBar();
        UpdateArmorBar();
        // The low-health warning shows below a fifth of max HP.
        if (currHp/maxHp < .2f)
        {
            CanvasGamePlay.instance.warningAnim.SetBool("Warning", true);
        }
        else
        {
            CanvasGamePlay.instance.warningAnim.SetBool("Warning", false);
        }
        InputManager.instance.hpTxt.text = currHp.ToString() + " / " + maxHp;
        int percentHP = Mathf.RoundToInt(currHp / maxHp * 100);
        this.postEvent(EventID.ON_CHANGE_PLAYER_HEALTH_TRACK, percentHP);
    }
    void UpdateArmorBar()
    {
        armorSlider.value = currArmor;
        InputManager.instance.armorTxt.text = currArmor.ToString() + " / " + maxArmor;
    }

    public void Revive(int percentHP)
    {
        // A request that arrives while a revive is running is ignored.
        if (!isOnRevive)
        {
            CameraFollow.instance.FocusTarget(gameObject, () => {
                StartCoroutine(ReviveIE(percentHP)); }, true, 0.1f);
        }
    }
    IEnumerator ReviveIE(float percentHP)
    {
        isOnRevive = true;
        Time.timeScale = 0;
        // Real-time waits are needed here, since scaled waits would never finish while timeScale
        // is 0.
        yield return new WaitForSecondsRealtime(0.5f);
        anim.SetTrigger("Reborn");
        yield return new WaitForSecondsRealtime(1.5f);
        Time.timeScale = 1;
        // Five seconds of invincibility cover the player right after play resumes.
        Invincible(5);
        HealByPercent(percentHP);
        CameraFollow.instance.OffFocus(true);
        isOnRevive = false;
        isDeath = false;
        // Back to scaled time, which the death set aside for its animation.
        anim.updateMode = AnimatorUpdateMode.Normal;
    }
}
