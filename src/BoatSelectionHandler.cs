/*
 * Each boat button in the selection menu matches its label to a boat in the online game handler's
 * list, and on click stores that boat's index as the saved selection. After a click, the boat
 * buttons' tweens move the chosen one forward, enlarged, and shrink the rest into a row. The lock,
 * buy, play and stat bars on the shared menu handler are then refreshed. Saved state lives in
 * PlayerPrefs under "SelectedBoat", "UnlockedBoat_<index>" and upgrade keys such as
 * "<index>speed". The first label-to-boat matching waits until the end of the first frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BoatSelectionHandler : MonoBehaviour {
    [Header("Personalia")]
    [HideInInspector]
    public Image image;
    [HideInInspector]
    public Text nameTxt;
    /// <summary>
    /// Lock overlay from the child named "Locked"; it is hidden when the boat at currentBoat is
    /// unlocked.
    /// </summary>
    Image locked;
    /// <summary>
    /// Index of the boat this button shows; it starts as the saved selection and is replaced in
    /// LateStart and on click.
    /// </summary>
    int currentBoat;
    BoatMenuHandler BMH;

    /// <summary>
    /// Children named "Locked" and "Text" must exist, otherwise Find returns null and the
    /// GetComponent call on it throws.
    /// </summary>
    void Awake () {
        BMH = FindObjectOfType<BoatMenuHandler> ();
        locked = transform.Find ("Locked").GetComponent<Image> ();
        nameTxt = transform.Find ("Text").GetComponent<Text> ();
        image = GetComponent<Image> ();

    }

    void Start () {
        // Gives 0 when no selection was ever saved.
        currentBoat = PlayerPrefs.GetInt ("SelectedBoat");

        Button btn = GetComponent<Button> ();
        btn.onClick.AddListener (SetCaptain);
        // LateStart runs from this coroutine at the end of the first frame, after Start has run on
        // the scene's other components.
        StartCoroutine (timer ());

    }

    void LateStart () {
        // A button whose label matches a boat name takes that boat's index; the saved selection
        // is left as it is.
        foreach (SkinBoat _boat in FindObjectOfType<GameHandlerOnline> ().Boats) {
            if (_boat.name.ToString () == nameTxt.text) {
                currentBoat = (int) _boat.name;

            }
        }

        // Boat index 0 is marked unlocked on every load, so the first boat is always owned.
        PlayerPrefs.SetInt ("UnlockedBoat_" + 0, 1);
        CheckSale ();
    }

    IEnumerator timer () {
        yield return new WaitForEndOfFrame ();
        LateStart ();
    }

    /// <summary>
    /// A value of 1 under "UnlockedBoat_&lt;index&gt;" means owned; any other value, including the
    /// 0 given for a missing key, shows the lock and buy button and hides Play and the speed
    /// upgrade.
    /// </summary>
    public void CheckSale () {
        if (PlayerPrefs.GetInt ("UnlockedBoat_" + currentBoat) == 1) {
            locked.gameObject.SetActive (false);
            BMH.BuyBtn.gameObject.SetActive (false);
            BMH.Play.SetActive (true);
            BMH.SpeedBtn.gameObject.SetActive (true);
        } else {
            locked.gameObject.SetActive (true);
            BMH.BuyBtn.gameObject.SetActive (true);
            // The price is read from the Boats entry at the selected index, so Boats must be
            // ordered the same way as the indices in SelectBoat.
            BMH.BuyBtn.transform.Find ("Price").GetComponent<Text> ().text = FindObjectOfType<GameHandlerOnline>().Boats[PlayerPrefs.GetInt ("SelectedBoat")].bubblesPrice.ToString();
            BMH.Play.SetActive (false);
            BMH.SpeedBtn.gameObject.SetActive (false);
        }
    }
    /// <summary>
    /// Stat bars are filled only when this button's boat is the saved selection, but the panel is
    /// shown for any matching label.
    /// </summary>
    public void SetStats () {
        foreach (SkinBoat _boat in FindObjectOfType<GameHandlerOnline> ().Boats) {
            if (_boat.name.ToString () == nameTxt.text) {

                if (currentBoat == PlayerPrefs.GetInt ("SelectedBoat")) {
                    // Upgrade levels are read under keys like "3speed" for boat 3; a missing key
                    // gives 0.
                    float speedUpgrade = PlayerPrefs.GetInt (PlayerPrefs.GetInt ("SelectedBoat") + "speed");
                    float firerateUpgrade = PlayerPrefs.GetInt (PlayerPrefs.GetInt ("SelectedBoat") + "firerate");
                    float healthUpgrade = PlayerPrefs.GetInt (PlayerPrefs.GetInt ("SelectedBoat") + "health");

                    // Base stat and upgrade are both percents of a full bar: speed 60 with upgrade
                    // 10 gives 0.6 + 0.1 = 0.7.
                    float finalSpeed = _boat.speed / 100f + speedUpgrade / 100;
                    float finalFireRate = _boat.fireRate / 100f + firerateUpgrade / 100;
                    float finalHealth = _boat.health / 100f + healthUpgrade / 100;

                    BMH.lBarSpeed.fillAmount = finalSpeed;
                    BMH.lBarFireRate.fillAmount = finalFireRate;
                    BMH.lBarHealth.fillAmount = finalHealth;
                    // An upgrade of 20 counts as the cap, so the button is hidden and the preview
                    // bar equals the current bar; below it the preview adds 0.05, so 0.7 shows
                    // 0.75.
                    if (speedUpgrade == 20) {
                        BMH.SpeedBtn.gameObject.SetActive (false);
                        BMH.lBarSpeedUpgrade.fillAmount = _boat.speed / 100f + speedUpgrade / 100;
                    } else {
                        BMH.SpeedBtn.gameObject.SetActive (true);
                        BMH.lBarSpeedUpgrade.fillAmount = _boat.speed / 100f + speedUpgrade / 100 + 0.05f;
                    }
                    if (firerateUpgrade == 20) {
                        BMH.FireRateBtn.gameObject.SetActive (false);
                        BMH.lBarFireRateUpgrade.fillAmount = _boat.fireRate / 100f + firerateUpgrade / 100;
                    } else {
                        BMH.FireRateBtn.gameObject.SetActive (true);
                        BMH.lBarFireRateUpgrade.fillAmount = _boat.fireRate / 100f + firerateUpgrade / 100 + 0.05f;
                    }
                    if (healthUpgrade == 20) {
                        BMH.lBarHealthUpgrade.fillAmount = _boat.health / 100f + healthUpgrade / 100;
                        BMH.HealthBtn.gameObject.SetActive (false);
                    } else {
                        BMH.HealthBtn.gameObject.SetActive (true);
                        BMH.lBarHealthUpgrade.fillAmount = _boat.health / 100f + healthUpgrade / 100 + 0.05f;
                    }

                }
                BMH.Panel.SetActive (true);
            }
        }
    }

    /// <summary>
    /// The selection is stored before SetButtons, because CheckSale and SetStats read the new
    /// index.
    /// </summary>
    public void SetCaptain () {
        foreach (SkinBoat _boat in FindObjectOfType<GameHandlerOnline> ().Boats) {
            if (_boat.name.ToString () == nameTxt.text) {
                SelectBoat (_boat.name);

            }
        }
        SetButtons ();
    }

    private void SetButtons () {
        float screen = Screen.width * 0.1f;
        // Buttons are sorted by GameObject name, so the others line up in a stable order.
        TweenHandler[] boats = FindObjectsOfType<TweenHandler> ().OrderBy (go1 => go1.name).ToArray ();

        foreach (TweenHandler _boat in boats) {

            if (_boat != GetComponent<TweenHandler> ()) {
                // Screen.width / Screen.width is the integer 1, so with a width of 1000 the first
                // other boat goes to x 101 and the next to 201, each 10% of the width further
                // right.
                _boat.transform.DOMoveX (Screen.width / Screen.width + screen, 1, false);
                _boat.transform.DOMoveY (Screen.height * 0.2f, 1, false);
                _boat.transform.DOScale (0.5f, 1);
                _boat.GetComponent<TweenHandler> ().MoveToTaskBar ();
                screen += (Screen.width * 0.1f);
            } else {
                // The clicked boat moves to 75% of the width and 68% of the height and grows to
                // 1.4, each over one second.
                transform.DOMoveX (Screen.width * 0.75f, 1, false);
                transform.DOMoveY (Screen.height * 0.68f, 1, false);
                transform.DOScale (1.4f, 1);
                _boat.GetComponent<TweenHandler> ().dot.DOPlay ();
            }
        }
        // Lock state and stats are refreshed for the new selection after the tweens start.
        CheckSale ();
        SetStats ();
    }
    /// <summary>
    /// Indices 0 to 9 match the Boats order that CheckSale relies on; an unlisted name leaves the
    /// saved index unchanged, but it is still saved and reported.
    /// </summary>
    private void SelectBoat (BoatNames boat) {
        switch (boat) {
            case BoatNames.Row:
                PlayerPrefs.SetInt ("SelectedBoat", 0);
                break;
            case BoatNames.Airmattress:
                PlayerPrefs.SetInt ("SelectedBoat", 1);
                break;
            case BoatNames.Pizza:
                PlayerPrefs.SetInt ("SelectedBoat", 2);
                break;
            case BoatNames.Surfboard:
                PlayerPrefs.SetInt ("SelectedBoat", 3);
                break;
            case BoatNames.Hovercraft:
                PlayerPrefs.SetInt ("SelectedBoat", 4);
                break;
            case BoatNames.Bath:
                PlayerPrefs.SetInt ("SelectedBoat", 5);
                break;
            case BoatNames.Rocket:
                PlayerPrefs.SetInt ("SelectedBoat", 6);
                break;
            case BoatNames.Shark:
                PlayerPrefs.SetInt ("SelectedBoat", 7);
                break;
            case BoatNames.Lifeguard:
                PlayerPrefs.SetInt ("SelectedBoat", 8);
                break;
            case BoatNames.Goldenboat:
                PlayerPrefs.SetInt ("SelectedBoat", 9);
                break;
            default:
                break;
        }
        PlayerPrefs.Save ();
        // currentBoat is synced from the stored value, so later CheckSale calls read the new boat.
        currentBoat = PlayerPrefs.GetInt ("SelectedBoat");
        FirebaseManager.Instance.OnlineBoatSelection(PlayerPrefs.GetInt("SelectedBoat"));
        // The same index is also stored as a string under "TM_activeTank".
        PlayerPrefs.SetString ("TM_activeTank", currentBoat.ToString ());
    }
}
