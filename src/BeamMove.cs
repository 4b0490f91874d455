using UnityEngine;

/// <summary>
/// Beam held out from the player's attack point along the aim. It spends one ammo every
/// currAtkRate seconds and ends on release, when ammo runs out, or when the hold stops.
/// Each ammo spent hurts the first thing the beam reaches along the aim within maxRange, with the
/// damage bound to the BaseDealDmg on the beam prefab.
/// </summary>
public class BeamMove : MonoBehaviour
{
    [HideInInspector]
    public PlayerAttack playerAtk;
    public float maxRange;

    float nextAmmoTime;
    bool isReleased;

    void Update()
    {
        if (playerAtk == null || isReleased)
        {
            return;
        }
        if (!playerAtk.isHold)
        {
            OnReleaseAttack();
            return;
        }
        transform.position = playerAtk.atkPoint.position;
        float angle = Mathf.Atan2(playerAtk.direction.y, playerAtk.direction.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);

        nextAmmoTime -= Time.deltaTime;
        if (nextAmmoTime <= 0)
        {
            if (playerAtk.IsNeedReload())
            {
                OnReleaseAttack();
                return;
            }
            playerAtk.DecreaseAmmo();
            nextAmmoTime = playerAtk.currAtkRate;
            BaseDealDmg dealer = GetComponent<BaseDealDmg>();
            RaycastHit2D hit = Physics2D.Raycast(transform.position, playerAtk.direction, maxRange, dealer.layermask);
            BaseHp target = hit ? hit.collider.GetComponent<BaseHp>() : null;
            if (target != null)
            {
                target.TakeDmg(dealer, true);
            }
        }
    }

    public void OnReleaseAttack()
    {
        if (isReleased)
        {
            return;
        }
        isReleased = true;
        if (playerAtk != null)
        {
            playerAtk.reAtkTime = playerAtk.currAtkRate;
            playerAtk.currWeaponAnimator.SetBool("Fire", false);
        }
        Destroy(gameObject);
    }
}
