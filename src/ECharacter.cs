/// <summary>
/// Two character kinds: PLAYER (0) and ENEMY (1).
/// </summary>
public enum ECharacter
{
    PLAYER,
    ENEMY
}
