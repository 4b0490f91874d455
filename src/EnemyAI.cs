/*
 * Wires an enemy's chase and patrol states into a loop and advances the current one each frame
 * while the enemy is active.
 */
using UnityEngine;

public class EnemyAI : BaseAI
{
    public BaseState chaseState;
    public BaseState patrolState;        

    public void Awake()
    {
        myHp = GetComponent<BaseHp>();
        myAtk = GetComponent<BaseAtk>();
        mySearch = GetComponent<BaseSearch>();
        myMove = GetComponent<BaseMove>();
    }

    public void Start()
    {
        int random = Random.Range(0, 100);
        // Each enemy gets its own copies of the state assets, so state fields such as targets and
        // timers are not shared.
        chaseState = Instantiate(chaseState);
        patrolState = Instantiate(patrolState);       
        chaseState.myAI = this;
        patrolState.myAI = this;
        chaseState.nextState = patrolState;
        // The two states point at each other, so finishing one always enters the other.
        patrolState.nextState = chaseState;
        // The enemy starts in patrol.
        patrolState.StartState(patrolState, null);             
    }

    public void Update()
    {
        if(isOnActive && currState != null)
        {         
            currState.UpdateState();
        }      
    }

    public void InitInfo()
    {
        myHp = GetComponent<BaseHp>();
        myAtk = GetComponent<BaseAtk>();
        mySearch = GetComponent<BaseSearch>();
        myMove = GetComponent<BaseMove>();
    }

    public void BecameEllite()
    {
        // Doubles attack and max HP and refills HP; for example, 100 max HP becomes 200. The scale
        // becomes 1.5.
        myAtk.originalDmg *= 2;
        myHp.maxHp *= 2;
        myHp.currHp = myHp.maxHp;
        myHp.BindSlider();
        gameObject.transform.localScale = Vector3.one * Constant.multipleScale;
    }
}
