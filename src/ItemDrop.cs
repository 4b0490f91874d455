/*
 * When something enters its trigger, it picks the first use button showing the same item and flies
 * toward it each frame. Within 0.1 world units it adds one of the item, posts both events and
 * destroys itself.
 */
using UnityEngine;

public class ItemDrop : MonoBehaviour {

    public EItem item;
    Transform flyTarget;
    float speed = 15f;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        foreach (var button in CanvasGamePlay.instance.useBtnGroup)
        {
            if (button.myItem == item)
            {
                flyTarget = button.GetComponent<RectTransform>();
                break;
            }
        }
    }

    void Update ()
    {
        if (flyTarget != null)
        {
            // The button position is converted from screen to world space every frame, so the
            // flight follows the camera.
            Vector2 target =Camera.main.ScreenToWorldPoint(flyTarget.position);
            float step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position,target, step);
            if (Vector2.Distance(transform.position, target) <= 0.1f)
            {
                AssetSingleton<PlayerItems>.Instance.AddItem(item, 1);
                this.postEvent(EventID.UPDATE_ITEM_QUATITY);
                this.postEvent(EventID.ADD_ITEM, item);
                Destroy(gameObject);
            }
        }
    }
}
