using System.Collections.Generic;
using UnityEngine;

public class EnemyRandomBullet : MonoBehaviour
{
    BaseAtk myAtk;

    public List<ThreshHoldBullet> listThreshHold = new List<ThreshHoldBullet>();

    

    private void Start()
    {
        myAtk = GetComponent<BaseAtk>();
        // Runs on every attack event of BaseAtk, so the bullet is re-rolled per attack.
        myAtk.act += ChooseRandomBullet;
    }

    /// <summary>
    /// Rolls 0..100 inclusive and walks the list in order; each entry whose threshold the roll
    /// reaches replaces the pick, so thresholds should rise along the list. Example: thresholds 0,
    /// 60 and roll 75 picks the second entry.
    /// </summary>
    void ChooseRandomBullet()
    {
        // Entry 0 is the fallback, so an empty list throws here.
        GameObject chosenBullet = listThreshHold[0].bullet;
        int random = UnityEngine.Random.Range(0, 101);
        for (int i = 0; i < listThreshHold.Count; i++)
        {
            // The first threshold above the roll stops the walk, keeping the bullet chosen so far
            // and its trigger; a roll below every threshold falls back to entry 0 with "Attack1".
            if (random < listThreshHold[i].threshHold)
            {
                if (i == 0) myAtk.attackStringTrigger = BaseAtk.ATTACK_ANIM_STRING;
                break;
            }
            myAtk.attackStringTrigger = listThreshHold[i].animString;
            
            chosenBullet = listThreshHold[i].bullet;
        }

        myAtk.bulletPrefab = chosenBullet;
        
    }
}
[System.Serializable]
public class ThreshHoldBullet
{
    public GameObject bullet;
    public int threshHold;
    public string animString = BaseAtk.ATTACK_ANIM_STRING;
}
