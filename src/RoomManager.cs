/*
 * Runs one combat room. On entry it tells MapManager, then spawns waves of enemies from spawnData,
 * counts kills against the current wave, and after the last wave pans the camera to the gate,
 * opens it and releases focus. Gate skins follow the current zone. InitData must set spawnData
 * before OnPlayerEnter, and OnEnemyKill starts every wave after the first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoomManager : MonoBehaviour
{
    public int idRoom;
    public RoomSpawn spawnData;
    public Collider2D[] allTrigger;
    public SpawnPosition[] spawnPosGroup;
    public GameObject gate;
    [SerializeField]
    GateController[] gateControllers;
    public GameObject nextStoryObject;

    public int wave;
    /// <summary>
    /// Enemies still to be killed in the current wave.
    /// </summary>
    public int totalEnemyInWave;
    public int currWaveCount;
    public int totalWaveCount;
    void Start()
    {
        if (gate != null)
        {
            gate.SetActive(true);
            gateControllers = gate.GetComponentsInChildren<GateController>();
        }
        // Zones other than 0, 1 and 2 keep the white skin.
        string bgTag = "white";
        int currZone = AssetSingleton<PlayerStages>.Instance.CurrentZone;
        switch (currZone)
        {
            case 0:
                bgTag = "white";
                break;
              
            case 1:
                bgTag = "blue";
                break;
                
            case 2:
                bgTag = "violet";
                break;
               
        }
        foreach (var gateController in gateControllers)
        {
            gateController.SetSkinGate(bgTag);
        }
    }
    public void InitData(int id, RoomSpawn spawnData)
    {
        this.idRoom = id;
        this.spawnData = spawnData;
    }

    public void OnEnemyKill()
    {
        // With 3 waves, the kills ending waves 0 and 1 spawn waves 1 and 2. The kill ending wave 2
        // raises currWaveCount to 3 and opens the gate.
        totalEnemyInWave--;

        if (totalEnemyInWave <= 0)
        {
            currWaveCount++;
            if (currWaveCount >= totalWaveCount)
            {
                EndWave();
            }
            else
            {
                SpawnOneWave(currWaveCount);
            }
        }
    }

    void EndWave()
    {
        StartCoroutine(OpenGate());
    }

    /// <summary>
    /// After one real-time second the camera focuses on the gate. The callback opens every gate and
    /// posts the story arrow event if one is set. It then runs OffFocus on Preload's instance,
    /// which releases the camera 2.5 s later. With no gate, nothing happens.
    /// </summary>
    IEnumerator OpenGate()
    {
        if (gate != null)
        {
            yield return new WaitForSecondsRealtime(1);
            CameraFollow.instance.FocusTarget(gate, () =>
            {
                foreach (var gateController in gateControllers)
	            {
                    gateController.OpenGate();
                    print(Time.realtimeSinceStartup);
	            }
                
                if (nextStoryObject != null)
                {
                    this.postEvent(EventID.DISPLAY_STORY_ARROW, nextStoryObject);
                }

                Preload.instance.StartCoroutine(OffFocus());
            },false,2);
        }
        
    }
    IEnumerator OffFocus()
    {
        yield return new WaitForSecondsRealtime(2.5f);
        CameraFollow.instance.OffFocus(true);
    }

    IEnumerator SpawnOneWaveIE(List<RowSpawn> waveData)
    {
        foreach (var w in waveData)
        {
            // Quantity, level, ids and flags arrive as strings; int.Parse throws on a non-numeric
            // value.
            int quantity = int.Parse(w.quantity);
            {
                for (int i = 0; i < quantity; i++)
                {
                    // Picks a random spawn area, then samples points in the rectangle between its
                    // two corner transforms until the pathfinding graph's nearest node is
                    // walkable.
                    int rdSpawnPos = Random.Range(0, spawnPosGroup.Length);
                    bool isBlocked = true;
                    Vector3 spawnSpot;
                    do
                    {
                        float x = Random.Range(spawnPosGroup[rdSpawnPos].tf[0].transform.position.x, spawnPosGroup[rdSpawnPos].tf[1].transform.position.x);
                        float y = Random.Range(spawnPosGroup[rdSpawnPos].tf[0].transform.position.y, spawnPosGroup[rdSpawnPos].tf[1].transform.position.y);
                        spawnSpot = new Vector3(x, y, 0);
                        var nearest = AstarPath.active.GetNearest(spawnSpot);
                        if (nearest.node.Walkable)
                        {
                            isBlocked = false;
                        }
                    } while (isBlocked);

                    // Any value other than "0" counts as elite, and elite smoke is scaled up.
                    bool isEllite = w.isEllite.Equals("0") ? false: true;

                    
                    GameObject smoke = Instantiate(Preload.instance.smokeSpawnPrefab, spawnSpot, Quaternion.identity);

                    smoke.transform.localScale = Vector3.one * (isEllite ? Constant.multipleScale: 1);

                    // The smoke shows for 0.2 s before the enemy appears, and a random gap of 0.5
                    // to 1 s follows each enemy.
                    yield return new WaitForSeconds(0.2f);

                    GameObject enemy = Instantiate(Preload.instance.enemyPrefab[int.Parse(w.idMonster)], spawnSpot, Quaternion.identity);

                    EnemyInfo info = enemy.GetComponent<EnemyInfo>();
                    info.InitLevelEnemy(int.Parse(w.level), isEllite);
                    info.isTalkOnSpawn = w.isTalkOnSpawn.Equals("1") ? true : false;
                    info.isTalkOnDie = w.isTalkOnDie.Equals("1") ? true : false;
                    info.myRoom = this;

                    yield return new WaitForSeconds(Random.Range(0.5f, 1f));
                }
            }
        }
    }

    public void SpawnOneWave(int wave)
    {
        // The whole wave's count is added before any enemy spawns, so kills during the staggered
        // spawning can't end the wave early.
        var waveData = spawnData.allWave[wave].allMonsterInWave;
        foreach (var w in waveData)
        {
            totalEnemyInWave += int.Parse(w.quantity);
        }
        StartCoroutine(SpawnOneWaveIE(waveData));
    }

    public void OnPlayerEnter()
    {
        // Disabling the entry triggers stops them from firing again for this room.
        currWaveCount = 0;
        totalWaveCount = spawnData.allWave.Count;
        foreach (var t in allTrigger)
        {
            t.enabled = false;
        }
        MapManager.instance.OnPlayerEnterRoom(this);
    }

    public void ActiveTrigger()
    {
    }
}
