/*
 * Shows the store's localized price for one IAP item, using the enum name as the product ID. The
 * controller is copied in Awake, so it must already exist by then.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class SmartShopPrice : MonoBehaviour
{
    private IStoreController m_StoreController;

    public CG_IAP_Shop.IAP_Items iAP_Items;

    private void Awake() {
        m_StoreController = CG_IAP_Controller.m_StoreController;
    }

    private void OnEnable() {
            
        GetComponent<Text>().text =
            m_StoreController.products.WithID(iAP_Items.ToString()).metadata.localizedPrice.ToString();
    }
}
