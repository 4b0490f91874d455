using UnityEngine;

/// <summary>
/// Inventory cell borders, one per rarity, and the empty cell.
/// </summary>
[CreateAssetMenu(menuName = "Data/Weapon Cell")]
public class WeaponCellData : ScriptableObject
{
    public Sprite Common;
    public Sprite Rare;
    public Sprite Epic;
    public Sprite Legend;
    public Sprite Null;
}
