/*
 * Sells fixed consumable in-app products through Unity IAP and grants their contents when a
 * purchase is processed. Start registers every product ID and begins asynchronous store
 * initialization. OnInitialized then stores the controller and extension provider in static fields
 * shared by all instances; until that happens, every Buy method only logs a failure. The public
 * Buy methods pass a product ID to BuyProductID, which starts the store purchase. ProcessPurchase
 * maps the bought ID to gold, diamonds, items, a hero, weapons or tickets, adds them to the player
 * singletons and shows them in reward UIs found in the scene.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so a controller from a completed initialization outlives this component, and a
    /// recreated instance's Start skips initializing again.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    
    /// <summary>
    /// These IDs must match the string cases in ProcessPurchase, which uses literals rather than
    /// these constants, so a renamed ID has to change in both places.
    /// </summary>
    private const string BagOfGold = "bagofgold";
    private const string BucketOfGold = "bucketofgold";
    private const string CaseOfGold = "caseofgold";
    private const string ChestOfGold = "chestofgold";
    
    private const string BagOfDiamond = "bagofdiamond";
    private const string BucketOfDiamond = "bucketofdiamond";
    private const string CaseOfDiamond = "caseofdiamond";
    private const string ChestOfDiamond = "chestofdiamond";
    
    private const string PotionPack = "potionpack";
    private const string InvinciblePack = "invinciblepack";
    private const string FreezePack = "stoptimepack";

    private const string StarterPack = "starbundle";
    private const string ExplosionPack = "explosionbundle";
    private const string TicketPack = "luckybundle";

    private void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    private bool IsInitialized()
    {
        // Both values are set together in OnInitialized, so this is true only after initialization
        // has succeeded.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    private void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Every product is consumable, so each can be bought repeatedly, and the store relies on
        // ProcessPurchase returning Complete to finish it.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        
        builder.AddProduct(BagOfGold, ProductType.Consumable);
        builder.AddProduct(BucketOfGold, ProductType.Consumable);
        builder.AddProduct(CaseOfGold, ProductType.Consumable);
        builder.AddProduct(ChestOfGold, ProductType.Consumable);

        builder.AddProduct(BagOfDiamond, ProductType.Consumable);
        builder.AddProduct(BucketOfDiamond, ProductType.Consumable);
        builder.AddProduct(CaseOfDiamond, ProductType.Consumable);
        builder.AddProduct(ChestOfDiamond, ProductType.Consumable);

        builder.AddProduct(PotionPack, ProductType.Consumable);
        builder.AddProduct(InvinciblePack, ProductType.Consumable);
        builder.AddProduct(FreezePack, ProductType.Consumable);

        builder.AddProduct(StarterPack, ProductType.Consumable);
        builder.AddProduct(ExplosionPack, ProductType.Consumable);
        builder.AddProduct(TicketPack, ProductType.Consumable);

        // Initialization is asynchronous; the result arrives later in OnInitialized or
        // OnInitializeFailed on this listener.
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyPotion()
    {
        BuyProductID(PotionPack);
    }
    public void BuyInvincible()
    {
        BuyProductID(InvinciblePack);
    }
    public void BuyFreeze()
    {
        BuyProductID(FreezePack);
    }

    public void BuyBagOfGold()
    {
        BuyProductID(BagOfGold);
    }
    public void BuyBucketOfGold()
    {
        BuyProductID(BucketOfGold);
    }
    public void BuyCaseOfGold()
    {
        BuyProductID(CaseOfGold);
    }
    public void BuyChestOfGold()
    {
        BuyProductID(ChestOfGold);
    }

    public void BuyBagOfDiamond()
    {
        BuyProductID(BagOfDiamond);
    }
    public void BuyBucketOfDiamond()
    {
        BuyProductID(BucketOfDiamond);
    }
    public void BuyCaseOfDiamond()
    {
        BuyProductID(CaseOfDiamond);
    }
    public void BuyChestOfDiamond()
    {
        BuyProductID(ChestOfDiamond);
    }

    public void BuyStarterPack()
    {
        // Owning the Carrot hero blocks another starter pack purchase, because that bundle unlocks
        // the same hero.
        if (AssetSingleton<PlayerHeroes>.Instance.IsBoughtHero("Carrot")) return;
        BuyProductID(StarterPack);
    }
    public void BuyExplosionPack()
    {
        BuyProductID(ExplosionPack);
    }
    public void BuyTicketPack()
    {
        BuyProductID(TicketPack);
    }

    /// <summary>
    /// Starts a purchase only when the store is ready and the product exists and is available;
    /// otherwise it logs and returns without notifying the caller. The outcome arrives later in
    /// ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }
    
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// Failure only logs and leaves the static fields null, so every later purchase attempt logs
    /// that the store is not initialized until another instance runs Start.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Grants the contents of the purchased product. One RewardData instance is reused: chained
    /// bundles change its Type and Amount inside later callbacks before showing it again. Every
    /// branch looks up its reward UI with FindObjectOfType, so those UI objects must exist in the
    /// loaded scene when the purchase is processed.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        RewardData data = new RewardData();
        WeaponInfo weapon;
        WeaponRewardUI weaponRewardUI; 
        ResourceRewardUI resourceUI;

        switch (args.purchasedProduct.definition.id)
        {
            // Gold packs give 2000, 4200, 11000 and 48000; diamond packs give 500, 1050, 5500 and
            // 24000.
            case "bagofgold":
                data.Type = RewardType.Gold;
                data.Amount = 2000;
                AssetSingleton<PlayerResources>.Instance.Add(EResource.Gold, data.Amount);
                FindObjectOfType<ResourceRewardUI>().Show(data);
                break;
            case "bucketofgold":
                data.Type = RewardType.Gold;
                data.Amount = 4200;
                AssetSingleton<PlayerResources>.Instance.Add(EResource.Gold, data.Amount);
                FindObjectOfType<ResourceRewardUI>().Show(data);
                break;
            case "caseofgold":
                data.Type = RewardType.Gold;
                data.Amount = 11000;
                AssetSingleton<PlayerResources>.Instance.Add(EResource.Gold, data.Amount);
                FindObjectOfType<ResourceRewardUI>().Show(data);
                break;
            case "chestofgold":
                data.Type = RewardType.Gold;
                data.Amount = 48000;
                AssetSingleton<PlayerResources>.Instance.Add(EResource.Gold, data.Amount);
                FindObjectOfType<ResourceRewardUI>().Show(data);
                break;

            case "bagofdiamond":
                data.Type = RewardType.Diamond;
                data.Amount = 500;
                AssetSingleton<PlayerResources>.Instance.Add(EResource.Diamond, data.Amount);
                FindObjectOfType<ResourceRewardUI>().Show(data);
                break;
            case "bucketofdiamond":
                data.Type = RewardType.Diamond;
                data.Amount = 1050;
                AssetSingleton<PlayerResources>.Instance.Add(EResource.Diamond, data.Amount);
                FindObjectOfType<ResourceRewardUI>().Show(data);
                break;
            case "caseofdiamond":
                data.Type = RewardType.Diamond;
                data.Amount = 5500;
                AssetSingleton<PlayerResources>.Instance.Add(EResource.Diamond, data.Amount);
                FindObjectOfType<ResourceRewardUI>().Show(data);
                break;
            case "chestofdiamond":
                data.Type = RewardType.Diamond;
                data.Amount = 24000;
                AssetSingleton<PlayerResources>.Instance.Add(EResource.Diamond, data.Amount);
                FindObjectOfType<ResourceRewardUI>().Show(data);
                break;

            // Item packs add 10 potions, 7 shields or 5 freezes to the player's items.
            case "potionpack":
                data.Type = RewardType.Item;
                data.Item = EItem.Potion;
                data.Amount = 10;
                AssetSingleton<PlayerItems>.Instance.AddItem(data.Item, data.Amount);
                FindObjectOfType<ResourceRewardUI>().Show(data);
                break;
            case "invinciblepack":
                data.Type = RewardType.Item;
                data.Item = EItem.Shield;
                data.Amount = 7;
                AssetSingleton<PlayerItems>.Instance.AddItem(data.Item, data.Amount);
                FindObjectOfType<ResourceRewardUI>().Show(data);
                break;
            case "stoptimepack":
                data.Type = RewardType.Item;
                data.Item = EItem.Freeze;
                data.Amount = 5;
                AssetSingleton<PlayerItems>.Instance.AddItem(data.Item, data.Amount);
                FindObjectOfType<ResourceRewardUI>().Show(data);
                break;

            // The starter bundle grants in three steps, each triggered when the player accepts the
            // previous reward screen. The Carrot hero is unlocked and shown at once; accepting
            // that screen adds the epic Galting gun, and accepting the weapon screen adds 10000
            // gold. The last step clears both receive callbacks so the chain does not run again.
            case "starbundle":
                data.Type = RewardType.Character;
                data.WeaponName = "Carrot";
                data.Amount = 1;
                // UnlockHero returns the ID that the hero picker then refreshes.
                int unlockHeroID = AssetSingleton<PlayerHeroes>.Instance.UnlockHero(4, "Carrot");
                FindObjectOfType<HeroPickerUI>().RefreshUnlockHero(unlockHeroID);
                ResourceRewardUI rsrcRewardUI = FindObjectOfType<ResourceRewardUI>();
                rsrcRewardUI.Show(data);
                rsrcRewardUI.RegisterOnRecieve = delegate
                {
                    weapon = AssetSingleton<PlayerWeapons>.Instance.AddWeapon("Galting gun", ERare.EPIC);
                    weaponRewardUI = FindObjectOfType<WeaponRewardUI>();
                    weaponRewardUI.Show(weapon, AssetSingleton<PlayerWeapons>.Instance.GetWeaponData(weapon));
                    weaponRewardUI.RegisterOnRecieve = () =>
                    {
                        data.Type = RewardType.Gold;
                        data.Amount = 10000;
                        AssetSingleton<PlayerResources>.Instance.Add(EResource.Gold, data.Amount);
                        rsrcRewardUI.Show(data);
                        rsrcRewardUI.RegisterOnRecieve = null;
                        weaponRewardUI.RegisterOnRecieve = null;
                    };
                };
                // These run right away, before the chained rewards are accepted: they leave the
                // hero modify screen and mark the starter pack as bought.
                FindObjectOfType<OnModifyHeroManager>().OnBack();
                FindObjectOfType<BundleManager>().BoughtStarterPack();
                break;
            // The explosion bundle adds an epic Bazooka at once and shows it; accepting that
            // screen adds 2000 gold and clears the callback.
            case "explosionbundle":
                weapon = AssetSingleton<PlayerWeapons>.Instance.AddWeapon("Bazooka", ERare.EPIC);
                weaponRewardUI = FindObjectOfType<WeaponRewardUI>();
                weaponRewardUI.Show(weapon, AssetSingleton<PlayerWeapons>.Instance.GetWeaponData(weapon));
                weaponRewardUI.RegisterOnRecieve = () =>
                {
                    data.Type = RewardType.Gold;
                    data.Amount = 2000;
                    AssetSingleton<PlayerResources>.Instance.Add(EResource.Gold, data.Amount);
                    FindObjectOfType<ResourceRewardUI>().Show(data);
                    weaponRewardUI.RegisterOnRecieve = null;
                };
                break;
            // The lucky bundle adds 5 gold tickets at once; when that screen is accepted, it adds
            // 5 diamond tickets, shows them on the same screen and clears its callback.
            case "luckybundle":
                data.Type = RewardType.GoldTicket;
                data.Amount = 5;
                AssetSingleton<PlayerResources>.Instance.Add(EResource.GoldTicket, data.Amount);
                resourceUI = FindObjectOfType<ResourceRewardUI>();
                resourceUI.Show(data);
                resourceUI.RegisterOnRecieve = () =>
                {
                    data.Type = RewardType.DiamondTicket;
                    data.Amount = 5;
                    AssetSingleton<PlayerResources>.Instance.Add(EResource.DiamondTicket, data.Amount);
                    resourceUI.Show(data);
                    resourceUI.RegisterOnRecieve = null;
                };
                break;
            // An unrecognised ID grants nothing but still returns Complete.
            default:
                break;
        }

        // Returning Complete tells the store the purchase is finished, even when parts of a bundle
        // are granted later through UI callbacks.
        return PurchaseProcessingResult.Complete;
    }
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific ID rather than the generic product ID, and grants nothing.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
