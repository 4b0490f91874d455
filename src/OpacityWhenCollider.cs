/*
 * Swaps the sprite between Preload's opacityColor and normalColor depending on whether something
 * moved in.
 */
using UnityEngine;

public class OpacityWhenCollider : MonoBehaviour
{
    public SpriteRenderer spRen;

    public void OnMoveIn(bool isMoveIn)
    {
        if (isMoveIn)
        {
            spRen.color = Preload.instance.opacityColor;
        }
        else
        {
            spRen.color = Preload.instance.normalColor;
        }
        
    }
}
