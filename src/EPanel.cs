/// <summary>
/// Hall panels; None is 0, so an unset EPanel field reads as None.
/// </summary>
public enum EPanel
{
    None = 0,
    Hero,
    Weapon,
    Gacha,
    Fusion,
    DailyGift,
    DailyMission,
    Map_1,
    Map_2,
    Map_3
}
