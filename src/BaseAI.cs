/*
 * Switches the character between BaseState objects. ChangeState stops the current state, stores
 * the next one and starts it, passing the state it left and any extra parameters.
 */
using UnityEngine;

/// <summary>
/// Holds the character's parts and runs one BaseState at a time.
/// </summary>
public class BaseAI : BaseCharacter
{
    public BaseHp myHp;
    public BaseAtk myAtk;
    public BaseSearch mySearch;
    public BaseMove myMove;

    [HideInInspector]
    public BaseState currState;
    [HideInInspector]
    public BaseState prevousState;
    [HideInInspector]
    public GameObject currTarget;
    [System.NonSerialized]
    public Coroutine IEFinder;

    public virtual void ChangeState(BaseState nextState, params object[] param)
    {
        // StopState runs while currState still points at the old state. Passing null as nextState
        // just stops the current state and leaves currState null.
        BaseState fromState = currState;
        if (fromState != null)
        {
            fromState.StopState();
        }
        currState = nextState;
        if (nextState != null)
        {
            nextState.StartState(fromState, param);
        }
    }
}
