/*
 * Spawns clouds forever at random intervals. Each round picks a random prefab, waits between
 * minTime and maxTime seconds, then places the cloud on a horizontal edge of the camera view at a
 * random height between the camera bounds. The cloud gets the direction set by
 * GetRandomPosFromEdge.
 */
using UnityEngine;
using System.Collections;

public class SpawnCloudManager : MonoBehaviour
{
    public float minTime;
    public float maxTime;
    Vector2 nextDirection = Vector2.right;
    public GameObject[] cloudPrefabs;

    void Start()
    {
        StartCoroutine(SpawnCloudIE());
    }

    IEnumerator SpawnCloudIE()
    {
        while (true)
        {
            // Integer Random.Range excludes the upper bound, so the index stays within the array.
            int prefabIndex = Random.Range(0, cloudPrefabs.Length);
            float nextTimeSpawn = Random.Range(minTime, maxTime);
            yield return new WaitForSeconds(nextTimeSpawn);
            Vector2 spawnPos = GetRandomPosFromEdge();
            GameObject cloud = Instantiate(cloudPrefabs[prefabIndex], spawnPos, Quaternion.identity);
            // Each prefab needs a CloudMove component; nextDirection was just set by
            // GetRandomPosFromEdge.
            cloud.GetComponent<CloudMove>().direction = nextDirection;
        }
    }

    Vector2 GetRandomPosFromEdge()
    {
        float xValue = 0;
        int index = 0;
        if(index > 50)
        {
            // Viewport (0,0,0) and (1,1,1) map to the left and right edges; the direction points
            // back into view.
            xValue = Camera.main.ViewportToWorldPoint(Vector3.zero).x;
            nextDirection = Vector2.right;
        }
        else
        {
            xValue = Camera.main.ViewportToWorldPoint(Vector3.one).x;
            nextDirection = Vector2.left;
        }

        float yValue = Random.Range(CameraFollow.instance.minPos.position.y, CameraFollow.instance.maxPos.position.y);
        return new Vector2(xValue, yValue);
    }
}
