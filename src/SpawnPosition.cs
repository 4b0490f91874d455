/*
 * Holds an inspector-assigned array of Transforms and has no behaviour of its own.
 */
using UnityEngine;

public class SpawnPosition : MonoBehaviour
{
    public Transform[] tf;
}
