/*
 * Only holds inspector references to six bar Images and three GameObjects; no code here reads or
 * changes them.
 */
using UnityEngine;
using UnityEngine.UI;


public class CaptainMenuHandler : MonoBehaviour {

    public Image lBarSpeed;
    public Image lBarFireRate;
    public Image lBarHealth;

    public Image lBarSpeedBoat;
    public Image lBarFireRateBoat;
    public Image lBarHealthBoat;

    public GameObject Panel;
    public GameObject Play;
    public GameObject BuyBtn;
}
