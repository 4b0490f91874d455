using UnityEngine;

public class ItemDrop : MonoBehaviour {

    public EItem item;
    Transform itemObj;
    float speed = 15f;

    /// <summary>
    /// Picks the first use button with the same item as the fly target; with none the drop stays.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        foreach (var i in CanvasGamePlay.instance.useBtnGroup)
        {
            if (i.myItem == item)
            {
                itemObj = i.GetComponent<RectTransform>();
                break;
            }
        }
    }

    void Update ()
    {
        if (itemObj != null)
        {
            // The button sits in screen space, so it is turned to world each frame to follow
            // camera moves.
            Vector2 testPos =Camera.main.ScreenToWorldPoint(itemObj.position);
            float step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position,testPos, step);
            // Within 0.1 units the item is added once, events go out, and the drop goes away.
            if (Vector2.Distance(transform.position, testPos) <= 0.1f)
            {
                AssetSingleton<PlayerItems>.Instance.AddItem(item, 1);
                this.postEvent(EventID.UPDATE_ITEM_QUATITY);
                this.postEvent(EventID.ADD_ITEM, item);
                Destroy(gameObject);
            }
        }
    }
}
