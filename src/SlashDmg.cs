/*
 * Slash hitbox that damages the first object on a matching layer that it touches and then destroys
 * itself, or is destroyed when OnEndAnimation is called.
 */
using UnityEngine;

public class SlashDmg : BaseDealDmg
{
    public bool isNotRotate = false;
    // Start is called before the first frame update
    void  Start()
    {
        if (isNotRotate)
        {
            transform.localRotation = Quaternion.identity;
        }
        // Local rotation ends up as identity on both branches; the world z angle only picks the
        // facing, with a scale of 1 above 100 degrees and a flipped scale of -1 otherwise.
        if (transform.rotation.eulerAngles.z > 100)
        {
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector2.one * 1;
        }
        else
        {
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector2.one * -1;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        var currLayer = other.gameObject.layer;
        // Layer bit test: with layer 8 the code checks bit 1 << 8 of layermask. A match destroys
        // the slash even when the object has no BaseHp.
        if (((1 << currLayer) & layermask) != 0)
        {
            var hp = other.gameObject.GetComponent<BaseHp>();
            if (hp != null)
            {
                hp.TakeDmg(this, true);
            }

            Destroy(gameObject);
        }

    }

    public void OnEndAnimation()
    {
        Destroy(gameObject);
    }
}
