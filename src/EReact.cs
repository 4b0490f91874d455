/// <summary>
/// Two reaction kinds: REGEN (0) and DODGE (1).
/// </summary>
public enum EReact
{
    REGEN,
    DODGE
}
