/// <summary>
/// Five resources, in the same order as RewardType's first five values.
/// </summary>
public enum EResource
{
    Gold,
    Diamond,
    Exp,
    GoldTicket,
    DiamondTicket
}
