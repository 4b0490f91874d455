/// <summary>
/// Eight level mission kinds, numbered 0 to 7 in this order.
/// </summary>
public enum EMissionLevel
{
    Clear,
    Skill,
    Break_Obstacle,
    Secret,
    Time,
    HP,
    Use_Weapon_Shovel,
    Gold
}
