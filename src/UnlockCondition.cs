using System;

/// <summary>
/// How a hero is unlocked: bought for Value gold, or given on day Value.
/// </summary>
[Serializable]
public class UnlockCondition
{
    public UnlockType Type;
    public int Value;
}
