/*
 * Finds a target for the player: it returns the BaseHp of the first collider, in overlap-query
 * order, within searchRange on the chosen layers, or null if none has one. The selection gizmo
 * draws that range.
 */
using UnityEngine;

public class PlayerSearch : BaseSearch
{
    public override BaseHp Search()
    {
        Collider2D[] hitColls = Physics2D.OverlapCircleAll(transform.position, searchRange, layer);
        if (hitColls.Length > 0)
        {
            foreach (Collider2D i in hitColls)
            {
                var hp = i.gameObject.GetComponent<BaseHp>();
                if (hp != null)
                {
                    return hp;
                }
            }
        }
        return null;
    }

    void OnDrawGizmosSelected()
    {
        // Draw a red wire sphere showing the search range
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, searchRange);
    }
}
