/*
 * Deals area damage once at Start: it multiplies the object's scale by radius, then passes itself
 * to TakeDmg on each BaseHp within radius on layermask.
 */
using UnityEngine;

public class AOEDmg : BaseDealDmg
{
    public float radius;

    public void Explosion()
    {
        Collider2D[] allObjInRadius = Physics2D.OverlapCircleAll(transform.position, radius, layermask);
        foreach (var collider in allObjInRadius)
        {
            BaseHp hp = collider.gameObject.GetComponent<BaseHp>();
            if (hp != null)
            {
                hp.TakeDmg(this, true);
            }
        }
    }

    void Start()
    {
        transform.localScale *= radius;
        Explosion();
    }
}
