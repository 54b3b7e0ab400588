/*
 * Sets up Unity Purchasing and relays store callbacks to the game's shop. Start begins
 * initialization only while the static store controller is null. InitializePurchasing registers
 * one consumable product per CG_IAP_Shop.IAP_Items name and hands itself to UnityPurchasing as the
 * listener. The store answers asynchronously through OnInitialized, which fills the two static
 * fields that IsInitialized checks before every purchase or restore. A purchase started by
 * BuyProductID ends either in ProcessPurchase, which passes it to the shop's GiveReward, or in
 * OnPurchaseFailed, which only logs.
 */
using System;
using UnityEngine;

// Purchasing namespace.
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class CG_IAP_Controller : MonoBehaviour, IStoreListener
{
  
    //INAPPS//
    public static IStoreController m_StoreController;          // The Unity Purchasing system.
    static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    void Start()
    {

        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing() 
    {

        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());


      


        // Enum member names become the product ids, so renaming a member changes the id sent to
        // the store and the id that BuyProductID and GiveReward match against.
        foreach (CG_IAP_Shop.IAP_Items item in Enum.GetValues(typeof(CG_IAP_Shop.IAP_Items)))
        {
            builder.AddProduct(item.ToString(), ProductType.Consumable);
        }

        builder.AddProduct("-iap_item_diamondpack1", ProductType.Consumable);


        // Returns before the store answers. Until OnInitialized runs, IsInitialized is false and
        // BuyProductID only logs.
        UnityPurchasing.Initialize(this, builder);

    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyConsumable()
    {
        BuyProductID(kProductIDConsumable);
    }


    public void BuyNonConsumable()
    {
        BuyProductID(kProductIDNonConsumable);
    }


    public void BuySubscription()
    {
        BuyProductID(kProductIDSubscription);
    }


    public void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // WithID returns null for an id that was not added in InitializePurchasing.
            // availableToPurchase is false when the store did not confirm the product.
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


    public void RestorePurchases()
    {
        


        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restores are attempted only on iPhone and macOS players. Restored purchases arrive again
        // through ProcessPurchase, while this callback only logs the result.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //
    // --- IStoreListener
    //
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // The statics stay null after a failure, so purchases keep logging "not initialized". A
        // later Start retries, because the controller is still null.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Throws if no CG_IAP_Shop is loaded. The shop keeps itself across scene loads in its
        // Awake, so it is normally found.
        FindObjectOfType<CG_IAP_Shop>().GiveReward(args);

        // Complete tells the store the purchase is finished as soon as the reward call returns, so
        // the store does not deliver it again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
