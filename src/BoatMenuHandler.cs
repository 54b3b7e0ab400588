using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Holds only Inspector references to the boat menu's bars, panel and buttons. There is no logic here.
/// </summary>
public class BoatMenuHandler : MonoBehaviour {

    public Image lBarSpeed;
    public Image lBarFireRate;
    public Image lBarHealth;

    public Image lBarSpeedUpgrade;
    public Image lBarFireRateUpgrade;
    public Image lBarHealthUpgrade;

    public Button SpeedBtn;
    public Button FireRateBtn;
    public Button HealthBtn;

    public GameObject Panel;
    public GameObject Play;
    public GameObject BuyBtn;
    public GameObject selctBtn;
}
