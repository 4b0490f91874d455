/*
 * Base for weapon-bound passives. It holds the weapon and owner set by SetWeapon and SetOwner, an
 * isActive flag that the switch hooks toggle, and an amount that Init turns into fakeAmount for
 * display.
 */
using UnityEngine;

public abstract class BaseGunPassive : BasePassive
{
    protected WeaponData weapon;
    protected bool isActive;
    public int minAmount;
    public int maxAmount;
    public int amount;
    [SerializeField] protected string _description;
    protected int fakeAmount;

    public abstract void OnSwitchTo();
    public abstract void OnSwitchOut();

    public virtual string GetDescription()
    {
        string description;

        try
        {
            // Falls back to the raw text when _description's placeholders can't be filled with one
            // argument.
            description = string.Format(_description, fakeAmount);
            Debug.LogError(description);
        }
        catch (System.FormatException)
        {
            description = _description;
            Debug.LogError("execption" + description);
        }
        return description;
    }


    public void SetWeapon(WeaponData _weapon)
    {
        weapon = _weapon;
    }

    public void SetOwner(PlayerAttack _atker)
    {
        owner = _atker;
    }

    public int GetAmount()
    {
        if (amount == 0)
        {
            return fakeAmount;
        }
        return amount;
    }

    //randomin first
    public void Init()
    {
        if (amount == 0)
        {
            // Int Random.Range excludes its max, so the +1 makes maxAmount reachable: min 5, max 8
            // gives 5 to 8. Call Init before GetDescription or GetAmount, or fakeAmount stays 0.
            fakeAmount = Random.Range(minAmount, maxAmount + 1);
            Debug.LogError(fakeAmount);
        }
        else
        {
            fakeAmount = amount;
        }
    }
}
