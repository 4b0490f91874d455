/*
 * An asset whose Execute applies an effect to a victim; dealer is hidden in the Inspector.
 */
using UnityEngine;


public abstract class BaseAttachBullet : ScriptableObject
{
    [HideInInspector]
    public BaseDealDmg dealer;
    public string description;

    public abstract void Execute(GameObject victim);
}
