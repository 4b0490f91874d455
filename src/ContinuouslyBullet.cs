/*
 * Spawns a burst of bullets one after another, each carrying this object's damage data, then
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ContinuouslyBullet : BaseDealDmg
{

    public GameObject bulletPrefab;
    public float delayTime = 0.2f;
    public int numberOfBurstBullet= 5;
	// Use this for initialization
	void Start ()
    {
        StartCoroutine(FireContinousIE());
    }

    IEnumerator FireContinousIE()
    {
        for (int i = 0; i < numberOfBurstBullet; i++)
        {
            GameObject bullet =  Instantiate(bulletPrefab, transform.position, transform.rotation);
            bullet.GetComponent<BaseDealDmg>().BindingBulletInfo(dmg, layermask, from, listDebuff, source, isCrit, scaleValue);
            // With 5 bullets and a 0.2 s delay, they spawn at 0 to 0.8 s and the object is
            // destroyed at 1.0 s.
            yield return new WaitForSeconds(delayTime);
        }
        Destroy(gameObject);
    }
}
