/*
 * Returns the first collider within searchRange on the layer mask that has a BaseHp, or null when
 * none does. When several qualify, the order of the physics query's result array decides.
 */
using UnityEngine;

public class EnemySearch : BaseSearch
{
    public override BaseHp Search()
    {
        Collider2D[] searchResult = Physics2D.OverlapCircleAll(transform.position, searchRange,layer);
        
        if(searchResult.Length > 0)
        {
            foreach(Collider2D res in searchResult)
            {
                BaseHp hp = res.gameObject.GetComponent<BaseHp>();
                if(hp != null)
                {
                    return hp;
                }
            }
        }
        return null;
    }
}
