/*
 * Picks and triggers enemy skills. At Start, each entry in listSkill is replaced by its own copy
 * bound to the EnemyAI. Each frame while active and with no skill running, cooldowns tick down and
 * the first skill in list order that is in range and ready starts its animation.
 * ExecuteSelectedSkill then runs that skill's effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttachSkill : BaseCharacter
{
    public EnemySkill selectedSkill;
    public List<EnemySkill> listSkill = new List<EnemySkill>();
    private List<EnemySkill> skillQueue = new List<EnemySkill>();

    private GameObject target;

    private BaseAtk myAtk;
    private EnemyAI ai;
    void Start()
    {
        myAtk = GetComponent<BaseAtk>();
        ai = GetComponent<EnemyAI>();
        target = ai.currTarget;
        for (int i = 0; i < listSkill.Count; i++)
        {
            // Copying means changes to cooldown and isOnSkill affect this enemy's skill only, not
            // the shared asset.
            listSkill[i] = Instantiate(listSkill[i]);
            listSkill[i].SetAI(ai);
        }
    }

    void Update()
    {
        if (!isOnActive)
            return;

        if (CheckIsOnSkill())
        {
            return;
        }

        for (int i = 0; i < listSkill.Count; i++)
        {
            // Ticking stops once the value drops below zero, and the skill counts as ready at zero
            // or below.
            if (listSkill[i].currCooldown >= 0)
            {
                listSkill[i].currCooldown -= Time.deltaTime;
            }
            if (target != null)
            {
                if (CountDistance(transform.position, target.transform.position) <= listSkill[i].range)
                {
                    if (listSkill[i].currCooldown <= 0)
                    {
                        selectedSkill = listSkill[i];
                        selectedSkill.currCooldown = listSkill[i].cooldown;
                        selectedSkill.CallAnimation(myAtk);
                        break;
                    }
                }
            }
            else
            {
                target = ai.currTarget;
            }
        }
    }

    public void ExecuteSelectedSkill(){
        selectedSkill.Execute(myAtk);
    }

    private float CountDistance(Vector2 pos1, Vector2 pos2)
    {
        // Plain straight-line distance: (0,0) to (3,4) gives 5.
        return Mathf.Abs(Mathf.Sqrt(Mathf.Pow(pos2.x - pos1.x, 2) + Mathf.Pow(pos2.y - pos1.y, 2)));
    }

    private bool CheckIsOnSkill()
    {
        for (int i = 0; i < listSkill.Count; i++)
        {
            if (listSkill[i].isOnSkill)
            {
                return true;
            }
        }
        return false;
    }
}
