/*
 * WorldMapManager has no members; LevelEntity is a serializable record of one level's id and six
 * boolean flags.
 */
using UnityEngine;

public class WorldMapManager : MonoBehaviour
{

}

[System.Serializable]
public class LevelEntity
{
    public int levelId;
    public bool isUnlock;
    public bool isPass;
    public bool isKill;
    public bool isSecret;
    public bool isTime;
    public bool isBreak;
}
