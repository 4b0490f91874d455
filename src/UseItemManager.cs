/*
 * Applies an item's effect to the player's PlayerHp, which is fetched in Start, and then removes
 * one of that item from PlayerItems. Other code reaches it through the static instance set in
 * Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UseItemManager : MonoBehaviour
{
    PlayerHp playerHp;
    public static UseItemManager instance;
    private void Awake()
    {
        instance = this;
    }
    public void UseItem(EItem item)
    {
        switch (item)
        {
            case EItem.Potion:
                // Potion heals 30% of maxHp, for example 45 hp when maxHp is 150.
                playerHp.Heal(playerHp.maxHp * 30f / 100f);
                break;
            case EItem.Freeze:
                var effect = Instantiate(Preload.instance.effectPrefab.stopTimeEffect,playerHp.transform.position, Quaternion.identity);
                Destroy(effect, 5);
                // The stop-time visual lasts 5 s; one second after use, USE_FREZEE_ITEM is posted
                // with 3f as its param.
                StartCoroutine(DelayFrezee());
                break;
            case EItem.Shield:
                playerHp.Invincible(6);
                break;
        }
        // One item is removed on every call, including for item kinds that have no case above.
        AssetSingleton<PlayerItems>.Instance.RemoveItem(item, 1);
    }
    IEnumerator DelayFrezee()
    { 
        yield return new WaitForSeconds(1);
        EventDispatcherExtendsion.postEvent(this, EventID.USE_FREZEE_ITEM, 3f);
    }

    private void Start()
    {
        playerHp = PlayerInfo.instance.myHp;
    }
}
