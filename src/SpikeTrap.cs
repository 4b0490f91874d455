/*
 * Damaging trap that cycles its animator between On and Off forever and deals damage whenever an
 * object on a matching layer enters its trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpikeTrap : BaseDealDmg
{
    public Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(TrapAnimate());
    }

    public IEnumerator TrapAnimate()
    {
        // Each cycle waits 1 s, fires On, waits 0.5 s, then fires Off, so the triggers repeat
        // every 1.5 s until the object is disabled or destroyed.
        while (true)
        {
            yield return new WaitForSeconds(1);
            anim.SetTrigger("On");
            yield return new WaitForSeconds(0.5f);
            anim.SetTrigger("Off");
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        var currLayer = other.gameObject.layer;
        print("triggered");
        // The animation state is not checked, and the trap survives each hit, so every entry by a
        // matching object deals damage.
        if (((1 << currLayer) & layermask) != 0)
        {
            var hp = other.gameObject.GetComponent<BaseHp>();
            if (hp != null)
            {
                hp.TakeDmg(this, true);
            }
        }

    }
}
