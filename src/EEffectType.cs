// Numbers are the effect column (15) of the monster table.
public enum EEffectType
{
    BURN = 0,
    ROOT = 1,
    POISON = 2,
    SLOW = 3,
    FREEZE = 4,
    CONFUSE = 5,
    STUN = 6
}
