/*
 * Passes trigger enter and exit on this group to every child grass OpacityWhenCollider, sending
 * true on enter and false on exit. The child list is filled through the Bind context menu.
 */
using UnityEngine;

public class GrassGroup : MonoBehaviour
{
    public OpacityWhenCollider[] allChildGrass;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        MoveIn(true);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        MoveIn(false);
    }
    [ContextMenu("Bind")]
    public void BindingGroup()
    {
        allChildGrass = GetComponentsInChildren<OpacityWhenCollider>();
    }

    public void MoveIn(bool moveIn )
    {
        print("day ne");
        foreach (var item in allChildGrass)
        {
            item.OnMoveIn(moveIn);
        }
    }
}
