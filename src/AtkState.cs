/*
 * A BaseState holding the attack to use and the health component it targets.
 */
using UnityEngine;

public class AtkState : BaseState
{
    public BaseAtk myAtk;
    public BaseHp target;
}
