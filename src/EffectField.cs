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
        // Every second, damages each BaseHp in the circle on layermask for as long as this object
        // exists.
        Collider2D[] listHitby = Physics2D.OverlapCircleAll(transform.position, radius, layermask);
        foreach (var item in listHitby)
        {
            BaseHp enemybr = item.gameObject.GetComponent<BaseHp>();
            if (enemybr != null)
            {
                enemybr.TakeDmg(this, true);
            }
        }
    }

    IEnumerator DealEffectContinousIE()
    {
        while (true)
        {
            DealEffect();
            yield return new WaitForSeconds(1f);
        }
    }
}
