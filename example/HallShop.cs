using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The Hall's shop (kept across loads, with the IAP store) and the limited-offer bundles.</summary>
internal static partial class HallBuilder
{
    // ------------------------------------------------------------------------------------------
    // Shop: a root panel "Shop" with ShopControlUI + IAPManager (ShopControlUI keeps it across loads;
    // the copy built by a later Hall visit destroys itself), the tab buttons, and three tab pages
    // that the tabs animator's Show clip switches by TabID.
    // ------------------------------------------------------------------------------------------
    private static void Shop()
    {
        GameObject shop = Scenes.Panel(null, "Shop");
        shop.AddComponent<Canvas>();
        var control = shop.AddComponent<ShopControlUI>();
        var iap = shop.AddComponent<IAPManager>();
        Transform t = shop.transform;
        Btn(t, "ItemShopTab", "Items", control, nameof(ShopControlUI.ShowItemCanvas));
        Btn(t, "GoldShopTab", "Gold", control, nameof(ShopControlUI.ShowMoneyCanvas));
        Btn(t, "DiamondShopTab", "Diamonds", control, nameof(ShopControlUI.ShowDiamondCanvas));
        Btn(t, "ShopClose", "Close", control, nameof(ShopControlUI.HideCanvas));

        Transform tabs = Scenes.UI(t, "ShopTabs").transform;
        var tabsAnim = tabs.gameObject.AddComponent<Animator>();
        var controller = Scenes.Art<RuntimeAnimatorController>("Shop Tabs");
        controller.AddClipEvent("Show", nameof(HallShopTabs.OnTabShown), 0f);
        tabsAnim.runtimeAnimatorController = controller;
        Transform items = Hidden(tabs, "ItemShop"), gold = Hidden(tabs, "GoldShop"), diamonds = Hidden(tabs, "DiamondShop");
        tabs.gameObject.AddComponent<HallShopTabs>().Pages = new[] { items.GetComponent<CanvasGroup>(), gold.GetComponent<CanvasGroup>(), diamonds.GetComponent<CanvasGroup>() };

        foreach (EItem item in new[] { EItem.Potion, EItem.Shield, EItem.Freeze })
        {
            var row = Scenes.UI<BuyItemUI>(items, item + "Row");
            Button forGold = Btn(row.transform, item + "ForGold", ""), forDiamond = Btn(row.transform, item + "ForDiamond", "");
            S(row, "_goldButton", forGold, "_diamondButton", forDiamond, "_amountText", Scenes.Text(row.transform, item.ToString()),
                "_goldText", Label(forGold), "_diamondText", Label(forDiamond), "_itemType", item, "_amount", 1,
                "_goldPrice", 500, "_diamondPrice", 100);
        }
        // Real-money item packs (IAPManager.BuyPotion / BuyInvincible / BuyFreeze).
        Btn(items, "PotionPack", "10 Potions", iap, nameof(IAPManager.BuyPotion));
        Btn(items, "ShieldPack", "7 Shields", iap, nameof(IAPManager.BuyInvincible));
        Btn(items, "FreezePack", "5 Freezes", iap, nameof(IAPManager.BuyFreeze));
        foreach (int amount in new[] { 2000, 4200, 11000, 48000 })
            Pack(gold, EResource.Gold, amount);
        foreach (int amount in new[] { 500, 1050, 5500, 24000 })
            Pack(diamonds, EResource.Diamond, amount);

        S(control, "_animator", shop.GetComponent<Animator>(), "_tabs", tabsAnim, "_button", Scenes.Art<AudioClip>("Button"));
    }

    // A real-money pack button (BuyGold2000, BuyDiamond500 ...): its label is amount + resource.
    private static void Pack(Transform page, EResource type, int amount)
    {
        Button buy = Btn(page, "Buy" + type + amount, "");
        S(buy.gameObject.AddComponent<BuyGoldUI>(), "_amountText", Label(buy), "_buyButton", buy, "_resourceType", type, "_amount", amount);
    }

    // ------------------------------------------------------------------------------------------
    // Limited offers: BundleManager shows one of its seven variants (carousels of the starter,
    // explosion and ticket offers, or single offers); each variant holds its own offers and a
    // BundleClose button (BoughtStarterPack hides every child of the panel).
    // ------------------------------------------------------------------------------------------
    private static void Bundles(GameObject icon)
    {
        var ui = Panel<BundleManager>("BundlePanel");
        var explosionTimes = new List<Text>();
        var ticketTimes = new List<Text>();

        GameObject Variant(string name, bool carousel, params string[] offers)
        {
            Transform variant = Scenes.UI(ui.transform, name).transform;
            Transform pages = carousel ? Scenes.UI(variant, "Pages").transform : variant;
            var dots = new List<Image>();
            foreach (string offer in offers)
            {
                Transform page = Scenes.UI(pages, offer + "Offer").transform;
                if (carousel)
                {
                    page.gameObject.AddComponent<LayoutElement>();
                    dots.Add(Scenes.Image(variant, "Dot" + (dots.Count + 1)));
                }
                Scenes.Text(page, offer + "Content", offer == "Starter" ? "Carrot + Galting gun (epic) + 10000 gold"
                    : offer == "Explosion" ? "Bazooka (epic) + 2000 gold" : "5 gold tickets + 5 diamond tickets");
                if (offer != "Starter")
                    (offer == "Explosion" ? explosionTimes : ticketTimes).Add(Scenes.Text(page, offer + "Time"));
                Btn(page, "Buy" + offer + "Pack", "Buy", ui, "Buy" + offer + "Pack");
            }
            Btn(variant, "BundleClose", "Close", ui, nameof(BundleManager.SetActive), false);
            if (carousel)
            {
                var snap = variant.gameObject.AddComponent<ScrollSnap>();
                snap.content = pages;
                S(variant.gameObject.AddComponent<ScrollSnapUI>(), "_scrollSnap", snap, "_nodes", dots, "_doubleIndex", false, "_autoSnap", true, "_timeSnap", 3f);
            }
            variant.gameObject.SetActive(false);
            return variant.gameObject;
        }

        S(ui, "_icon", icon,
            "_starter", Variant("StarterOffers", true, "Starter", "Explosion", "Ticket").GetComponent<ScrollSnapUI>(),
            "_panelNoStarter", Variant("Offers", true, "Explosion", "Ticket").GetComponent<ScrollSnapUI>(),
            "_starterOnly", Variant("StarterOnly", false, "Starter"),
            "_starterExplosion", Variant("StarterExplosion", false, "Starter", "Explosion"),
            "_starterTicket", Variant("StarterTicket", false, "Starter", "Ticket"),
            "_panelExplosion", Variant("ExplosionOnly", false, "Explosion"),
            "_panelTicket", Variant("TicketOnly", false, "Ticket"),
            "_explosionRemaining", explosionTimes, "_ticketRemaining", ticketTimes);
    }
}

/// <summary>
/// What the shop tabs' Show clip does (its curves): shows the page of the animator's TabID (0 items,
/// 1 gold, 2 diamonds) and hides the others; TabID -1 hides all. Called as the clip's event.
/// </summary>
public class HallShopTabs : MonoBehaviour
{
    public CanvasGroup[] Pages;

    public void OnTabShown()
    {
        int tab = GetComponent<Animator>().GetInteger("TabID");
        for (int i = 0; i < Pages.Length; i++)
            PanelClips.Apply(Pages[i], i == tab);
    }
}
