/*
 * Holds the catalogue of product ids and turns completed purchases into in-game grants. The
 * IAP_Items member names double as store product ids: CG_IAP_Controller registers each one, and
 * BuyItem starts a purchase by name through the controller found at Start. The controller's
 * ProcessPurchase then calls GiveReward, which maps the purchased id to one ShopHandler call. The
 * object persists across scene loads, so purchases that complete later still reach it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class CG_IAP_Shop : MonoBehaviour
{

    /// <summary>
    /// Found once in Start. BuyItem uses it without a null check, so a CG_IAP_Controller must exist
    /// in the scene when this object starts.
    /// </summary>
    CG_IAP_Controller IAPController;
    private System.Action CallBack;
    /// <summary>
    /// Both order and names matter here: each name is a product id, and the controller registers
    /// every member as a consumable. Members without a branch in GiveReward reach its final else
    /// and are only logged. These include the gold packs, iap_item_specialoffer1 and boats 8 and 9.
    /// </summary>
    public enum IAP_Items
    {
        iap_item_goldpack1,
        iap_item_goldpack2,
        iap_item_goldpack3,
        iap_item_goldpack4,
        iap_item_specialoffer1,

        char_male_1,
        char_male_2,
        char_female_1,
        char_female_2,
        char_female_3,
        iap_item_character6,
        iap_item_character7,

        iap_item_boat1,
        iap_item_boat2,
        iap_item_boat3,
        iap_item_boat4,
        iap_item_boat5,
        iap_item_boat6,
        iap_item_boat7,

        boat1_pack,
        noads_pack,

        iap_item_goldpack5,
        iap_item_goldpack6,

        cash1_pack,
        cash2_pack,
        cash3_pack,
        cash4_pack,
        cash5_pack,
        cash6_pack,
        cash7_pack,
        unlockall_pack,
        specialoffer4_pack,

        bubbles1_pack,
        bubbles2_pack,
        bubbles3_pack,
        bubbles4_pack,
        bubbles5_pack,


        specialoffer5_pack,

        iap_item_boat8,
        iap_item_boat9,

        starter_pack,


        unlock_all_online,

        unlock_all_waterpark
    }



    void Awake()
    {
        // Keeps this shop alive through scene changes, so ProcessPurchase's FindObjectOfType can
        // reach it even when a purchase completes after a scene load.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        IAPController = FindObjectOfType<CG_IAP_Controller>();
    }

    public void BuyItem(IAP_Items ID, System.Action callback = null)
    {
        CallBack = callback;

        // Reads a PlayerPrefs flag keyed by the item name; for example, noads_pack uses
        // IAP_Bought_noads_pack. A missing key reads as 0.
        if (PlayerPrefs.GetInt("IAP_Bought_" + ID.ToString()) == 1)
        {
            Debug.Log("IAP Already bought!");
        }

        // Passes the enum name as the product id, which matches what InitializePurchasing
        // registered. The outcome arrives later through ProcessPurchase or OnPurchaseFailed, not
        // here.
        IAPController.BuyProductID(ID.ToString());

    }

    /// <summary>
    /// Called by CG_IAP_Controller.ProcessPurchase for every completed or restored purchase. The
    /// controller reports Complete right after this returns, so every grant must happen
    /// synchronously inside this method. Ids are compared ordinally, so case must match exactly,
    /// and only the first matching branch runs.
    /// </summary>
    public void GiveReward(PurchaseEventArgs args)
    {

        if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.noads_pack.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BoughtNoAds();
        }

        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.char_male_1.ToString(), System.StringComparison.Ordinal))
        {
            // Characters map in declaration order to indices 1 to 7: char_male_1 is 1,
            // char_female_1 is 3 and iap_item_character7 is 7.
            ShopHandler.Instance.BoughtCharacter(1);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.char_male_2.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BoughtCharacter(2);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.char_female_1.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BoughtCharacter(3);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.char_female_2.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BoughtCharacter(4);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.char_female_3.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BoughtCharacter(5);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.iap_item_character6.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BoughtCharacter(6);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.iap_item_character7.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BoughtCharacter(7);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.iap_item_boat1.ToString(), System.StringComparison.Ordinal))
        {
            // Boat indices do not follow the item names. iap_item_boat1 passes 8, iap_item_boat2
            // to iap_item_boat7 pass 2 to 7, and boat1_pack passes 1. Check the number, not the
            // name, when editing these branches.
            ShopHandler.Instance.BoughtBoat(8);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.iap_item_boat2.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BoughtBoat(2);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.iap_item_boat3.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BoughtBoat(3);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.iap_item_boat4.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BoughtBoat(4);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.iap_item_boat5.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BoughtBoat(5);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.iap_item_boat6.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BoughtBoat(6);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.iap_item_boat7.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BoughtBoat(7);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.boat1_pack.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BoughtBoat(1);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.cash1_pack.ToString(), System.StringComparison.Ordinal))
        {
            // Cash packs 1 to 7 each call their own numbered ShopHandler method rather than
            // passing an index.
            ShopHandler.Instance.Cash_pack1();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.cash2_pack.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.Cash_pack2();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.cash3_pack.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.Cash_pack3();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.cash4_pack.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.Cash_pack4();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.cash5_pack.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.Cash_pack5();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.cash6_pack.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.Cash_pack6();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.cash7_pack.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.Cash_pack7();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.unlockall_pack.ToString(), System.StringComparison.Ordinal))
        {
            // unlockall_pack grants through ShopHandler.Boat1, not through a BoughtBoat index.
            ShopHandler.Instance.Boat1();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.specialoffer4_pack.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.SpecialSale4();
        }

        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.unlock_all_online.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.UnloackAllOnline();
        }

        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.unlock_all_waterpark.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.UnloackAllWaterpark();
        }

        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.bubbles1_pack.ToString(), System.StringComparison.Ordinal))
        {
            // Bubble packs 1 to 5 map one-to-one to BubblesPack1 to BubblesPack5.
            ShopHandler.Instance.BubblesPack1();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.bubbles2_pack.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BubblesPack2();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.bubbles3_pack.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BubblesPack3();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.bubbles4_pack.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BubblesPack4();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.bubbles5_pack.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.BubblesPack5();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.specialoffer5_pack.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.SpecialOffer5();
        }

        else if (string.Equals(args.purchasedProduct.definition.id, IAP_Items.starter_pack.ToString(), System.StringComparison.Ordinal))
        {
            ShopHandler.Instance.StarterPack();
        }
        else
        {
            // Reached for any id without a branch, including members added to IAP_Items later. The
            // controller still marks the purchase Complete, so add a branch here whenever a new
            // product is added to IAP_Items.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
    }
}
