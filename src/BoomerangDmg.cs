/*
 * Damages each target on a layer in layermask at most once per list reset. Hit targets are
 * recorded so that repeated trigger contacts with the same target deal no further damage.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoomerangDmg : BulletDmg {

    [HideInInspector]
    public List<BaseHp> listEnemyDamaged = new List<BaseHp>();

    void Start () {
	
	}
	
	void OnTriggerEnter2D(Collider2D other)
    {
        var otherLayer = other.gameObject.layer;
        // Checks the other object's layer bit; for example, layer 9 passes only if bit 1 << 9
        // (512) is set in layermask.
        if ((layermask.value & (1 << otherLayer)) != 0)
        {
            BaseHp otherHp = other.gameObject.GetComponent<BaseHp>();
            if (otherHp != null)
            {
                // BoomerangMove clears this list at the far end, so one target can be hit once on
                // the way out and once on the way back.
                if(!listEnemyDamaged.Contains(otherHp))
                {
                    otherHp.TakeDmg(this, true);
                    listEnemyDamaged.Add(otherHp);
                    DisplayDamageManager.instance.DisplayImpact(other.gameObject.transform.position);
                }
               
            }
        }
    }
}
