/// <summary>
/// Eight reward kinds; the first five mirror EResource in order.
/// </summary>
public enum RewardType
{
    Gold,
    Diamond,
    Exp,
    GoldTicket,
    DiamondTicket,
    Item,
    Weapon,
    Character
}
