/*
 * A bullet that, on first touching a collider whose layer is in layermask, spawns a blast scaled
 * by radius, damages every BaseHp within radius on those layers, and destroys itself.
 */
using UnityEngine;

public class AOEBullet : BulletDmg
{
    private bool isExplosion;
    public GameObject spawnOnHitPrefab;
    public float radius;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!isExplosion)
        {
            int otherLayer = other.gameObject.layer;
            // True only when the collider's layer bit is already set in layermask; for example,
            // layer 8 needs bit 256 set.
            if (layermask == (layermask | (1 << otherLayer)))
            {
                isExplosion = true;
                var blast = Instantiate(spawnOnHitPrefab, transform.position, Quaternion.identity);
                blast.transform.localScale = Vector3.one * radius;
                Explosion();
                Destroy(gameObject);
            }
        }
    }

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
}
