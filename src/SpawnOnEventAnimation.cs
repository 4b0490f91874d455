using UnityEngine;

public class SpawnOnEventAnimation : MonoBehaviour
{
    public GameObject[] spawnObjs;  
    public void OnEventAnimation()
    {
        foreach(GameObject g in spawnObjs)
        {
            // Each prefab must carry EnemyInfo, since every spawned copy is flagged isSummon.
            GameObject toSpawn = Instantiate(g, transform.position, Quaternion.identity);
            EnemyInfo info = toSpawn.GetComponent<EnemyInfo>();
            info.isSummon = true;
        }
    }
}
