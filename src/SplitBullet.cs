/*
 * After waitTime seconds, spawns one spawnPrefab at this object's position and rotation; this
 * object itself is left in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplitBullet : MonoBehaviour
{
    public GameObject spawnPrefab;
    public float waitTime;
    private void Start()
    {
        StartCoroutine(SpawnAfterTime());
    }

    IEnumerator SpawnAfterTime()
    {
        yield return new WaitForSeconds(waitTime);
        Instantiate(spawnPrefab, transform.position, transform.rotation);
    }
}
