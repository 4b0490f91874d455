// Numbers are the gun-type column (15) of the gun table.
public enum EGunType
{
    Gun = 0
}
