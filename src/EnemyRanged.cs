/*
 * Ranged enemy attack done in two steps. Attack records the target, plays the sound, stops
 * movement and sets the attack trigger. DoAttack then spawns bulletPrefab at atkPoint rotated
 * toward that target, binds damage and debuffs, and restores movement and attacking. DoAttack
 * relies on the currTarget set by an earlier Attack.
 */
using UnityEngine;

public class EnemyRanged : BaseAtk
{
    EnemyInfo myInfo;

    public AudioClip atkAudio;
    

    private void Awake()
    {
        myInfo = GetComponent<EnemyInfo>();
        
    }
    // Start is called before the first frame update
    void Start()
    {
        Binding();
    }

    public override void Attack(BaseHp tg)
    {
        if (canAttack)
        {
            base.Attack(tg);
            currTarget = tg;
            CallAttackAnim();
        }
    }

    void CallAttackAnim()
    {
        AutoSingleton<SoundManager>.Instance.Play(atkAudio);
        myMove.CanMove(false);
        anim.SetTrigger(attackStringTrigger);
    }

    public void DoAttack()
    {
        //find direction

        Vector3 dir = currTarget.transform.position - transform.position;

        //rotate the sprite

        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        GameObject bullet = Instantiate(bulletPrefab, atkPoint.transform.position, rotation);

        BindDmgToBullet(bullet, myInfo.listDebuff, 100f);


        ParabolMove parabol = bullet.GetComponent<ParabolMove>();

        // Bullets without ParabolMove get no Fire call, so here they receive only their spawn
        // rotation.
        if(parabol != null)
        {
            parabol.Fire(currTarget.transform.position);
        }

        
        myMove.CanMove(true);
        canAttack = true;
    }
}
