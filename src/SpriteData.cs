/*
 * An asset holding an on and an off sprite, made from Create > Data > Sprite On Off.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Sprite On Off")]
public class SpriteData : ScriptableObject
{
    public Sprite SpriteOn;
    public Sprite SpriteOff;
}
