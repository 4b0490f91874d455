/*
 * Drops a damaging mine behind the owner while its weapon is held. OnSwitchTo starts a loop on the
 * owner that waits coolDownTime, then waits until the owner has moved farther than spacing from
 * the last drop point before it spawns a mine. Apply must run first so that myAtk is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Passive/DropMine")]
public class DropMine : BaseGunPassive
{
    public GameObject minePrefab;
    public float spacing;
    private Vector2 prevousDropPostion;
    private BaseAtk myAtk;
    IEnumerator coroutine;

    public override void Active(object obj)
    {

    }

    public override void Apply()
    {
        myAtk = owner.GetComponent<BaseAtk>();
    }

    public override void OnStart()
    {

    }

    public override void OnSwitchOut()
    {
        if (coroutine != null) owner.StopCoroutine(coroutine);

    }

    public override void OnSwitchTo()
    {
        // Stopping any earlier loop first keeps two loops from dropping mines at the same time.
        if (coroutine != null) owner.StopCoroutine(coroutine);
        coroutine = ActiveIE();
        owner.StartCoroutine(coroutine);

    }

    protected override IEnumerator ActiveIE()
    {
        while (true)
        {
            prevousDropPostion = owner.transform.position;
            yield return new WaitForSeconds(coolDownTime);
            // With spacing 2, standing still holds the loop here. The mine drops once the owner is
            // more than 2 units away.
            yield return new WaitUntil(() => Vector2.Distance(owner.transform.position, prevousDropPostion) > spacing);
            var mine = Instantiate(minePrefab, owner.transform.position, owner.transform.rotation);
            List<DebuffInfo> listDebuff = new List<DebuffInfo>();
            myAtk.BindDmgToBullet(mine, listDebuff, 100);
            prevousDropPostion = owner.transform.position;
        }
    }


    public override string GetDescription()
    {
        return string.Format(_description, coolDownTime);
    }

}
