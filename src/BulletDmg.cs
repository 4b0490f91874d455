using UnityEngine;

/// <summary>
/// Plain bullet: the first collider on a layer in layermask takes the damage if it has a BaseHp,
/// and the bullet is removed either way (so a wall layer in the mask stops it). A mover component
/// on the prefab (e.g. MoveByDirection) flies it.
/// </summary>
public class BulletDmg : BaseDealDmg
{
    bool isHit;

    void OnTriggerEnter2D(Collider2D other)
    {
        // Destroy takes effect at the end of the frame, so later triggers this frame are ignored.
        if (isHit)
        {
            return;
        }
        if ((layermask & (1 << other.gameObject.layer)) != 0)
        {
            isHit = true;
            BaseHp hp = other.gameObject.GetComponent<BaseHp>();
            if (hp != null)
            {
                hp.TakeDmg(this, true);
            }
            Destroy(gameObject);
        }
    }
}
