/*
 * Movement driver for a melee enemy built on an A* path agent. Normally it copies the AI's
 * destination into the agent each frame. While confused it ignores that destination and heads for
 * random points, picking a new one once the current path is reached or lost. It also sets the Run
 * animation flag.
 */
using UnityEngine;
public class EnemyMeleeMove : BaseMove
{
   
    void Awake()
    {
        base.Awake();
        // Each instance gets a base speed within ±0.5 of the configured value, so a speed of 3
        // becomes something between 2.5 and 3.5.
        originalSpeed += Random.Range(-0.5f, 0.5f);
    } 

    private void Start()
    {
        SetSpeed(originalSpeed);
    }

   
    private void Update()
    {
        if (!isConfuse)
        {
            aiAStar.destination = destination;
        }
        else
        {
            if (!aiAStar.pathPending)
            {
                if (aiAStar.reachedEndOfPath || !aiAStar.hasPath)
                {
                    MoveByConfuse();
                }
            }
        }
        anim.SetBool("Run", IsMove());
    }

    private bool IsMove()
    {
        return !(aiAStar.reachedEndOfPath) && aiAStar.canMove && speed > 0;
    }

    public override void GetConfuse(bool _isConfuse)
    {
        base.GetConfuse(_isConfuse);
        MoveByConfuse();
    }

    void MoveByConfuse()
    {
        aiAStar.SearchPath();
        aiAStar.destination = GetPointRandom();
        aiAStar.SearchPath();
    }


    public override void MoveTo(Vector2 position)
    {
        base.MoveTo(position);
    }
    public override void MoveByList()
    {
        base.MoveByList();
    }
   
}
