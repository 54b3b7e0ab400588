using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class PurchasingScript : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static so the store reference outlives this component across scene loads; Start only starts
    /// initialization while it is still null.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    /// <summary>
    /// These two are mutable statics, not const, so they cannot be switch case labels and are
    /// matched with String.Equals in ProcessPurchase.
    /// </summary>
    public static string MyProduct1 = "noads_pack";
    public static string MyProduct2 = "unlockall_pack";

    /// <summary>
    /// Const so ProcessPurchase can use them as switch case labels.
    /// </summary>
    public const string CashProduct1 = "cash1_pack";
    public const string CashProduct2 = "cash2_pack";
    public const string CashProduct3 = "cash3_pack";
    public const string CashProduct4 = "cash4_pack";
    public const string CashProduct5 = "cash5_pack";
    public const string CashProduct6 = "cash6_pack";

    public const string BoatProduct1 = "boat1_pack";
    public const string BoatProduct2 = "boat2_pack";
    public const string BoatProduct3 = "boat3_pack";

    public const string SpecialOffer1 = "specialoffer1_pack";
    public const string SpecialOffer2 = "specialoffer2_pack";
    public const string SpecialOffer3 = "specialoffer3_pack";
    public const string SpecialOffer4 = "specialoffer4_pack";

    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    public PlayerManager playerManager;

    public Text iap;

    private void Start()
    {
        // Clears any boat callback left over from an earlier instance, so a purchase finishing
        // after a scene change cannot invoke a callback from the old scene.
        iapSuccessCallback = null;
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    /// <summary>
    /// The guard only covers finished initialization; a second call before OnInitialized arrives
    /// starts another Initialize.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(kProductIDConsumable, ProductType.Consumable);
        // Continue adding the non-consumable product.
        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
        // And finish adding the subscription product. Notice this uses store-specific IDs, illustrating
        // if the Product ID was configured differently between Apple and Google stores. Also note that
        // one uses the general kProductIDSubscription handle inside the game - the store-specific IDs 
        // must only be referenced here. 
        builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs()
        {
            {kProductNameAppleSubscription, AppleAppStore.Name},
            {kProductNameGooglePlaySubscription, GooglePlay.Name},
        });

        // The same ID is given for both stores, so the product must be listed under exactly this
        // ID on Apple and Google.
        builder.AddProduct(MyProduct1, ProductType.NonConsumable, new IDs()
        {
            {MyProduct1, AppleAppStore.Name},
            {MyProduct1, GooglePlay.Name},
        });
        builder.AddProduct(MyProduct2, ProductType.NonConsumable, new IDs()
        {
            {MyProduct2, AppleAppStore.Name},
            {MyProduct2, GooglePlay.Name},
        });

        // Consumable, so the cash packs can be bought repeatedly and are not returned by a
        // restore.
        builder.AddProduct(CashProduct1, ProductType.Consumable, new IDs()
        {
            {CashProduct1, AppleAppStore.Name},
            {CashProduct1, GooglePlay.Name},
        });
        builder.AddProduct(CashProduct2, ProductType.Consumable, new IDs()
        {
            {CashProduct2, AppleAppStore.Name},
            {CashProduct2, GooglePlay.Name},
        });
        builder.AddProduct(CashProduct3, ProductType.Consumable, new IDs()
        {
            {CashProduct3, AppleAppStore.Name},
            {CashProduct3, GooglePlay.Name},
        });
        builder.AddProduct(CashProduct4, ProductType.Consumable, new IDs()
        {
            {CashProduct4, AppleAppStore.Name},
            {CashProduct4, GooglePlay.Name},
        });

        builder.AddProduct(CashProduct5, ProductType.Consumable, new IDs()
        {
            {CashProduct5, AppleAppStore.Name},
            {CashProduct5, GooglePlay.Name},
        });
        builder.AddProduct(CashProduct6, ProductType.Consumable, new IDs()
        {
            {CashProduct6, AppleAppStore.Name},
            {CashProduct6, GooglePlay.Name},
        });

        // Non-consumable, so a restore delivers these to ProcessPurchase again and their branch
        // runs again.
        builder.AddProduct(BoatProduct1, ProductType.NonConsumable, new IDs()
        {
            {BoatProduct1, AppleAppStore.Name},
            {BoatProduct1, GooglePlay.Name},
        });
        builder.AddProduct(BoatProduct2, ProductType.NonConsumable, new IDs()
        {
            {BoatProduct2, AppleAppStore.Name},
            {BoatProduct2, GooglePlay.Name},
        });
        builder.AddProduct(BoatProduct3, ProductType.NonConsumable, new IDs()
        {
            {BoatProduct3, AppleAppStore.Name},
            {BoatProduct3, GooglePlay.Name},
        });

        builder.AddProduct(SpecialOffer1, ProductType.NonConsumable, new IDs()
        {
            {SpecialOffer1, AppleAppStore.Name},
            {SpecialOffer1, GooglePlay.Name},
        });
        builder.AddProduct(SpecialOffer2, ProductType.NonConsumable, new IDs()
        {
            {SpecialOffer2, AppleAppStore.Name},
            {SpecialOffer2, GooglePlay.Name},
        });
        builder.AddProduct(SpecialOffer3, ProductType.NonConsumable, new IDs()
        {
            {SpecialOffer3, AppleAppStore.Name},
            {SpecialOffer3, GooglePlay.Name},
        });
        builder.AddProduct(SpecialOffer4, ProductType.NonConsumable, new IDs()
        {
            {SpecialOffer4, AppleAppStore.Name},
            {SpecialOffer4, GooglePlay.Name},
        });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Both references are assigned together in OnInitialized, so they are either both set or both
    /// null.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// Only these three IDs start a purchase; any other ID does nothing and leaves the pending
    /// callback unchanged.
    /// </summary>
    public void BuyIAPBoat(string boatID, Action iapCallback)
    {
        // The IDs match the PlayerPrefs keys that ProcessPurchase sets for BoatProduct1, 2 and 3.
        if (boatID == "SlimeBoat")
        {
            // Stored before the purchase starts because ProcessPurchase can only reach it through
            // the static field; a second call before completion replaces the first callback.
            iapSuccessCallback = iapCallback;
            BuyBoatProduct1();
        }
        else if (boatID == "SurfBoard")
        {
            iapSuccessCallback = iapCallback;
            BuyBoatProduct2();
        }
        else if (boatID == "JetSki")
        {
            iapSuccessCallback = iapCallback;
            BuyBoatProduct3();
        }
    }

    public void BuyConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDConsumable);
    }

    public void BuyMyProduct1()
    {
        // The analytics event is sent when the purchase is requested, so it is also logged for
        // purchases that later fail, are cancelled or were never started because purchasing is not
        // initialized.
        BuyProductID(MyProduct1);
        if(Application.internetReachability != NetworkReachability.NotReachable)
        GoogleAnalyticsV4.instance.LogScreen("No ads purchased from Shop");
    }
    public void BuyMyProduct2()
    {
        BuyProductID(MyProduct2);
        if (Application.internetReachability != NetworkReachability.NotReachable)
            GoogleAnalyticsV4.instance.LogScreen("Unlock all purchased from Shop");

    }
    public void BuyCashProduct1()
    {
        BuyProductID(CashProduct1);
    }
    public void BuyCashProduct2()
    {
        BuyProductID(CashProduct2);
        if (Application.internetReachability != NetworkReachability.NotReachable)
            GoogleAnalyticsV4.instance.LogScreen("120 cash purchased from Shop");

    }
    public void BuyCashProduct3()
    {
        BuyProductID(CashProduct3);
        if (Application.internetReachability != NetworkReachability.NotReachable)
            GoogleAnalyticsV4.instance.LogScreen("200 cash purchased from Shop");

    }
    public void BuyCashProduct4()
    {
        BuyProductID(CashProduct4);
        if (Application.internetReachability != NetworkReachability.NotReachable)
            GoogleAnalyticsV4.instance.LogScreen("350 cash purchased from Shop");
    }
    public void BuyCashProduct5()
    {
        BuyProductID(CashProduct5);
        if (Application.internetReachability != NetworkReachability.NotReachable)
            GoogleAnalyticsV4.instance.LogScreen("750 cash purchased from Shop");

    }
    public void BuyCashProduct6()
    {
        BuyProductID(CashProduct6);
        if (Application.internetReachability != NetworkReachability.NotReachable)
            GoogleAnalyticsV4.instance.LogScreen("2000 cash purchased from Shop");
    }

    public void BuyBoatProduct1()
    {
        BuyProductID(BoatProduct1);
        if (Application.internetReachability != NetworkReachability.NotReachable)
            GoogleAnalyticsV4.instance.LogScreen("Slime boat purchased from Shop");

    }
    public void BuyBoatProduct2()
    {
        BuyProductID(BoatProduct2);
        if (Application.internetReachability != NetworkReachability.NotReachable)
            GoogleAnalyticsV4.instance.LogScreen("Slime surfer purchased from Shop");
    }
    public void BuyBoatProduct3()
    {
        BuyProductID(BoatProduct3);
        if (Application.internetReachability != NetworkReachability.NotReachable)
            GoogleAnalyticsV4.instance.LogScreen("Jetski purchased from Shop");
    }

    public void BuySpecialOffer1()
    {
        BuyProductID(SpecialOffer1);
    }
    public void BuySpecialOffer2()
    {
        BuyProductID(SpecialOffer2);
        if (Application.internetReachability != NetworkReachability.NotReachable)
            GoogleAnalyticsV4.instance.LogScreen("Special offer purchased");
    }
    public void BuySpecialOffer3()
    {
        BuyProductID(SpecialOffer3);
    }
    public void BuySpecialOffer4()
    {
        BuyProductID(SpecialOffer4);
    }



    public void BuyNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable);
    }

    public void BuySubscription()
    {
        // Buy the subscription product using its the general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        // Notice how we use the general product identifier in spite of this ID being mapped to
        // custom store-specific identifiers above.
        BuyProductID(kProductIDSubscription);
    }

    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);
            // Metadata is logged whenever the product exists, even when it is not available to
            // purchase.
            if (product != null)
            {
                Debug.Log(product.metadata.localizedTitle);
                Debug.Log(product.metadata.localizedDescription);
                Debug.Log(product.metadata.localizedPriceString);
            }
            // If the look up found a product for this device's store and that product is ready to be sold ...
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
                // Counted when the purchase is started, not when ProcessPurchase confirms it.
                FirebaseManager.Instance.IapPurchase();
            }

  // Otherwise ...

            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }



    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            if (sl == null)
            {
                // Built once and kept in a static field, so later restores reuse the same
                // delegate.
                sl = (result) => {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                    // no purchases are available to be restored.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                };
            }
            apple.RestoreTransactions(sl);
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Static so it survives this component being replaced; Start resets it and ProcessPurchase
    /// clears it after one use.
    /// </summary>
    static private Action iapSuccessCallback = null;

    // --- IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// The store references stay null, so every Buy method only logs "Not initialized"; the next
    /// instance's Start tries again because m_StoreController is still null.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Restore completion delegate, created on the first Apple restore.
    /// </summary>
    private static Action<bool> sl = null;

    /// <summary>
    /// Runs for new purchases and for non-consumables returned by a restore, so each non-consumable
    /// branch runs again on restore; the PlayerPrefs flags are set to 1 and give the same result
    /// when repeated.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        // -1 remains only when the product is not a cash pack; purchasedCashProduct, not this
        // value, selects the branch.
        int cashReward = -1;
        bool purchasedCashProduct = false;

        // Cash rewards by pack: 1 gives 50, 2 gives 120, 3 gives 200, 4 gives 350, 5 gives 750, 6
        // gives 2000.
        switch (args.purchasedProduct.definition.id)
        {
            case CashProduct1:
                cashReward = 50;
                purchasedCashProduct = true;
                break;
            case CashProduct2:
                cashReward = 120;
                purchasedCashProduct = true;
                break;
            case CashProduct3:
                cashReward = 200;
                purchasedCashProduct = true;
                break;
            case CashProduct4:
                cashReward = 350;
                purchasedCashProduct = true;
                break;
            case CashProduct5:
                cashReward = 750;
                purchasedCashProduct = true;
                break;
            case CashProduct6:
                cashReward = 2000;
                purchasedCashProduct = true;
                break;
            default:
                break;
        }

        if (purchasedCashProduct)
        {
            print(cashReward + "cash product " + args.purchasedProduct.definition.id + " is purchased");
            // Every cash purchase also sets the Purchasing and isAdsoff flags, not just the cash
            // reward.
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            PlayerManager.IAPCashPurchaseSuccess(cashReward);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // A consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... a non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, BoatProduct1, StringComparison.Ordinal))
        {
            print("my product1 is purchased");
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            PlayerPrefs.SetInt("SlimeBoat", 1);
            // No PlayerManager exists in scenes without gameplay; the SlimeBoat flag still records
            // the unlock for later loads.
            PlayerManager playermanager1 = FindObjectOfType<PlayerManager>();
            if (playermanager1 != null) playermanager1.IAPSlimeBoatPurchase();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, BoatProduct2, StringComparison.Ordinal))
        {
            print("my product1 is purchased");
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            PlayerPrefs.SetInt("SurfBoard", 1);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, BoatProduct3, StringComparison.Ordinal))
        {
            print("my product1 is purchased");
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            PlayerPrefs.SetInt("JetSki", 1);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, SpecialOffer1, StringComparison.Ordinal))
        {
            // Special offer 1 grants the surf board, selects it as the current boat, adds 200 cash
            // and shows the unlock message.
            print("my product1 is purchased");
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            PlayerPrefs.SetInt("SurfBoard", 1);
            PlayerPrefs.SetString("CurrentBoatSelection", "SurfBoard");
            PlayerManager.IAPCashPurchaseSuccess(200);
            EventManager.SpecialSlidesPurchaseSuccess("Surf Board Unlocked!\n+ 200 Cash!");
            if (SoundManager.Instance != null) SoundManager.Instance.PlayCoinSound();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, SpecialOffer2, StringComparison.Ordinal))
        {
            print(cashReward + "cash product " + args.purchasedProduct.definition.id + " is purchased");
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            // Special offer 2 adds 350 cash; special offer 3 adds 750.
            PlayerManager.IAPCashPurchaseSuccess(350);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, SpecialOffer3, StringComparison.Ordinal))
        {
            print(cashReward + "cash product " + args.purchasedProduct.definition.id + " is purchased");
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            PlayerManager.IAPCashPurchaseSuccess(750);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, SpecialOffer4, StringComparison.Ordinal))
        {
            // Special offer 4 unlocks the jet ski and slime boat and adds 5000 cash.
            print(cashReward + "cash product " + args.purchasedProduct.definition.id + " is purchased");
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            PlayerPrefs.SetInt("JetSki", 1);
            PlayerPrefs.SetInt("SlimeBoat", 1);
            PlayerManager.IAPCashPurchaseSuccess(5000);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (string.Equals(args.purchasedProduct.definition.id, MyProduct1, StringComparison.Ordinal))
        {
            print("my product1 is purchased");
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct2, StringComparison.Ordinal))
        {
            print("my product2 is purchased");
            // This branch sets isAdsoff but not the Purchasing flag.
            PlayerPrefs.SetInt("isAdsoff", 1);

            // Unlocks every tube, boat and track by key: six tubes, three boats and tracks 1 to 7.
            PlayerPrefs.SetInt("RedTube", 1);
            PlayerPrefs.SetInt("RedTube2", 1);
            PlayerPrefs.SetInt("YellowTube", 1);
            PlayerPrefs.SetInt("YellowTube2", 1);
            PlayerPrefs.SetInt("BlueTube", 1);
            PlayerPrefs.SetInt("BlueTube2", 1);
            PlayerPrefs.SetInt("SlimeBoat", 1);
            PlayerPrefs.SetInt("SurfBoard", 1);
            PlayerPrefs.SetInt("JetSki", 1);
            PlayerPrefs.SetInt("Track1", 1);
            PlayerPrefs.SetInt("Track2", 1);
            PlayerPrefs.SetInt("Track3", 1);
            PlayerPrefs.SetInt("Track4", 1);
            PlayerPrefs.SetInt("Track5", 1);
            PlayerPrefs.SetInt("Track6", 1);
            PlayerPrefs.SetInt("Track7", 1);

            // Skin indices 0 to 6, seven skins in all.
            SkinsHandler.Instance.UnlockSkin(0);
            SkinsHandler.Instance.UnlockSkin(1);
            SkinsHandler.Instance.UnlockSkin(2);
            SkinsHandler.Instance.UnlockSkin(3);
            SkinsHandler.Instance.UnlockSkin(4);
            SkinsHandler.Instance.UnlockSkin(5);
            SkinsHandler.Instance.UnlockSkin(6);
            // The PlayerPrefs keys above persist the unlock when no PlayerManager is present; this
            // call only updates a PlayerManager that is already loaded.
            PlayerManager playermanager = FindObjectOfType<PlayerManager>();
            if (playermanager != null) playermanager.IAPPurchaseAll();

            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... a subscription product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Fires for any processed product, including unrecognized and restored ones, and is
        // cleared so it runs at most once. Complete is always returned, so the store will not
        // deliver this purchase again; every grant has to happen before the return.
        if (iapSuccessCallback != null)
        {
            iapSuccessCallback();
            iapSuccessCallback = null;
        }
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Logs the store-specific ID, not the general ID used in the Buy methods.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Only OnWatchVideo grants a reward; the failure handler does nothing.
    /// </summary>
    public void ShowRewardedVideo()
    {
        VideoAdHandler.Instance.ShowRewardVideo(OnWatchVideo, OnWatchVideoFail, null);
    }

    void OnWatchVideo()
    {
        // Reward is 25 cash per watched video, added to the static total before the display is
        // refreshed.
        PlayerManager.Player_Cash += 25;
        FirebaseManager.Instance.EarnCash("cash_shop", 25, "rewarded_video");

        // The cash display is refreshed by MenuHandler in MainMenu and by PlayerManager in every
        // other scene.
        if (Application.loadedLevelName == "MainMenu")
        {
            FindObjectOfType<MenuHandler>().Set_PlayerCash();
        }
        if (Application.loadedLevelName != "MainMenu")
        {
            playerManager = FindObjectOfType<PlayerManager>();
            playerManager.Set_Cash_Text();
        }
        FirebaseManager.Instance.RewVid("cash_shop");
        if (Application.internetReachability != NetworkReachability.NotReachable)
            GoogleAnalyticsV4.instance.LogScreen("Watch ad for cash from Shop");
    }
    void OnWatchVideoFail()
    {

    }

}
