using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplitSkillManager : MonoBehaviour
{
    public int numberOfSplit;
    public GameObject enemySplitedPrefab, bossPrefab;
    public Transform[] allSpawnPos;
    public List<GameObject> splitedEnemies = new List<GameObject>();
    public BaseAtk bossAtk;
    /// <summary>
    /// Holds whichever manager ran Awake last.
    /// </summary>
    public static SplitSkillManager instance;
    private SplitSkill splitSkill;
    private EnemyInfo bossInfo;
    bool merged = true;
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    IEnumerator CountDownToSplit()
    {
        yield return new WaitForEndOfFrame();
    }
    IEnumerator CountDownToMerge()
    {
        yield return new WaitForSeconds(15);
        EventDispatcherExtendsion.postEvent(this, EventID.MERGE_PART);
    }

    public void SplitToPart(SplitSkill skill)
    {
        splitSkill = skill;
        bossInfo = bossAtk.GetComponent<EnemyInfo>();
        // The boss is removed before its parts spawn. allSpawnPos needs at least numberOfSplit
        // entries.
        Destroy(bossAtk.gameObject);
        merged = false;
        for (int i = 0; i < numberOfSplit; i++)
        {
            var spawnObj = Instantiate(enemySplitedPrefab, allSpawnPos[i].position,Quaternion.identity);
            
            spawnObj.GetComponent<SplitEnemyAI>().splitSkill = this;
            splitedEnemies.Add(spawnObj);
            // Each part's lethal damage goes to OnSplitDie, which returns false.
            spawnObj.GetComponent<BaseHp>().deleOnTakeLethalDmg += OnSplitDie;

        }
        // The countdown runs on Preload, not on this object. After 15 seconds it posts MERGE_PART.
        Preload.instance.StartCoroutine(CountDownToMerge());
        mergedPart = 0;
    }
    int mergedPart = 0;
    /// <summary>
    /// The boss comes back once this has been called numberOfSplit times since the last split.
    /// </summary>
    public void MergePart()
    {
        mergedPart++;
        print(mergedPart);
        if (mergedPart >= numberOfSplit)
        {
            RespawnBoss();
            merged = true;
        }
    }

    void RespawnBoss()
    {
        var bossObj =  Instantiate(bossPrefab, transform.position, Quaternion.identity);
        bossAtk = bossObj.GetComponent<BossAtk>();
        // The boss that comes back keeps the level, elite flag, room and death talk of the one that split.
        var info = bossObj.GetComponent<EnemyInfo>();
        info.InitLevelEnemy(bossInfo.currLevel, bossInfo.isEllite);
        info.myRoom = bossInfo.myRoom;
        info.isTalkOnDie = bossInfo.isTalkOnDie;
        // Parts that were already destroyed are skipped by the null check.
        for (int i = 0; i < splitedEnemies.Count; i++)
        {
            if (splitedEnemies[i] != null)
            {
                Destroy(splitedEnemies[i]);
            }

        }
        splitedEnemies.Clear();
        StartCoroutine(splitSkill.EndSkill(bossAtk));
    }

    /// <summary>
    /// This counts only while split. A killed part counts as merged, so the boss respawns once
    /// this split's killed and merged parts reach numberOfSplit.
    /// </summary>
    public bool OnSplitDie()
    {
        if (!merged)
        {
            MergePart();
        }
        return false;
    }
}
