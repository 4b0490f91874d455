using UnityEngine;
public class GoldDrop : MonoBehaviour
{
    public EResource resource;
    Transform flyTarget;
    public int amount;
    float speed = 10;
    // Start is called before the first frame update
    System.Collections.IEnumerator Start()
    {
        // Uncollected drops vanish after 30 seconds; one already flying to its counter stays.
        yield return new WaitForSeconds(30f);
        if (flyTarget == null) Destroy(gameObject);
    }
    /// <summary>
    /// The first trigger contact starts the flight toward the matching on-screen counter; the popup
    /// is shown then, but the amount counts only on arrival.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (flyTarget != null) return;
        switch(resource)
        {
            case EResource.Gold:
                flyTarget = CanvasGamePlay.instance.goldDisplayPos.GetComponent<RectTransform>();
                DisplayDamageManager.instance.DisplayResourceCollect(amount, resource, transform.position);

                break;
            case EResource.Exp:
                flyTarget = CanvasGamePlay.instance.expDisplayPos.GetComponent<RectTransform>();
                DisplayDamageManager.instance.DisplayResourceCollect(amount, resource, transform.position);
                break;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (flyTarget != null)
        {
            
            // The counter is a UI element, so its screen position is turned into world space every
            // frame as the camera moves.
            Vector2 target = Camera.main.ScreenToWorldPoint(flyTarget.position);
            float step = speed * Time.deltaTime;

            transform.position = Vector3.MoveTowards(transform.position, target, step);
           
            // Collection happens within 0.1 units of the counter, and the drop is destroyed so it
            // counts once.
            if (Vector2.Distance(transform.position, target) <= 0.1f)
            {
                switch(resource)
                {
                    case EResource.Gold:
                        GamePlayManager.instance.CollectGold(amount);
                        break;
                    case EResource.Exp:
                        GamePlayManager.instance.CollectExp(amount);
                        break;
                }
               
                Destroy(gameObject);
            }
        }
    }
}
