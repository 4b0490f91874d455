/*
 * Describes one debuff; the hidden fields hold its runtime icon, remaining time and effect object.
 */
using UnityEngine;

[System.Serializable]
public class DebuffInfo
{
    [HideInInspector]
    public EffectStatus statusIcon;
    public EEffectType effectType;
    public int effectRate;
    public float effectValue;
    public float maxDuration;
    [HideInInspector]
    public float currDuration;
    [HideInInspector]
    public GameObject effGo;
}
