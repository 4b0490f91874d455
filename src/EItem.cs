/// <summary>
/// Three items; the Hall's gift item icons follow this order.
/// </summary>
public enum EItem
{
    Potion,
    Shield,
    Freeze
}
