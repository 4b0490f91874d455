using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MineDmg : BaseDealDmg
{
    public float radius;
    public float lifeTime;
    public GameObject explosionObj;
    bool isExploded;

    /// <summary>
    /// Arms after 0.75 seconds so the mine cannot go off where it was dropped; it is destroyed
    /// after lifeTime whether it goes off or not.
    /// </summary>
    private IEnumerator Start()
    {
        Destroy(gameObject, lifeTime);
        GetComponent<Collider2D>().enabled = false;
        yield return new WaitForSeconds(0.75f);
        GetComponent<Collider2D>().enabled = true;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        var otherLayer = other.gameObject.layer;
        // True only when the other object's layer is a bit set in layermask; the mine goes off
        // once, though several bodies may touch it in one step.
        if (!isExploded && layermask == (layermask | (1 << otherLayer)))
        {
            isExploded = true;
            if (explosionObj != null)
            {
                Instantiate(explosionObj, this.transform.position, Quaternion.identity);
            }

            // Damages every BaseHp inside the radius, not only the object that touched the mine.
            Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, radius, layermask);
            foreach (Collider2D collider2D in colliders)
            {
                BaseHp hp = collider2D.gameObject.GetComponent<BaseHp>();
                if (hp != null)
                {
                    hp.TakeDmg(this, true);
                }
            }

            Destroy(gameObject);
        }
    }
}
