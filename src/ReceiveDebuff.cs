/*
 * Applies debuffs to a character and times them. Each debuff lives in allEffects under a key made
 * of the source id and the effect type, so a repeat from the same source refreshes one entry while
 * different sources stack. A coroutine ticks all entries every 0.5 s, dealing burn and poison
 * damage and ending expired entries. Freeze, root, stun and confuse also share one status record
 * per type, which keeps the longest remaining duration and switches movement, the other character
 * components and the effect visuals on and off. Every duration is cut by reduceTimeEffect percent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Shared per-type status for crowd-control effects. remainDuration holds the longest pending
/// duration, and isOnStatus says whether the effect is currently applied.
/// </summary>
[System.Serializable]
public class InActiveStatus
{
    public EEffectType effectType;
    public bool isOnStatus;
    public GameObject effectGameObject;
    public float remainDuration;
}

public class ReceiveDebuff : MonoBehaviour
{
    public BaseHp myHp;
    public BaseMove myMove;
    public BaseAtk myAtk;
    public Dictionary<string, DebuffInfo> allEffects = new Dictionary<string, DebuffInfo>();
    /// <summary>
    /// Every BaseCharacter on this object and its children, switched on and off together by freeze
    /// and stun.
    /// </summary>
    BaseCharacter[] listMono;
    /// <summary>
    /// Percent cut applied to every incoming duration: at 20, a 5 s debuff lasts 4 s.
    /// </summary>
    public float reduceTimeEffect;
    /// <summary>
    /// Awake adds one entry each for FREEZE, ROOT, STUN and CONFUSE. AddInActiveStatus and
    /// CountDownStatus act only on the types found here.
    /// </summary>
    public List<InActiveStatus> allInActiveStatus;
    /// <summary>
    /// Tracked separately so that ending one of freeze, stun or root doesn't free movement while
    /// another still holds it.
    /// </summary>
    bool isFreeze, isStun, isRoot;
    Transform contentStatusTf;

    GameObject rootStatusEff;
    GameObject freezeeStatusEff;
    GameObject burnStatusEff;
    GameObject stunStatusEff;
    GameObject confuseStatusEff;
    GameObject slowStatusEff;
    GameObject poisonStatusEff;
    DisplayEffect displayEffectComponent;

    void Awake()
    {
        listMono = GetComponentsInChildren<BaseCharacter>();
        myAtk = GetComponent<BaseAtk>();
        myHp = GetComponent<BaseHp>();
        myMove = GetComponent<BaseMove>();
        displayEffectComponent = GetComponent<DisplayEffect>();
        InitStatus(EEffectType.FREEZE);
        InitStatus(EEffectType.ROOT);
        InitStatus(EEffectType.STUN);
        InitStatus(EEffectType.CONFUSE);
    }

    void InitStatus(EEffectType type)
    {
        var status = new InActiveStatus();
        status.effectType = type;
        allInActiveStatus.Add(status);
    }

    void Start()
    {
        // The status icon container is created here, so AddStatusIcon depends on Start having run.
        // The tick loop also starts here.
        contentStatusTf = Instantiate(Preload.instance.contentStatusPrefab, transform).transform;
        StartCoroutine(UpdateAllEffect());
    }

    public GameObject AddStatusIcon(Sprite img, float time)
    {
        GameObject statusIcon = Instantiate(Preload.instance.statusIconPrefab, contentStatusTf);
        statusIcon.GetComponent<EffectStatus>().SetIcon(img, time);
        return statusIcon;
    }
    public void AddDirectDebuff(int idSource, EEffectType effType, float duration, float value)
    {
        DebuffInfo debuff = new DebuffInfo();
        debuff.effectType = effType;
        debuff.maxDuration = duration;
        debuff.currDuration = duration;
        debuff.effectValue = value;
        AddDebuff(idSource, debuff);
    }

    IEnumerator UpdateAllEffect()
    {
        while (true)
        {
            // Expired keys are collected first and removed after the loop, because a Dictionary
            // can't be modified while it is being enumerated.
            List<string> removeList = new List<string>();
            foreach (KeyValuePair<string, DebuffInfo> pair in allEffects)
            {
                var debuff = pair.Value;
                switch (debuff.effectType)
                {
                    // Burn and poison deal effectValue, truncated to an int, on each tick. Without
                    // any reduction, 10 per tick over 3 s gives six ticks, or 60 damage.
                    case EEffectType.BURN:
                        myHp.TakeDmgCalculate((int)debuff.effectValue, false);
                        break;
                    case EEffectType.POISON:
                        myHp.TakeDmgCalculate((int)debuff.effectValue, false);
                        break;
                }
                // Each tick takes off half a second, matching the wait below. An entry is dropped
                // once its time reaches zero or less.
                debuff.currDuration -= 0.5f;
                if (debuff.currDuration <= 0)
                {
                    removeList.Add(pair.Key);
                }
            }
            for (int i = 0; i < removeList.Count; i++)
            {
                // EndDebuff runs before removal so it can still undo the entry's effects, such as
                // a slow's speed change.
                EndDebuff(allEffects[removeList[i]]);
                allEffects.Remove(removeList[i]);
            }
            yield return new WaitForSeconds(0.5f);
            // The shared crowd-control records count down by the same 0.5 s after each wait.
            CountDownStatus(0.5f);
        }      
    }

    public void AddDebuff(int idSource, DebuffInfo info)
    {
        // The shared status record is updated on every call, whether it refreshes an entry or adds
        // one.
        AddInActiveStatus(info);
        // With maxDuration 6 and reduceTimeEffect 25, dur is 6 - 1.5 = 4.5 s.
        float dur = info.maxDuration - (info.maxDuration * reduceTimeEffect / 100);
        // Source 3 with BURN gives the key "3AndBURN". A second burn from source 3 refreshes that
        // entry, while a burn from source 4 adds another entry.
        string key = idSource + "And" + info.effectType;
        if (allEffects.ContainsKey(key))
        {
            // A refresh only resets the timer and the icon; the effectValue and start effects from
            // the first application stay as they are.
            allEffects[key].currDuration = dur;
            allEffects[key].statusIcon.ResetCountDown(dur);
        }
        else
        {
            info.statusIcon = AddStatusIcon(ChooseIconByEffect(info.effectType), dur).GetComponent<EffectStatus>();
            allEffects.Add(key, info);
            allEffects[key].currDuration = dur;
            StartDebuff(info);
            AddDebuffDependency(info, dur);
        }
    }

    /// <summary>
    /// Only SLOW has a start effect: it lowers speed by effectValue, and EndDebuff gives that speed
    /// back.
    /// </summary>
    void StartDebuff(DebuffInfo debuffInfo)
    {
        switch (debuffInfo.effectType)
        {
            case EEffectType.BURN:
                break;
            case EEffectType.ROOT:
                break;
            case EEffectType.POISON:
                break;
            case EEffectType.SLOW:
                myMove.isSlow = true;
                myMove.BonusSpeed(-debuffInfo.effectValue);
                break;
            case EEffectType.FREEZE:
                break;
            case EEffectType.CONFUSE:
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Attaches the looping visual for burn, poison and slow through effGo, and EndDebuff destroys
    /// it when the entry expires.
    /// </summary>
    void AddDebuffDependency(DebuffInfo info, float duration)
    {
        switch (info.effectType)
        {
            case EEffectType.BURN:
                info.effGo = displayEffectComponent.SetEffect(Preload.instance.effectPrefab.effectBurn, 0);
                break;
            case EEffectType.ROOT:
                break;
            case EEffectType.POISON:
                info.effGo = poisonStatusEff = displayEffectComponent.SetEffect(Preload.instance.effectPrefab.effectPoison, 0);
                break;
            case EEffectType.SLOW:
                info.effGo = slowStatusEff = displayEffectComponent.SetEffect(Preload.instance.effectPrefab.effectSlow, 0);
                break;
            case EEffectType.FREEZE:
                break;
            case EEffectType.CONFUSE:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Counts down each running shared record. When one runs out it is marked off and its Get
    /// method releases the hold, which restores movement and components only if no other hold
    /// remains.
    /// </summary>
    void CountDownStatus(float time)
    {
        foreach (var status in allInActiveStatus)
        {
            if (status.remainDuration > 0)
            {
                status.remainDuration -= time;
                if (status.remainDuration<=0)
                {
                    status.isOnStatus = false;
                    switch (status.effectType)
                    {
                        case EEffectType.ROOT:
                            GetRoot(false);
                            break;
                        case EEffectType.FREEZE:
                            GetFreeze(false);
                            break;
                        case EEffectType.CONFUSE:
                            GetConfuse(false);
                            break;
                        case EEffectType.STUN:
                            GetStun(false);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only a longer reduced duration replaces the remaining time, so a 2 s stun that arrives while
    /// 3 s remain changes nothing. The Get call fires on the first application, not on extensions.
    /// </summary>
    void AddInActiveStatus(DebuffInfo info)
    {
        foreach (var status in allInActiveStatus)
        {
            if (info.effectType == status.effectType)
            {
                float dur = info.maxDuration - (info.maxDuration * reduceTimeEffect / 100);
                if (dur > status.remainDuration)
                {
                    status.remainDuration = dur;
                    if (!status.isOnStatus)
                    {
                        status.isOnStatus = true;
                        switch (info.effectType)
                        {
                            case EEffectType.ROOT:
                                GetRoot(true);
                                break;
                            case EEffectType.FREEZE:
                                GetFreeze(true);
                                break;
                            case EEffectType.CONFUSE:
                                GetConfuse(true);
                                break;
                            case EEffectType.STUN:
                                GetStun(true);
                                break;
                            default:
                                break;
                        }
                    }          
                }
            }
        }
    }

    /// <summary>
    /// Passes confusion on to movement and keeps at most one confuse visual, created when confusion
    /// starts and destroyed when it ends.
    /// </summary>
    void GetConfuse(bool confuse)
    {
        myMove.GetConfuse(confuse);
        if (confuse)
        {
            if (confuseStatusEff == null)
            {
                confuseStatusEff = displayEffectComponent.SetEffect(Preload.instance.effectPrefab.effectConfuse, 0);
            }
        }
        else
        {
            if (confuseStatusEff != null)
            {
                Destroy(confuseStatusEff);
                confuseStatusEff = null;
            }
        }
    }

    /// <summary>
    /// Freeze stops movement and disables the other character components. On release, the
    /// components come back only if stun is off, and movement also needs root to be off, since root
    /// blocks movement but not the components.
    /// </summary>
    void GetFreeze(bool freeze)
    {
        isFreeze = freeze;
        if (freeze)
        {
            if (freezeeStatusEff == null)
            {
                freezeeStatusEff = displayEffectComponent.SetEffect(Preload.instance.effectPrefab.effectIce, 0);
            }
            myMove.CanMove(false);
            ActiveMono(false);
        }
        else
        {
            if (freezeeStatusEff != null)
            {
                Destroy(freezeeStatusEff);
                freezeeStatusEff = null;
            }
            if (!isStun)
            {
                if (!isRoot)
                {
                    myMove.CanMove(true);
                    
                }
                ActiveMono(true);
            }
        }
    }
    /// <summary>
    /// Works like freeze, with the freeze flag checked on release.
    /// </summary>
    void GetStun(bool stun)
    {
        isStun = stun;
        if (stun)
        {
            if (stunStatusEff == null)
            {
                stunStatusEff = displayEffectComponent.SetEffect(Preload.instance.effectPrefab.effectStun, 0);
            }
            myMove.CanMove(false);
            ActiveMono(false);
        }
        else
        {
            if (stunStatusEff != null)
                Destroy(stunStatusEff);
            
            if (!isFreeze)
            {
                if (!isRoot)
                    myMove.CanMove(true);
                ActiveMono(true);
            }
            
        }
    }
    /// <summary>
    /// Root only blocks movement. Its release restores movement when neither freeze nor stun holds,
    /// and it never touches the other components.
    /// </summary>
    void GetRoot(bool root)
    {
        isRoot = root;
        if (root)
        {
            if (rootStatusEff == null)
            {
                rootStatusEff = displayEffectComponent.SetEffect(Preload.instance.effectPrefab.effectRoot, 0);
            }
            myMove.CanMove(false);
        }
        else
        {
            if(rootStatusEff != null)
                Destroy(rootStatusEff);
            if (!isFreeze && !isStun)
                myMove.CanMove(true);
        }
    }

    void ActiveMono(bool active)
    {
        foreach (var mono in listMono)
        {
            if (mono != this)
            mono.SetOnActive(active);
        }
    }

    /// <summary>
    /// Undoes what StartDebuff did and destroys the entry's visual.
    /// </summary>
    void EndDebuff(DebuffInfo debuffInfo)
    {
        switch (debuffInfo.effectType)
        {
            case EEffectType.BURN:
                break;
            case EEffectType.ROOT:
                break;
            case EEffectType.POISON:
                break;
            case EEffectType.SLOW:
                myMove.isSlow = false;
                myMove.BonusSpeed(debuffInfo.effectValue);
                break;
            case EEffectType.FREEZE:
                break;
            case EEffectType.CONFUSE:
                // A longer confuse from another source keeps the shared status, and movement, on.
                myMove.GetConfuse(allInActiveStatus.Exists(x => x.effectType == EEffectType.CONFUSE && x.isOnStatus));
                break;
            default:
                break;
        }
        Destroy(debuffInfo.effGo);
    }

    /// <summary>
    /// Types with no listed icon fall back to the burn sprite.
    /// </summary>
    public Sprite ChooseIconByEffect(EEffectType effectType)
    {
        switch (effectType)
        {
            case EEffectType.BURN:
                return Preload.instance.effectStatusIcon.effectBurn;
            case EEffectType.ROOT:
                return Preload.instance.effectStatusIcon.effectRoot;
            case EEffectType.POISON:
                return Preload.instance.effectStatusIcon.effectPoison;
            case EEffectType.SLOW:
                return Preload.instance.effectStatusIcon.effectSlow;
            case EEffectType.FREEZE:
                return Preload.instance.effectStatusIcon.effectIce;
            case EEffectType.CONFUSE:
                return Preload.instance.effectStatusIcon.effectConfuse;
            case EEffectType.STUN:
                return Preload.instance.effectStatusIcon.effectStun;
            default:
                return Preload.instance.effectStatusIcon.effectBurn;
        }
    }

    /// <summary>
    /// Rolls each of the dealer's debuffs separately. Range(1, 101) yields 1 to 100, so an
    /// effectRate of 30 succeeds on 30 of the 100 values.
    /// </summary>
    public void OnTakeDmg(BaseDealDmg dealer)
    {
        foreach (var debuff in dealer.listDebuff)
                {
                    if (UnityEngine.Random.Range(1, 101) <= debuff.effectRate)
                    {
                        // Each character keeps its own copy, since AddDebuff keeps and changes it.
                        AddDebuff(dealer.idSource, new DebuffInfo { effectType = debuff.effectType, effectRate = debuff.effectRate, effectValue = debuff.effectValue, maxDuration = debuff.maxDuration });
                    }
                }
    }
}
