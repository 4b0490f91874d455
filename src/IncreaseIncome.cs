/*
 * Raises the game manager's bonus gold or bonus experience income by amount when applied. The
 * switch hooks are empty, so the bonus does not depend on which weapon is held.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Passive/IncreaseGold")]

public class IncreaseIncome : BaseGunPassive
{
    public bool isIncreaseGold;

    public override void Active(object obj)
    {
    }

    public override void Apply()
    {
        // Without a GamePlayManager instance nothing is added. Each Apply call adds amount again.
        if (GamePlayManager.instance != null)
        {
            if (isIncreaseGold)
            {
                GamePlayManager.instance.bonusIncomeGold += amount;
            }
            else
            {
                GamePlayManager.instance.bonusIncomeExp += amount;
            }
        }
    }

    public override void OnStart()
    {

    }

    public override void OnSwitchOut()
    {
    }

    public override void OnSwitchTo()
    {
    }
    protected override IEnumerator ActiveIE()
    {
        yield break;
    }
}
