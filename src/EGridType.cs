/// <summary>
/// Grid cell types: NONE (0, the default value) and BLOCK (1).
/// </summary>
public enum EGridType
{
    NONE,
    BLOCK
}
