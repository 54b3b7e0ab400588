/*
 * Spends the "Bubbles" currency stored in PlayerPrefs on the boat picked in the menu, either to
 * unlock it or to buy stat upgrades. Both paths read the boat index from the "SelectedBoat" key
 * and use it to index gh.Boats for the base price and stats. Awake caches the scene handlers, so
 * those objects must already exist when it runs. When bubbles run short, the shop panel opens
 * instead. After a change, RefreshStats makes every BoatSelectionHandler redraw its stats.
 */
using UnityEngine;

public class BoatManager : MonoBehaviour
{
    public GameObject shop;

    GameHandlerOnline gh;
    BoatMenuHandler BMH;
    MenuHandlerOnline MHO;

    void Awake()
    {
        gh = FindObjectOfType<GameHandlerOnline>();
        BMH = FindObjectOfType<BoatMenuHandler>();
        MHO = FindObjectOfType<MenuHandlerOnline>();
    }
    /// <summary>
    /// Only PayMethode 0 (bubbles) does anything; 1, 2 and any other value just log a warning.
    /// </summary>
    public void BuyCaptain(int PayMethode)
    {
        switch (PayMethode)
        {
            case 0:// With bubbles




                // A balance equal to the price is enough, since the check uses greater than or
                // equal.
                if (PlayerPrefs.GetInt("Bubbles") >= gh.Boats[PlayerPrefs.GetInt("SelectedBoat")].bubblesPrice)
                {
                    // The local unlock and the bubble deduction that follow run right after this
                    // call, without checking anything it returns.
                    FirebaseManager.Instance.OnlineBuyBoat(PlayerPrefs.GetInt("SelectedBoat"));

                   
                        PlayerPrefs.SetInt("UnlockedBoat_" + PlayerPrefs.GetInt("SelectedBoat"),1);
                        PlayerPrefs.SetInt("Bubbles", PlayerPrefs.GetInt("Bubbles") - gh.Boats[PlayerPrefs.GetInt("SelectedBoat")].bubblesPrice);

                        foreach (BoatSelectionHandler unlock in FindObjectsOfType<BoatSelectionHandler>())
                    {
                        RefreshStats();
                    }

                    BMH.BuyBtn.SetActive(false);
                    BMH.selctBtn.SetActive(true);
                    // Hides the child object named "Locked" under the menu button at the same
                    // index as the selected boat.
                    MHO.buttonsBoats[PlayerPrefs.GetInt("SelectedBoat")].transform.Find("Locked").transform.gameObject.SetActive(false);
                    Debug.Log("Bought something with bubbles Capt name: " + gh.Boats[PlayerPrefs.GetInt("SelectedBoat")].name);
                }
                else
                {
                    OpenShop();
                }





                break;
            case 1:// With coins
                Debug.LogWarning("Not possible yet!");



                break;
            case 2:// with IRL money
                Debug.LogWarning("Not possible yet!");

                break;
            default:
                Debug.LogWarning("Not possible yet?");
                break;
        }


    }

    public void RefreshStats()
    {
        foreach (BoatSelectionHandler Refreshstats in FindObjectsOfType<BoatSelectionHandler>())
        {
            Refreshstats.SetStats();
        }
    }

    public void Upgrade(int type)
    {
        //0 speed
        //1 firerate
        //2 health
        int topBoat = PlayerPrefs.GetInt("SelectedBoat");
        // Upgrade keys join the boat index and the stat name, so speed for boat 3 is stored under
        // "3speed". A key that was never saved reads as 0.
        int TopBoatSpeedStatCheck = PlayerPrefs.GetInt(topBoat + "speed");
        int TopBoatFireRateStatCheck = PlayerPrefs.GetInt(topBoat + "firerate");
        int TopBoatHealthStatCheck = PlayerPrefs.GetInt(topBoat + "health");

        switch (type)
        {
            case 0: //Speed

                // Adds the boat's base stat to the purchased bonus. Only a sum of exactly 100
                // stops the purchase here.
                if (gh.Boats[PlayerPrefs.GetInt("SelectedBoat")].speed + PlayerPrefs.GetInt(topBoat + "speed") == 100)
                {
                    return;
                }

                // Each purchase adds 5, and the check blocks once the bonus reaches 20. Starting
                // from 0, the upgrade can be bought at 0, 5, 10 and 15, ending at 20, for 20
                // bubbles in total.
                if (TopBoatSpeedStatCheck >= 20)
                {
                    return;
                }





                if (PlayerPrefs.GetInt("Bubbles") >= 5)
                {
                    PlayerPrefs.SetInt("Bubbles", PlayerPrefs.GetInt("Bubbles") - 5);
                    PlayerPrefs.SetInt(topBoat + "speed", TopBoatSpeedStatCheck + 5);
                }
                else
                {
                    OpenShop();
                }
                break;
            case 1:
                // Fire rate follows the same cap and price rules as speed.
                if (gh.Boats[PlayerPrefs.GetInt("SelectedBoat")].fireRate + PlayerPrefs.GetInt(topBoat + "firerate") == 100)
                {
                    return;
                }

                if (TopBoatFireRateStatCheck >= 20)
                {
                    return;
                }



                if (PlayerPrefs.GetInt("Bubbles") >= 5)
                {
                    PlayerPrefs.SetInt("Bubbles", PlayerPrefs.GetInt("Bubbles") - 5);
                    PlayerPrefs.SetInt(topBoat + "firerate", TopBoatFireRateStatCheck + 5);

                }
                else
                {
                    OpenShop();
                }

                break;
            case 2:
                // Health follows the same cap and price rules as speed.
                if (gh.Boats[PlayerPrefs.GetInt("SelectedBoat")].health + PlayerPrefs.GetInt(topBoat + "health") == 100)
                {
                    return;
                }

                if (TopBoatHealthStatCheck >= 20)
                {
                    return;
                }

                if (PlayerPrefs.GetInt("Bubbles") >= 5)
                {
                    PlayerPrefs.SetInt("Bubbles", PlayerPrefs.GetInt("Bubbles") - 5);
                    PlayerPrefs.SetInt(topBoat + "health", TopBoatHealthStatCheck + 5);
                }
                else
                {
                    OpenShop();
                }


                break;
        }

        // Capped stats return earlier and skip this refresh. A type outside 0 to 2 reaches it
        // without changing anything.
        RefreshStats();
    }
    void OpenShop()
    {
        shop.SetActive(true);
        Debug.Log("No money, open shop");
    }

}
