/*
 * Flies a boomerang straight out to maxRange along the attacker's direction, then homes back onto
 * the attacker. On its return it sets that weapon's ammo back to 1 and destroys itself.
 * SetUpBoomerang must run before the first Update, because it supplies the attacker and the
 * destination.
 */
using UnityEngine;

public class BoomerangMove : MonoBehaviour
{
    public float maxRange;
    public float speed;
    public PlayerAttack myAtk;
    private Vector3 destinyPos;
    private bool isReachMaxRange;

    private int weaponIndex;

    public void SetUpBoomerang(PlayerAttack atk)
    {
        myAtk = atk;
        weaponIndex = atk.currSelectedWeapon;
        // The outbound destination is fixed at launch; for example, from (0,0) with direction
        // (1,0) and maxRange 5 it is (5,0).
        destinyPos = transform.position + (Vector3)myAtk.direction * maxRange;

        myAtk.meleeIcon.gameObject.SetActive(false);
    }

    void Update()
    {
        float moveStep = speed * Time.deltaTime;
        // Coming within 0.1 units counts as arrival: the first arrival starts the return leg, and
        // the second ends the flight.
        if(Vector3.Distance(transform.position, destinyPos) < 0.1f)
        {
            if(!isReachMaxRange)
            {
                isReachMaxRange = true; 
                GetComponent<BoomerangDmg>().listEnemyDamaged.Clear();
            } 
            else
            {
                EventDispatcherExtendsion.postEvent(this, EventID.ON_BULLET_RETURN);
                myAtk.currAmmo[weaponIndex] = 1;
                myAtk.DisplayAmmo();
                Destroy(gameObject);
                return;
            }
        }

        if(isReachMaxRange)
        {
            // The destination is re-read every frame, so the boomerang follows the attacker as it
            // moves.
            destinyPos = myAtk.transform.position;
        }

        transform.position = Vector3.MoveTowards(transform.position, destinyPos, moveStep);
    }
}
