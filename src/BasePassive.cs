/*
 * Adds one abstract Apply step to SkillSO for each passive to fill in.
 */
using UnityEngine;

public abstract class BasePassive : SkillSO
{
    public abstract void Apply();
}
