// Numbers are the gun-type column (15) of the gun table: Gun=0.
public enum EGunType
{
    Gun = 0
}
