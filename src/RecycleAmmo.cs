/*
 * A weapon passive that, while its weapon is selected, shows the melee icon only when the current
 * clip is empty. It updates whenever a bullet-return event reaches the owner's PlayerAttack, and
 * also on switching in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Passive/RecycleAmmo")]
public class RecycleAmmo : BaseGunPassive
{
    PlayerAttack myAtk;
    public override void Active(object obj)
    {
    }

    public override void Apply()
    {
        myAtk = owner.GetComponent<PlayerAttack>();
        // The listener stays registered for all weapons. The isActive check in UpdateIcon limits
        // it to when this weapon is selected.
        myAtk.registerListener(EventID.ON_BULLET_RETURN, (sender, param) =>
        {
            UpdateIcon();
        });
    }

    public override void OnStart()
    {
        
    }
    public override void OnSwitchOut()
    {
        isActive = false;
    }

    void UpdateIcon()
    {
        if (isActive)
        {
            myAtk.meleeIcon.gameObject.SetActive(myAtk.IsNeedReload());
        }
    }

    public override void OnSwitchTo()
    {
        isActive = true;
        // Refreshes the icon at once, without waiting for the next bullet-return event.
        UpdateIcon();
    }

    protected override IEnumerator ActiveIE()
    {
        yield break;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
