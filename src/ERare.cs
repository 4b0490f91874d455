/// <summary>
/// Ascending order matters: weapons are sorted and compared by rarity.
/// </summary>
public enum ERare
{
    COMMON,
    RARE,
    EPIC,
    LEGENDARY
}
