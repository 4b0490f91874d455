/*
 * Keeps an enemy's level, rewards, drops and dialogue. It scales attack and HP by level and elite
 * status, and it links death to the room and dialogue. InitLevelEnemy should run before Start,
 * because Start computes finalGold from currLevel. Start also rolls the item drop and may show
 * spawn dialogue through a camera focus.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyInfo : MonoBehaviour {

    public int id;
    public int dropId;
    public int dropRate;
    public int expGain;
    public int expPerLevel;
    public int goldGain;
    public int goldPerLevel;
    public int finalGold;
    public int currLevel;
    public bool isBoss;
    public bool isEllite = false;   
    public int dmgPerlevel;
    public bool isRange = false;
    public float hpPerLevel = 0;
    public DialogueData[] conversationOnSpawn;
    public DialogueData[] conversationOnDie;
    public ReceiveDebuff receiver;
    public bool isTalkOnSpawn = false;
    public bool isTalkOnDie = false;
    public RoomManager myRoom;
    public bool isSummon = false;
    public List<DebuffInfo> listDebuff = new List<DebuffInfo>();


    private void Start()
    {
        // The event parameter must be a boxed float, or the cast throws InvalidCastException.
        this.registerListener(EventID.USE_FREZEE_ITEM, (sender, param) =>
        {
            receiver.AddDirectDebuff(gameObject.GetInstanceID(), EEffectType.FREEZE, (float)param, 0f); 
        });
        // For example, a base of 10 gold plus 2 per level at level 3 gives 16.
        finalGold = goldGain + (goldPerLevel * currLevel);
        OnSpawn();
        BindDropItem();
    }

    void BindDropItem()
    {
        int random = Random.Range(0, 100);
        // dropRate acts as a percent; 30 means values 0 to 29 out of 0 to 99 add the drop.
        if(random < dropRate)
        {
            GetComponent<BaseHp>().spawnOnDestroyList.Add(Preload.instance.itemsDrop[dropId]);
        }
    }

    public int GetFinalExp()
    {
        return expGain + (expPerLevel * currLevel);
    }

    public void InitLevelEnemy(int level, bool _isEllite)
    {
        isEllite = _isEllite;
        currLevel = level;
        float multipleHpEllite = 1;
        float multipleDmgEllite = 1;
        
        if (isEllite)
        {
            transform.localScale = Vector3.one * Constant.multipleScale;
            GetComponent<Pathfinding.RVO.RVOController>().radius *= Constant.multipleScale;
            multipleHpEllite = Constant.multipleHp;
            multipleDmgEllite = Constant.multipleAtk;
        }
        BaseAtk atk = GetComponent<BaseAtk>();
        // For example, 10 attack plus 2 per level at level 3 gives 16, and as an elite 32.
        atk.originalDmg = Mathf.RoundToInt((atk.originalDmg + (dmgPerlevel * level)) * multipleDmgEllite);
        atk.isEllite = isEllite;
        BaseHp hp = GetComponent<BaseHp>();
        // For example, 100 HP plus 5 per level at level 3 gives 115, and times 5 for an elite
        // gives 575.
        hp.maxHp = (hp.maxHp + (hpPerLevel * level)) * multipleHpEllite;
        
        // Each call subscribes OnDie again and applies the scaling again, so the method should run
        // once per enemy.
        hp.deleOnTakeLethalDmg += OnDie;
    }

    public bool OnDie()
    {
        if (isTalkOnDie && conversationOnDie!= null)
        {
            // Pauses play during the death dialogue; the end callback sets the time scale back to
            // 1.
            Time.timeScale = 0f;
            DialogueManager.Instance.RegisterOnEnd(() => { Time.timeScale = 1f; });           
            DialogueManager.Instance.Show(conversationOnDie);
        }
        if (!isSummon)
        {
            // Summoned enemies do not count toward the room's kill tally; myRoom must be set for
            // any enemy that is not summoned.
            myRoom.OnEnemyKill();
        }       
        return false;
    }

    private void OnSpawn()
    {
        if(isTalkOnSpawn && conversationOnSpawn != null)
        {
            
            Time.timeScale = 0f;          
            // The dialogue starts only after the camera reaches the enemy. When it ends, time
            // resumes and the camera leaves focus mode.
            CameraFollow.instance.FocusTarget(gameObject, () => {
                DialogueManager.Instance.RegisterOnEnd(() => { Time.timeScale = 1f; CameraFollow.instance.OffFocus(); });
                DialogueManager.Instance.Show(conversationOnSpawn);
            }, false);
        }
    }
   
}
