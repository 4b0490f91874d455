/*
 * Spawns one copy of each prefab in spawnObjs at this position and marks each as a summon; every
 * prefab needs an EnemyInfo component.
 */
using UnityEngine;

public class SpawnOnEventAnimation : MonoBehaviour
{
    public GameObject[] spawnObjs;  
    public void OnEventAnimation()
    {
        foreach(GameObject prefab in spawnObjs)
        {
            GameObject toSpawn = Instantiate(prefab, transform.position, Quaternion.identity);
            EnemyInfo info = toSpawn.GetComponent<EnemyInfo>();
            info.isSummon = true;
        }
    }
}
