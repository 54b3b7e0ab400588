/*
 * Unlocks the currently selected captain by spending the stored "Bubbles" balance, with all state
 * kept in PlayerPrefs under the index stored at "SelectedCaptain". Awake caches the scene's game,
 * captain-menu and online-menu handlers, which BuyCaptain then uses for prices, captain buttons
 * and the buy/play buttons. A successful purchase reports to FirebaseManager, records the unlock,
 * deducts the price and refreshes the captain items. A short balance opens the shop instead, and
 * pay methods other than 0 only log a warning.
 */
using UnityEngine;
using Firebase.Analytics;

public class CaptainManager : MonoBehaviour
{
    public GameObject shop;
    GameHandlerOnline gh;
    CaptainMenuHandler CMH;
    MenuHandlerOnline MHO;
    /// <summary>
    /// These lookups must run before BuyCaptain, which dereferences all three fields.
    /// </summary>
    private void Awake()
    {
        gh = FindObjectOfType<GameHandlerOnline>();
        CMH = FindObjectOfType<CaptainMenuHandler>();
        MHO = FindObjectOfType<MenuHandlerOnline>();
    }
    public void BuyCaptain(int PayMethode)
    {
        PlayerPrefs.GetInt("SelectedCaptain");
        switch (PayMethode)
        {
            case 0:
                // The same index selects both gh.Captains and MHO.buttons, so the two lists must
                // line up; with 500 bubbles and a price of 300 the purchase goes through and 200
                // remain, while 299 bubbles opens the shop.
                if (PlayerPrefs.GetInt("Bubbles") >= gh.Captains[PlayerPrefs.GetInt("SelectedCaptain")].bubblesPrice)
                {
                    FirebaseManager.Instance.OnlineBuyCaptain(PlayerPrefs.GetInt("SelectedCaptain"));
                    PlayerPrefs.SetInt("UnlockedCaptain_" + PlayerPrefs.GetInt("SelectedCaptain"), 1);
                    PlayerPrefs.SetInt("Bubbles", PlayerPrefs.GetInt("Bubbles") - gh.Captains[PlayerPrefs.GetInt("SelectedCaptain")].bubblesPrice);
                    foreach (SelectedCaptain Item in FindObjectsOfType<SelectedCaptain>())
                    {
                        Item.CheckSale();
                        // Every item rechecks its sale state, but only the selected captain's
                        // button also refreshes its stats.
                        if (Item.gameObject == MHO.buttons[PlayerPrefs.GetInt("SelectedCaptain")])
                            Item.SetStats();
                    }
                    CMH.BuyBtn.SetActive(false);
                    CMH.Play.SetActive(true);
                    MHO.buttons[PlayerPrefs.GetInt("SelectedCaptain")].transform.Find("Locked").transform.gameObject.SetActive(false);
                    Debug.Log("Capt name: " + gh.Captains[PlayerPrefs.GetInt("SelectedCaptain")].name);
                }
                else
                {
                    OpenShop();
                }
                break;
            case 1:
                Debug.LogWarning("Not possible yet!");
                break;
            case 2:
                Debug.LogWarning("Not possible yet!");
                break;
            default:
                Debug.LogWarning("Not possible yet?");
                break;

        }


    }
    private void OpenShop()
    {
        shop.SetActive(true);
        Debug.Log("No money, open shop");
    }
}
