/*
 * Button for one item type. It shows the held amount and refreshes it on UPDATE_ITEM_QUATITY, and
 * it replays a particle effect when ADD_ITEM carries this item. When clicked, it uses the item
 * through UseItemManager if at least one is held and the cooldown has run out.
 */
using UnityEngine;
using UnityEngine.UI;

public class UseItemBtn : MonoBehaviour
{
    public EItem myItem;
    public Text amountTxt;
    public float coolDown;
    float currCooldDown;
    public Image coolDownImg;
    bool isOnCoolDown;
    public ParticleSystem effectOnAdd;
    private void Start()
    {
        EventDispatcherExtendsion.registerListener(this, EventID.UPDATE_ITEM_QUATITY, (sender, param) =>
        {
            Binding();
        });
        EventDispatcherExtendsion.registerListener(this, EventID.ADD_ITEM, (sender, param) =>
        {
            // The ADD_ITEM param must be an EItem, or the cast throws.
            ShowEffect((EItem)param);
        });
        Binding();
    }

    void ShowEffect(EItem item)
    {
        if (item == myItem)
        {
            // Stop and then Play restarts the effect from the beginning even if it is still
            // playing.
            effectOnAdd.Stop();
            effectOnAdd.Play();
        }
    }

    void Binding()
    {
        // Reads the held amount from PlayerItems.Infos, which must contain an entry for myItem.
        amountTxt.text = string.Empty + AssetSingleton<PlayerItems>.Instance.Infos[myItem];
    }

    public void ClickItem()
    {
        // The cooldown is reset before the item is used, and the amount text is refreshed right
        // after UseItemManager has removed one of the item.
        if (AssetSingleton<PlayerItems>.Instance.Infos[myItem] > 0 && currCooldDown <= 0 )
        {
            currCooldDown = coolDown;
            UseItemManager.instance.UseItem(myItem);
            Binding();
            AssetSingleton<PlayerMissions>.Instance.UseItem();
            AutoSingleton<Analytics>.Instance.ItemUsed(myItem);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // The fill is the remaining fraction, for example coolDown 4 with 1 s left gives 0.25; a
        // coolDown of 0 never enters this branch, so no division by zero occurs.
        if (currCooldDown > 0)
        {
            currCooldDown -= Time.deltaTime;
            coolDownImg.fillAmount = currCooldDown / coolDown;
        }
    }
}
