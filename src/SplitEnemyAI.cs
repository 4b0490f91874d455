/*
 * Enemy AI for a split part: Start gives the part its own chase and patrol states linked to each
 * other, starts chasing the Player-tagged object, records the spawn position, and switches to
 * patrol when MERGE_PART is posted.
 */
using UnityEngine;

public class SplitEnemyAI : EnemyAI
{
    public SplitSkillManager splitSkill;
    public Vector2 originalPos;

    void Start()
    {
        // The state assets are cloned so that each part gets its own myAI and nextState links
        // instead of overwriting a shared asset.
        chaseState = Instantiate(chaseState);
        patrolState = Instantiate(patrolState);
        chaseState.myAI = this;
        patrolState.myAI = this;
        chaseState.nextState = patrolState;
        patrolState.nextState = chaseState;
        BaseHp target = GameObject.FindGameObjectWithTag("Player").GetComponent<BaseHp>();
        chaseState.StartState(chaseState, new object[] { target });
        originalPos = transform.position;
        // Every live part listens, so a single MERGE_PART event sends all of them into patrol,
        // each passing itself as the param.
        EventDispatcherExtendsion.registerListener(this, EventID.MERGE_PART, (sender, param) =>
        {
            ChangeState(patrolState, new object[] { this });
        });
    }
    public override void ChangeState(BaseState nextState, object[] param)
    {
        base.ChangeState(nextState, param);
    }


}
