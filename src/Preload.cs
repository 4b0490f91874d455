/*
 * Scene-wide store of shared prefabs, sprites, layer masks and colors, reached through the static
 * instance set in Awake. The two serializable classes group the status icon sprites and the effect
 * prefabs by effect type, and ReceiveDebuff looks them up there. LoadMonsterData can be run from
 * the inspector context menu; it parses the monster table and writes each row's stats onto the
 * matching enemy prefab.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

/// <summary>
/// One sprite per status effect, shown as the small status icons. ChooseIconByEffect falls back to
/// effectBurn for types it doesn't list.
/// </summary>
[System.Serializable]
public class EffectStatusIcon
{
    public Sprite effectSlow;
    public Sprite effectBurn;
    public Sprite effectIce;
    public Sprite effectStun;
    public Sprite effectRoot;
    public Sprite effectConfuse;
    public Sprite effectPoison;
    public Sprite effectInvicible;
    public Sprite effectSpeedUp;
    public Sprite effectIncreaseDmg;
    public Sprite effectDoubleBullet;
    public Sprite effectRegen;
}

[System.Serializable]
public class EffectGameobject
{
    public GameObject effectSlow;
    public GameObject effectBurn;
    public GameObject effectIce;
    public GameObject effectStun;
    public GameObject effectRoot;
    public GameObject effectConfuse;
    public GameObject effectPoison;
    public GameObject effectInvicible;
    public GameObject effectSpeedUp;
    public GameObject effectIncreaseDmg;
    public GameObject effectDoubleBullet;
    public GameObject effectRegen;
    public GameObject stopTimeEffect;
}



public class Preload : MonoBehaviour
{
    public static Preload instance;

    public GameObject[] enemyPrefab;
    public EnemyEntity entities;
    public TextAsset monsterData;
    public LayerMask triggerLayer;
    public Color opacityColor, normalColor;
    public GameObject[] itemsDrop;
    public GameObject goldObj;
    public GameObject expObj;
    public Sprite starFill;
    public Sprite starNotFill;
    public GameObject deadBodyPrefab;

    public LayerMask enemyMask;
    public LayerMask playerMask;

    public GameObject targetPointPrefab;

    public GameObject smokeSpawnPrefab;

    public GameObject shadowPrefab;

    public GameObject statusIconPrefab;

    public EffectStatusIcon effectStatusIcon;
    public EffectGameobject effectPrefab;

    public GameObject contentStatusPrefab;

    public GameObject addItemEffectprefab;

    public AudioClip countdownSound;

    /// <summary>
    /// Filled by LoadMonsterData; row i belongs to enemyPrefab[i].
    /// </summary>
    public List<RowEnemy> listEnemies = new List<RowEnemy>();

    void Awake()
    {
        instance = this;
    }

    [ContextMenu("Init Data")]
    public void LoadMonsterData()
    {
        entities = new EnemyEntity();
        entities.Load(monsterData);
        listEnemies = entities.GetRowList();


        // Rows pair with prefabs by index, so the table needs at least as many rows as enemyPrefab
        // has entries, in the same order. Each prefab's EnemyInfo.id becomes its index, and
        // RoomManager also picks a prefab by this index from a spawn row's monster id.
        for (int i = 0; i < enemyPrefab.Length; i++)
        {
            GameObject prefab = enemyPrefab[i];
            // These writes change the prefab objects themselves, so every enemy instantiated from
            // them afterwards starts with these values.
            prefab.GetComponent<BaseMove>().originalSpeed = listEnemies[i].speed;
            prefab.GetComponent<BaseHp>().maxHp = listEnemies[i].baseHp;
            prefab.GetComponent<BaseAtk>().originalDmg = listEnemies[i].baseDmg;
            prefab.GetComponent<BaseAtk>().originalAtkRate = listEnemies[i].atkRate;
            prefab.GetComponent<BaseAtk>().atkRange = listEnemies[i].atkRange;
            var enInfo = prefab.GetComponent<EnemyInfo>();
            enInfo.id = i;
            enInfo.dropId = listEnemies[i].itemDrop;
            enInfo.dropRate = listEnemies[i].itemDropRate;
            enInfo.goldGain = listEnemies[i].gold;
            enInfo.goldPerLevel = listEnemies[i].goldPerLevel;
            enInfo.expGain = listEnemies[i].expgain;
            enInfo.expPerLevel = listEnemies[i].expPerLevel;
            enInfo.hpPerLevel = listEnemies[i].hpGainPerLevel;
            enInfo.dmgPerlevel = listEnemies[i].dmgPerlevel;

        }
        print("done");
    }

    
}
