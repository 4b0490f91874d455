using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Damage carrier on bullets, hit boxes and traps. The attacker fills it through
/// BindingBulletInfo (BaseAtk.BindDmgToBullet); traps placed in a scene keep their own dmg and
/// layermask.
/// </summary>
public class BaseDealDmg : MonoBehaviour
{
    public int dmg;
    public LayerMask layermask;
    public List<DebuffInfo> listDebuff = new List<DebuffInfo>();
    [HideInInspector]
    public ECharacter from;
    [HideInInspector]
    public GameObject source;
    /// <summary>
    /// Instance id of the source; debuffs from one source refresh instead of stacking.
    /// </summary>
    [HideInInspector]
    public int idSource;
    [HideInInspector]
    public bool isCrit;
    [HideInInspector]
    public bool isDeadlyDmg;
    [HideInInspector]
    public float scaleValue = 1;

    List<BaseAttachBullet> listEffect = new List<BaseAttachBullet>();

    /// <summary>
    /// Each carrier keeps its own list, so a weapon's later list changes miss bullets already
    /// fired; ReceiveDebuff copies each debuff it takes. A null list means no debuffs.
    /// </summary>
    public void BindingBulletInfo(int dmg, LayerMask layermask, ECharacter from, List<DebuffInfo> listDebuff, GameObject source, bool isCrit, float scaleValue)
    {
        this.dmg = dmg;
        this.layermask = layermask;
        this.from = from;
        this.source = source;
        idSource = source != null ? source.GetInstanceID() : 0;
        this.isCrit = isCrit;
        this.scaleValue = scaleValue;
        this.listDebuff = listDebuff != null ? new List<DebuffInfo>(listDebuff) : new List<DebuffInfo>();
    }

    /// <summary>
    /// Attaches a copy of effect, with this carrier as its dealer, to run on every victim hit.
    /// </summary>
    public void AddEffect(BaseAttachBullet effect)
    {
        BaseAttachBullet copy = Instantiate(effect);
        copy.dealer = this;
        listEffect.Add(copy);
    }

    public void ExecuteEffect(GameObject victim)
    {
        foreach (var effect in listEffect)
        {
            effect.Execute(victim);
        }
    }

    public void MultipleDmg(int multiple)
    {
        dmg *= multiple;
    }

    void OnDestroy()
    {
        foreach (var effect in listEffect)
        {
            Destroy(effect);
        }
    }
}
