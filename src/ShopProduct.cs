/*
 * Tracks ownership of a shop item under the PlayerPrefs key online_ plus the object's name, and
 * pays for it from the Bubbles balance.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopProduct : MonoBehaviour
{
    public GameObject buy;
    public GameObject selectButton;
    
    public int price;

    private string productName;
    
    private void Awake() {
        productName = "online_" + gameObject.name;
        // A price of zero buys the item at once, since any balance of zero or more covers it.
        if (price == 0) {
            BuyProduct();
        }

        // Owned items hide both the buy and select buttons.
        if (CheckProduct()) {
            buy.SetActive(false);
            selectButton.SetActive(false);
        }
    }

    public void BuyProduct() {
        if (PlayerPrefs.GetInt("Bubbles") >= price) {
            PlayerPrefs.SetInt("Bubbles", PlayerPrefs.GetInt("Bubbles") - price);
            PlayerPrefs.SetInt(productName, 1);
            buy.SetActive(false);
            selectButton.SetActive(false);
        }
    }
    
    private bool CheckProduct() {
        if (PlayerPrefs.GetInt(productName) == 1) {
            return true;
        }
        return false;
    }

}
