using UnityEngine;

/// <summary>
/// Finds a target in range on the given layers.
/// </summary>
public abstract class BaseSearch : BaseCharacter
{
    public float searchRange;
    public LayerMask layer;

    public abstract BaseHp Search();
}
