/*
 * On any trigger contact, posts the collect-gold event and destroys itself.
 */
using UnityEngine;

public class SecretItem : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        this.postEvent(EventID.ON_COLLECT_GOLD);

        Destroy(gameObject);
    }
}
