/*
 * Fills a pooled floating text with damage, heal or pickup values. Colours come from
 * DisplayDamageManager. Every method sets the scale, because a reused object keeps whatever it had
 * from its last use.
 */
using UnityEngine;
using DrabeNex;

public class DisplayFloatingDmg : MonoBehaviour {

    public TextMesh txt;

    public void SetDmgDisplay(int dmg, bool isCrit, ECharacter victim)
	{
        Color color = DisplayDamageManager.instance.takeDmgColor;
        string prefix = "-";
        // Victims other than ENEMY and PLAYER keep the take-damage colour set above.
        switch (victim)
        {
            case ECharacter.ENEMY:
                color = DisplayDamageManager.instance.dealDmgColor;
                break;
            case ECharacter.PLAYER:
                color = DisplayDamageManager.instance.takeDmgColor;
                break;
        }
        string extend = string.Empty;
        // A crit overrides the victim colour; for example, 35 damage becomes "-35!" at 1.2 scale.
        if (isCrit)
        {
            color = DisplayDamageManager.instance.critDmgColor;
            transform.localScale = Vector3.one * 1.2f;
            extend = "!";
        }
        else
        {
            transform.localScale = Vector3.one;
        }
        txt.text = prefix + dmg.ToString() + extend;       
        txt.color = color;
    } 
    
    /// <summary>
    /// Resets the scale, which a reused object may keep from a crit.
    /// </summary>
    public void SetHealDisplay(int amount)
    {
        transform.localScale = Vector3.one;
        txt.text = "+" + amount;
        txt.color = DisplayDamageManager.instance.healColor;      
    }

    public void Undisplay()
    {
        // Hands this object back to the pool that DisplayDamageManager took it from.
        EasyObjectPool.instance.ReturnObjectToPool(gameObject);
    }

    public void DisplayResourceCollect(int amount, EResource res)
    {
        transform.localScale = Vector3.one;
        // Only Gold and Exp set a colour; any other resource keeps the colour from the object's
        // previous use.
        switch (res)
        {
            case EResource.Gold:
                txt.color = DisplayDamageManager.instance.collectGoldColor;
                break;
            case EResource.Exp:
                txt.color = DisplayDamageManager.instance.collectExpColor;
                break;
        }
        txt.text = "+" + amount;
    }
}
