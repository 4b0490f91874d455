/*
 * When this object is destroyed, spawns the special impact at spawnPos and removes it after two
 * seconds, or else asks the shared damage display to show its default impact there.
 */
using UnityEngine;

public class SpawnImpactOnDestroy :MonoBehaviour
{
    public Transform spawnPos;
    public GameObject specialImpactPrefab;
    private void OnDestroy()
    {
        if (specialImpactPrefab != null)
        {
            var impact = Instantiate(specialImpactPrefab, spawnPos.transform.position, Quaternion.identity);
            Destroy(impact, 2f);
        }
        else
        {
            DisplayDamageManager.instance.DisplayImpact(spawnPos.position);
        }
    }
}
