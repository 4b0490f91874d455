/// <summary>
/// Seven stat kinds, from HP (0) to RELOADSPEED (6).
/// </summary>
public enum EStat
{
    HP,
    DMG,
    SPEED,
    ARMOR,
    CRIT,
    AMMO,
    RELOADSPEED
}
