/*
 * Damages every BaseHp within radius once per second, starting at once, for as long as the object
 * exists and is active.
 */
using UnityEngine;
using System.Collections;

public class EffectField : BaseDealDmg
{
    public float radius;
    // Use this for initialization
    void Start ()
    {
        StartCoroutine(DealEffectContinousIE());
	}

    void DealEffect()
    {
        // Only colliders on layers in layermask are found; the damage hits each collider that
        // carries a BaseHp.
        Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, radius, layermask);
        foreach (var item in hits)
        {
            BaseHp hp = item.gameObject.GetComponent<BaseHp>();
            if (hp != null)
            {
                hp.TakeDmg(this, true);
            }
        }
    }

    IEnumerator DealEffectContinousIE()
    {
        while (true)
        {
            DealEffect();
            // WaitForSeconds uses scaled time, so the ticks stop while the game is paused.
            yield return new WaitForSeconds(1f);
        }
    }
}
