/*
 * Takes the given list as its own passives, sets this component as each passive's owner, then
 * applies them in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class PassiveSkill : MonoBehaviour
{
    public List<BasePassive> listPassive = new List<BasePassive>();
    public void InitListPassive(List<BasePassive> passiveList)
    {
        listPassive = passiveList;
        foreach (var passive in listPassive)
        {
            passive.SetOwner(this);
            passive.Apply();
        }
    }
}
