/*
 * Shows floating combat numbers and impact effects, using a single shared instance and objects
 * from a pool. Each Display method takes a pooled text object at the given position and hands it
 * to DisplayFloatingDmg to set text, colour and scale. The colours stored here are read by
 * DisplayFloatingDmg. Impact objects are returned to the pool after one second, while
 * DisplayFloatingDmg.Undisplay returns the text objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DrabeNex;

public class DisplayDamageManager : MonoBehaviour {

	/// <summary>
	/// These must match the names of pools set up in EasyObjectPool.
	/// </summary>
	public const string POOL_DISPLAY_DMG_NAME = "DisplayDmg";
    public const string POOL_DISPLAY_IMPACT_NAME = "ImpactBullet";

    public Color takeDmgColor;
    public Color dealDmgColor;
    public Color healColor;
    public Color critDmgColor;
    public Color collectGoldColor;
    public Color collectExpColor;

    public static DisplayDamageManager instance;

    private void Awake()
    {
        instance = this;
    }

    public void DisplayHeal(int amount, Vector3 position)
    {
        GameObject go = EasyObjectPool.instance.GetObjectFromPool(POOL_DISPLAY_DMG_NAME, position, Quaternion.identity);
        // Nothing is shown if the pool returns no object.
        if (go)
        {
            go.GetComponent<DisplayFloatingDmg>().SetHealDisplay(amount);
        }
    }
    
    public void Display(int dmg, bool isCrit, ECharacter victim, Vector3 position)
    {
        GameObject go = EasyObjectPool.instance.GetObjectFromPool(POOL_DISPLAY_DMG_NAME, position, Quaternion.identity);    
         
        if (go)
        {
            go.GetComponent<DisplayFloatingDmg>().SetDmgDisplay(dmg, isCrit, victim);
        }
    }

    public void DisplayResourceCollect(int amount, EResource resource, Vector3 position)
    {       
        GameObject go = EasyObjectPool.instance.GetObjectFromPool(POOL_DISPLAY_DMG_NAME, position, Quaternion.identity);
        if (go)
        {            
            go.GetComponent<DisplayFloatingDmg>().DisplayResourceCollect(amount, resource);
        }
    }

    public void DisplayImpact(Vector3 position)
    {
        GameObject impact = EasyObjectPool.instance.GetObjectFromPool(POOL_DISPLAY_IMPACT_NAME, position, Quaternion.identity);       
        // WaitForSeconds uses scaled time, so the impact stays out longer while the game is
        // slowed, and while it is paused it is not returned.
        StartCoroutine(UnDisplayAfterTime(impact, 1f));
    }

    System.Collections.IEnumerator UnDisplayAfterTime(GameObject objToHide, float time)
    {
        yield return new WaitForSeconds(time);
        EasyObjectPool.instance.ReturnObjectToPool(objToHide);                
    }
}
