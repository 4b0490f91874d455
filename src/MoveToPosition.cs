/*
 * Moves a damage-carrying object straight to destination at speed units per second. On arrival it
 * spawns onReachSpawn there, passes its own damage data to every BaseDealDmg in the spawn, and
 * destroys itself.
 */
using UnityEngine;

public class MoveToPosition : BaseDealDmg
{
    public float speed;
    public Vector3 destination;
    public GameObject onReachSpawn;
    public bool isNotRotate;

    private void Start()
    {
        if (!isNotRotate)
        {
            Rotate();
        }
    }
    private void Update()
    {
        var step = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, destination, step);

        // The check is in 2D, so z is ignored. MoveTowards does not overshoot, so the distance
        // does fall under 0.2.
        if (Vector2.Distance(transform.position, destination) < 0.2f)
        {
            GameObject spawned = Instantiate(onReachSpawn, this.transform.position, Quaternion.identity);
            var deals = spawned.GetComponentsInChildren<BaseDealDmg>();
            foreach (var item in deals)
            {
                item.BindingBulletInfo(dmg, layermask, from, listDebuff, source, isCrit, scaleValue);
            }
            Destroy(this.gameObject);
        }
    }

    private void Rotate()
    {
        Vector3 diff = destination - transform.position;
        float dist = diff.magnitude;
        Vector3 dir = diff / dist;
        // A destination 3 units straight up gives 90 degrees, which turns the local x axis toward
        // it.
        float rot = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(rot, Vector3.forward);
    }

}
