/*
 * Builds the spawn plan for the map's rooms from a text asset and hands it to each room. Start
 * runs LoadData, which groups the parsed rows by room and then by wave, passes room i+1's plan to
 * rooms[i] and shows the story arrow. OnPlayerEnterRoom later closes a room's gate and spawns its
 * first wave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public int mapId;
    public TextAsset dataInMap;
    public LevelWave dataLevel;
    public List<RoomSpawn> listRoom = new List<RoomSpawn>();
    public RoomManager[] rooms;
    public static MapManager instance;
    public GameObject firstStoryObj;
    public List<RoomSpawn> roomSpawns = new List<RoomSpawn>();

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        StartCoroutine(LoadData());
    }

    public IEnumerator LoadData()
    {
        dataLevel = new LevelWave();
        dataLevel.Load(dataInMap);
        yield return new WaitForSeconds(0.5f);
        yield return new WaitUntil(() => dataLevel.IsLoaded());

        // The room count comes from the last row, so rows must be ordered with the highest room
        // last. A room number with no rows makes the Count - 1 index below throw.
        int totalRoom = int.Parse(dataLevel.GetAt(dataLevel.NumRows() - 1).room);
        for (int i = 1; i < totalRoom + 1; i++)
        {
            List<RowSpawn> rowSpawns = new List<RowSpawn>();
            rowSpawns = dataLevel.FindAllRoom(i.ToString());
            int totalWave = int.Parse(rowSpawns[rowSpawns.Count - 1].wave);
            RoomSpawn roomSpawn = new RoomSpawn();
            for (int j = 1; j <= totalWave; j++)
            {
                List<RowSpawn> wave = new List<RowSpawn>();
                WaveSpawn waveSpawn = new WaveSpawn();
                // Waves are matched as text, so a row with wave "01" is not put in wave 1. For
                // example, a room whose rows have waves 1, 1 and 2 gets two waves, holding two
                // rows and one row.
                wave = rowSpawns.FindAll(y => y.wave == j.ToString());
                waveSpawn.allMonsterInWave = wave;
                roomSpawn.allWave.Add(waveSpawn);
            }
            this.roomSpawns.Add(roomSpawn);
        }
        for (int i = 0; i < rooms.Length; i++)
        {
            rooms[i].InitData(i + 1, roomSpawns[i]);
        }
        this.postEvent(EventID.DISPLAY_STORY_ARROW, firstStoryObj);
    }

    public void OnPlayerEnterRoom(RoomManager room)
    {
        if (room.gate != null)
        {
            this.postEvent(EventID.HIDE_STORY_ARROW);
            room.gate.SetActive(true);

        }
        StartCoroutine(SpawnFirstWave(room));
    }

    IEnumerator SpawnFirstWave(RoomManager room)
    {
        yield return new WaitForSeconds(0.5f);
        room.SpawnOneWave(0);
    }

}

[System.Serializable]
public class RoomSpawn      //save all mons by room
{
    public List<WaveSpawn> allWave = new List<WaveSpawn>();//save all mons by wave
}

/// <summary>
/// class to spawn enemy by wave
/// </summary> 
[System.Serializable]
public class WaveSpawn
{
    public List<RowSpawn> allMonsterInWave = new List<RowSpawn>(); //save all mon in 1 wave
}
