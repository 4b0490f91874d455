using UnityEngine;

/// <summary>
/// Holds the container that a character's effect prefabs are parented to (DisplayEffect).
/// </summary>
public class AutoSortInRunTime : MonoBehaviour
{
    public Transform objectCheck;
}
