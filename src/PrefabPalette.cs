/*
 * Asset that only holds an array of prefab references.
 */
using UnityEngine;

[CreateAssetMenu]
public class PrefabPalette : ScriptableObject
{
    public GameObject[] prefabs;
}
