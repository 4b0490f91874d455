/// <summary>
/// Two talker values: Banana (0) and NpcWeapon (1).
/// </summary>
public enum ETalker
{
    Banana,
    NpcWeapon
}
