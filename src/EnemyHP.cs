/*
 * Handles health for enemies. It ignores zero-damage hits and can turn deadly hits into a kill on
 * non-boss enemies. Debuffs are applied before damage, and each hit shows a floating number. Death
 * runs its reward steps once, in this order: the lethal delegate, the death sound, the enemy-died
 * event, the corpse, a possible gold drop and an exp drop. Gold and exp amounts come from
 * EnemyInfo on the same object.
 */
using UnityEngine;

public class EnemyHP : BaseHp
{
    public ReceiveDebuff receiver;   
    public bool isBoss = false;
    public AudioClip deathClip;

    private void Awake()
    {
        // Starts the enemy at full health.
        currHp = maxHp;
        maxHp = currHp;
        receiver = GetComponent<ReceiveDebuff>();
    }

    // Use this for initialization
    void Start ()
    {
        base.Start();
       
    }
	
   public override void TakeDmg(BaseDealDmg dealer, bool isTrigger)
    {
        // A dealer with zero damage is ignored completely: no delegate call, no debuffs and no
        // damage.
        if(dealer.dmg != 0)
        {
            deleOnTakeDmg?.Invoke();
            int dmg = dealer.dmg;
            if (!isBoss && dealer.isDeadlyDmg)
            {
                // Deadly damage becomes 9999 on non-boss enemies for this hit only; the dealer
                // gets its own damage back for later targets.
                dealer.dmg = 9999;
            }
            // Debuffs from the dealer are applied before the damage itself.
            receiver.OnTakeDmg(dealer);
            base.TakeDmg(dealer, isTrigger);
            // Restores the dealer's own damage after the hit; for example, 40 becomes 9999 for
            // this hit and 40 again afterwards.
            dealer.dmg = dmg;
        }        
    }

    public override void TakeDmgCalculate(int dmg, bool isCrit)
    {
        base.TakeDmgCalculate(dmg, isCrit);
        DisplayDamageManager.instance.Display(dmg, isCrit, ECharacter.ENEMY, transform.position);
        UpdateHealthBar();
    } 

    void DropGold()
    {   
        int random = Random.Range(0, 100);
        // Random.Range(0, 100) gives 0 to 99, so values 51 to 99 drop gold: 49 chances in 100.
        if( random > 50)
        {
            GameObject gold = Instantiate(Preload.instance.goldObj, transform.position, Quaternion.identity);
            // The drop is placed 1 unit right of the enemy at z 0; the exp pack goes 1 unit left,
            // so the two do not overlap.
            gold.transform.position = new Vector3(transform.position.x + 1f, transform.position.y, 0);
            gold.GetComponent<GoldDrop>().amount = GetComponent<EnemyInfo>().finalGold;
        }                      
    }

    void DropExp()
    {        
        int exp = GetComponent<EnemyInfo>().GetFinalExp();
        GameObject expPack = Instantiate(Preload.instance.expObj, transform.position, Quaternion.identity);
        expPack.transform.position = new Vector3(transform.position.x- 1f, transform.position.y, 0);
        // Exp packs use the same GoldDrop component, with the amount set to the level-scaled exp.
        expPack.GetComponent<GoldDrop>().amount = exp;
    }

    public override void BindSlider()
    {
        base.BindSlider();
    }

    public override void Death()
    {
        base.Death();
        // isDeathHandled makes the death rewards run once even if Death is called again.
        if (!isDeathHandled)
        {     
            isDeathHandled = true;
            if(deleOnTakeLethalDmg!= null)
            {
                deleOnTakeLethalDmg();
            }
            if (deathClip != null)
            {
                AutoSingleton<SoundManager>.Instance.Play(deathClip);
            }
            this.postEvent(EventID.ON_ENEMY_DIE, transform.position);
            SpawnDeadBody();
            DropGold();
            DropExp();           
        }
                                             
    }

    /// <summary>
    /// The corpse copies this enemy's scale and Spine skeleton data and skin. It needs a
    /// SkeletonAnimator here and a SkeletonAnimation on the corpse prefab.
    /// </summary>
    void SpawnDeadBody()
    {
        if (!isNotSpawnCorpse)
        {            
            GameObject go = Instantiate(Preload.instance.deadBodyPrefab, transform.position , Quaternion.identity);
            go.transform.localScale = transform.localScale;

            Spine.Unity.SkeletonAnimation skeleton = go.GetComponent<Spine.Unity.SkeletonAnimation>();
            Spine.Unity.SkeletonAnimator skeletonAni = GetComponent<Spine.Unity.SkeletonAnimator>();
            skeleton.skeletonDataAsset = skeletonAni.skeletonDataAsset;
            // Re-initialises the corpse's skeleton so the swapped data asset takes effect before
            // the skin is set.
            skeleton.Initialize(true);
            skeleton.skeleton.SetSkin(skeletonAni.initialSkinName);
        }
        
    }
}
