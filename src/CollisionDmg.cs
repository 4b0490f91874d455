/*
 * Deals this object's damage to any BaseHp whose layer is in layermask when a 2D trigger is
 * entered.
 */
using UnityEngine;

public class CollisionDmg : BaseDealDmg {

    private void OnTriggerEnter2D(Collider2D other)
    {
        int layer = other.gameObject.layer;
        
        // For example, layer 8 gives bit 256, so the hit counts only if layermask contains that
        // bit.
        if ((layermask & (1 << layer)) != 0)
        {
            BaseHp hp = other.gameObject.GetComponent<BaseHp>();
            if (hp != null)
            {
                hp.TakeDmg(this, true);
            }            
        }
    }
}
