/*
 * Drives one captain card in the captain menu. It binds to the captain whose name matches its
 * label, shows whether that captain is unlocked, and on selection arranges all cards, fills the
 * stat bars and saves the choice. Unlock state is kept in PlayerPrefs keys UnlockedCaptain_N,
 * where N is the captain's enum value and also its index into the Captains list. The buy button,
 * play button and stat bars belong to the shared CaptainMenuHandler, so each card overwrites them
 * when it acts.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SelectedCaptain : MonoBehaviour {
    [Header("Personalia")] 
    public Image image;
    public Text nameTxt;
    private Image locked;
    private int currentCaptain;
    
    private CaptainMenuHandler CMH;
    private BoatMenuHandler BMH;

    private void Start() {
        // Starts from the saved choice, but the loop below replaces it with this card's own
        // captain when a name matches the label.
        currentCaptain = PlayerPrefs.GetInt("SelectedCaptain");
        CMH = FindObjectOfType<CaptainMenuHandler>();
        BMH = FindObjectOfType<BoatMenuHandler>();
        locked = transform.Find("Locked").GetComponent<Image>();
        foreach (var skinCaptain in FindObjectOfType<GameHandlerOnline>().Captains) {
            if (skinCaptain.name.ToString() == nameTxt.text) {
                currentCaptain = (int) skinCaptain.name;
            }
        }

        // The captain with value 0 is marked unlocked on every start, so it never needs buying.
        PlayerPrefs.SetInt("UnlockedCaptain_" + 0, 1);
        CheckSale();
    }
    
    public void CheckSale() {
        if(PlayerPrefs.GetInt("UnlockedCaptain_"+currentCaptain) == 1) {
            locked.gameObject.SetActive(false);
        } else {
            // A locked captain writes its bubbles price into the shared buy button, so whichever
            // card checks last sets the price shown.
            CMH.BuyBtn.transform.Find("Price").GetComponent<Text>().text =
                FindObjectOfType<GameHandlerOnline>().Captains[currentCaptain].bubblesPrice + "";
        }
    }

    public void SetStats() {
        if (PlayerPrefs.GetInt("UnlockedCaptain_"+currentCaptain) == 1) {
            CMH.BuyBtn.gameObject.SetActive(false);
            CMH.Play.SetActive(true);
        }
        else {
            CMH.BuyBtn.gameObject.SetActive(true);
            CMH.Play.SetActive(false);
        }
        foreach (var skinCaptain in FindObjectOfType<GameHandlerOnline>().Captains) {
            if (skinCaptain.name.ToString() == nameTxt.text) {
                CMH.lBarSpeed.fillAmount = BMH.lBarSpeed.fillAmount;
                CMH.lBarFireRate.fillAmount = BMH.lBarFireRate.fillAmount;
                CMH.lBarHealth.fillAmount = BMH.lBarHealth.fillAmount;
                
                // Boat bars add the captain's stat as a percentage to the boat menu's fill: a boat
                // speed of 0.5 plus a captain speed of 10 gives 0.6.
                CMH.lBarSpeedBoat.fillAmount = BMH.lBarSpeed.fillAmount + (skinCaptain.speed / 100f);
                CMH.lBarFireRateBoat.fillAmount = BMH.lBarFireRate.fillAmount + (skinCaptain.fireRate / 100f);
                CMH.lBarHealthBoat.fillAmount = BMH.lBarHealth.fillAmount + (skinCaptain.health / 100f);

                // These summed fills are stored as the stats used for the round.
                PlayerPrefs.SetFloat("roundSpeed", CMH.lBarSpeedBoat.fillAmount);
                PlayerPrefs.SetFloat("roundFirerate", CMH.lBarFireRateBoat.fillAmount);
                PlayerPrefs.SetFloat("roundHealth", CMH.lBarHealthBoat.fillAmount);
                
                CMH.Panel.SetActive(true);
            }
        }
    }

    public void SetCaptain() {
        // Cards and stats update before the choice is saved; SetStats relies on currentCaptain as
        // set in Start.
        SetButtons();
        foreach (var skinCaptain in FindObjectOfType<GameHandlerOnline>().Captains) {
            if (skinCaptain.name.ToString() == nameTxt.text) {
                SelectCaptain(skinCaptain.name);
            }
        }
    }
    
    private void SetButtons() {
        // The other cards line up from screen centre, each one 10% of screen width further right,
        // at 20% of screen height and half size.
        float startPos = Screen.width * 0.5f;
        var allObjects = FindObjectsOfType<TweenHandler>().OrderBy(go1 => go1.name);
        foreach (var TH in allObjects.ToArray()) {
            if (TH != GetComponent<TweenHandler>()) {
                TH.transform.DOMoveX(Screen.width / Screen.width + startPos, 1f);
                TH.transform.DOMoveY(Screen.height * 0.2f, 1f);
                TH.transform.DOScale(0.5f, 1f);
                TH.GetComponent<TweenHandler>().MoveToTaskBar();
                startPos += Screen.width * 0.1f;
            }
            else {
                // This card moves to the upper right, grows to 1.4 and plays its dot tween.
                transform.DOMoveX(Screen.width * 0.75f, 1f);
                transform.DOMoveY(Screen.height * 0.68f, 1f);
                transform.DOScale(1.4f, 1f);
                TH.GetComponent<TweenHandler>().dot.DOPlay();
            }
        }
        SetStats();
    }
    
    private void SelectCaptain(CaptainNames capt) {
        // Enum values map to stored indices 0 to 5; any other value leaves the previous
        // SelectedCaptain in place.
        switch (capt) {
            case CaptainNames.Shrimp:
                PlayerPrefs.SetInt("SelectedCaptain", 0);
                break;
            case CaptainNames.Clownfish:
                PlayerPrefs.SetInt("SelectedCaptain", 1);
                break;
            case CaptainNames.SeaTurtle:
                PlayerPrefs.SetInt("SelectedCaptain", 2);
                break;
            case CaptainNames.Dolphin:
                PlayerPrefs.SetInt("SelectedCaptain", 3);
                break;
            case CaptainNames.Octopus:
                PlayerPrefs.SetInt("SelectedCaptain", 4);
                break;
            case CaptainNames.Shark:
                PlayerPrefs.SetInt("SelectedCaptain", 5);
                break;
        }
        PlayerPrefs.Save();

        // Reading back the saved index keeps currentCaptain matched to the stored choice that
        // CheckSale then uses.
        currentCaptain = PlayerPrefs.GetInt("SelectedCaptain");
        CheckSale();
        // Reported on every selection.
        FirebaseManager.Instance.OnlineCaptainSelection(PlayerPrefs.GetInt("SelectedCaptain"));
    }
}
