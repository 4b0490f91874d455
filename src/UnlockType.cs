/// <summary>
/// Two unlock kinds: Gold (0) and Day (1).
/// </summary>
public enum UnlockType
{
    Gold,
    Day
}
