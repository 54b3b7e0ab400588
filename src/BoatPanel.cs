/*
 * Runs the boat shop panel. All ownership, cash, selection and upgrade levels are stored in
 * PlayerPrefs. SetInfoPanel looks up a boat by the GameObject's name, picks one of three display
 * states (owned, in-app purchase or not owned), and fills the stat bars from base stats plus
 * per-level bonuses. The purchase and upgrade handlers take cash, record the spend, write the new
 * flag or level and raise CashUpdated. They then call OnSelectBoat, which selects the boat and
 * redraws the owned state. Every handler acts on currentBoat, so Start or SetInfoPanel must have
 * set it first.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoatPanel : MonoBehaviour
{
    [SerializeField]
    private Text boatName;
    [SerializeField]
    private Image speedSlider;
    [SerializeField]
    private Image speedUpgradeSlider;
    [SerializeField]
    private Image durabilitySlider;
    [SerializeField]
    private Image durabilityUpgradeSlider;
    [SerializeField]
    private Image handlingSlider;
    [SerializeField]
    private Image handlingUpgradeSlider;
    [SerializeField]
    private GameObject ButtonSelect;
    [SerializeField]
    private GameObject ButtonBuy;
    [SerializeField]
    private GameObject ButtonIAP;
    [SerializeField]
    private GameObject speedUpgradeButton;
    [SerializeField]
    private GameObject durabilityUpgradeButton;
    [SerializeField]
    private GameObject handlingUpgradeButton;


    [SerializeField]
    private Text BuyText;
    [SerializeField]
    private Text IAPText;
    [SerializeField]
    private Text SelectText;
    [SerializeField]
    private Text SpeedText;
    [SerializeField]
    private Text DurabilityText;
    [SerializeField]
    private Text HandlingText;
    [SerializeField]
    private Text SpeedUpgradeText;
    [SerializeField]
    private Text DurabilityUpgradeText;
    [SerializeField]
    private Text HandlingUpgradeText;

    private BoatDataObject currentBoat;

    private void Start()
    {
        // On a first run with no saved choice, YellowTube becomes the selected boat.
        if (!PlayerPrefs.HasKey("CurrentBoatSelection"))
            PlayerPrefs.SetString("CurrentBoatSelection", "YellowTube");

        // The panel always starts on YellowTube, even when the saved selection names another boat.
        currentBoat = Database.Instance.GetBoat("YellowTube");
    }


    /// <summary>
    /// Cash lives in PlayerPrefs under "Cash" and reads as 40 when the key has never been written.
    /// Each "-=" is one read and one write of that key.
    /// </summary>
    public static int Player_Cash
    {
        get
        {
            return PlayerPrefs.GetInt("Cash", 40);
        }
        set
        {
            PlayerPrefs.SetInt("Cash", value);
        }
    }

    /// <summary>
    /// The GameObject's name is the lookup key into Database. A boat whose owned flag is 1 shows as
    /// owned even if it is also marked IAP.
    /// </summary>
    public void SetInfoPanel(GameObject boat)
    {
        currentBoat = Database.Instance.GetBoat(boat.name);
        boatName.text = currentBoat.UIName;

        if (PlayerPrefs.GetInt(currentBoat.BoatName, 0) == 1)
        {
            BoatOwned();
        }
        else if (currentBoat.IsIAP)
        {
            BoatIAP();
        }
        else
        {
            BoatNotOwned();
        }

        // The key suffixes must match exactly, spelling included, in every method that reads or
        // writes a level. Levels run from 0 to 3.
        int speedLevel = PlayerPrefs.GetInt(currentBoat.BoatName + "UpdradeSpeed", 0);
        int durabilityLevel = PlayerPrefs.GetInt(currentBoat.BoatName + "UpdradeDurability", 0);
        int handlingLevel = PlayerPrefs.GetInt(currentBoat.BoatName + "UpdradeHandling", 0);

        // Each speed level adds 2, each durability level 0.075 and each handling level 0.4. For
        // example, a MaxSpeed of 30 at level 2 gives 34, which fills 34/40 = 0.85 of the bar.
        float speed = currentBoat.MaxSpeed + 2 * speedLevel;
        float durability = currentBoat.Durability + 0.075f * durabilityLevel;
        float handling = currentBoat.Handling + 0.4f * handlingLevel;

        SetSliders(speed, durability, handling);
    }


    /// <summary>
    /// The divisors are the full-bar values for each stat: 40 speed, 1.25 durability and 7
    /// handling. Image.fillAmount is clamped to the 0 to 1 range.
    /// </summary>
    public void SetSliders(float speed, float durability, float handling)
    {
        speedSlider.fillAmount = speed / 40.0f;
        durabilitySlider.fillAmount = durability / 1.25f;
        handlingSlider.fillAmount = handling / 7.0f;
    }

    /// <summary>
    /// Uses the same scaling as SetSliders, so a preview bar lines up with its main bar.
    /// </summary>
    public void SetUpgradeSliders(float speed, float durability, float handling)
    {
        speedUpgradeSlider.fillAmount = speed / 40.0f;
        durabilityUpgradeSlider.fillAmount = durability / 1.25f;
        handlingUpgradeSlider.fillAmount = handling / 7.0f;
    }


    /// <summary>
    /// Does nothing at level 3 or when cash is short. A successful upgrade also makes this boat the
    /// selected one, through OnSelectBoat.
    /// </summary>
    public void OnUpgradeSpeed()
    {
        int level = PlayerPrefs.GetInt(currentBoat.BoatName + "UpdradeSpeed", 0);
        if (level >= 3)
            return;

        // The price depends only on the current level, so every stat costs the same at the same
        // level.
        int cost = BoatDataObject.GetUpgradeCost(level);
        if (Player_Cash >= cost)
        {
            Player_Cash -= cost;
            FirebaseManager.Instance.SpendCash("boat_upgrade_speed", cost);
            // The level is written before OnSelectBoat runs, so the redraw in BoatOwned reads the
            // new level.
            PlayerPrefs.SetInt(currentBoat.BoatName + "UpdradeSpeed", level + 1);
            EventManager.CashUpdated();
            OnSelectBoat();
        }
    }

    public void OnUpgradeDurability()
    {
        int level = PlayerPrefs.GetInt(currentBoat.BoatName + "UpdradeDurability", 0);
        if (level >= 3)
            return;

        int cost = BoatDataObject.GetUpgradeCost(level);
        if (Player_Cash >= cost)
        {
            Player_Cash -= cost;
            FirebaseManager.Instance.SpendCash("boat_upgrade_durability", cost);
            PlayerPrefs.SetInt(currentBoat.BoatName + "UpdradeDurability", level + 1);
            EventManager.CashUpdated();
            OnSelectBoat();
        }
    }

    public void OnUpgradeHandling()
    {
        int level = PlayerPrefs.GetInt(currentBoat.BoatName + "UpdradeHandling", 0);
        if (level >= 3)
            return;

        int cost = BoatDataObject.GetUpgradeCost(level);
        if (Player_Cash >= cost)
        {
            // The spend is logged before the cash changes here, but both happen only when the cash
            // check passes.
            FirebaseManager.Instance.SpendCash("boat_upgrade_handling", cost);

            Player_Cash -= cost;
            PlayerPrefs.SetInt(currentBoat.BoatName + "UpdradeHandling", level + 1);
            EventManager.CashUpdated();
            OnSelectBoat();
        }
    }


    /// <summary>
    /// Draws the owned state: the select button, level labels, upgrade buttons and costs, the
    /// current bars, and preview bars for the next level.
    /// </summary>
    void BoatOwned()
    {
        ButtonSelect.SetActive(true);
        ButtonBuy.SetActive(false);
        ButtonIAP.SetActive(false);

        // The button reads "Selected" when this boat is the saved choice, and "Select" otherwise.
        if (PlayerPrefs.GetString("CurrentBoatSelection") == currentBoat.BoatName)
            SelectText.text = "Selected";
        else
            SelectText.text = "Select";

        int speedLevel = PlayerPrefs.GetInt(currentBoat.BoatName + "UpdradeSpeed", 0);
        int durabilityLevel = PlayerPrefs.GetInt(currentBoat.BoatName + "UpdradeDurability", 0);
        int handlingLevel = PlayerPrefs.GetInt(currentBoat.BoatName + "UpdradeHandling", 0);

        // For example, level 2 gives "Speed +2", and level 0 gives plain "Speed".
        SpeedText.text = "Speed" + (speedLevel <= 0 ? string.Empty : " +" + speedLevel);
        DurabilityText.text = "Durability" + (durabilityLevel <= 0 ? string.Empty : " +" + durabilityLevel);
        HandlingText.text = "Handling" + (handlingLevel <= 0 ? string.Empty : " +" + handlingLevel);

        // Upgrade buttons are hidden at level 3. That is why the cost texts below are only
        // refreshed for levels under 3.
        speedUpgradeButton.SetActive(speedLevel < 3);
        durabilityUpgradeButton.SetActive(durabilityLevel < 3);
        handlingUpgradeButton.SetActive(handlingLevel < 3);

        // The preview bar is the base stat plus the bonus of the next level. For example, speed
        // level 1 previews MaxSpeed + 4. At level 3 it uses the base stat alone.
        float speedUpgraded = currentBoat.MaxSpeed + (speedLevel >= 3 ? 0 : 2 * (speedLevel + 1));
        float durabilityUpgraded = currentBoat.Durability + (durabilityLevel >= 3 ? 0 : 0.075f * (durabilityLevel + 1));
        float handlingUpgraded = currentBoat.Handling + (handlingLevel >= 3 ? 0 : 0.4f * (handlingLevel + 1));

        SetUpgradeSliders(speedUpgraded, durabilityUpgraded, handlingUpgraded);

        float speed = currentBoat.MaxSpeed + 2 * speedLevel;
        float durability = currentBoat.Durability + 0.075f * durabilityLevel;
        float handling = currentBoat.Handling + 0.4f * handlingLevel;

        SetSliders(speed, durability, handling);

        if (speedLevel < 3)
            SpeedUpgradeText.text = "Upgrade " + BoatDataObject.GetUpgradeCost(speedLevel);

        if (durabilityLevel < 3)
            DurabilityUpgradeText.text = "Upgrade " + BoatDataObject.GetUpgradeCost(durabilityLevel);

        if (handlingLevel < 3)
            HandlingUpgradeText.text = "Upgrade " + BoatDataObject.GetUpgradeCost(handlingLevel);
    }

    /// <summary>
    /// Draws the state for a boat sold through an in-app purchase. It shows the price, resets the
    /// labels, hides the upgrade buttons and empties the preview bars. SetInfoPanel sets the main
    /// bars afterwards.
    /// </summary>
    void BoatIAP()
    {
        ButtonSelect.SetActive(false);
        ButtonBuy.SetActive(false);
        ButtonIAP.SetActive(true);
        IAPText.text = currentBoat.IAPPrice.ToString();

        SpeedText.text = "Speed";
        DurabilityText.text = "Durability";
        HandlingText.text = "Handling";

        speedUpgradeButton.SetActive(false);
        durabilityUpgradeButton.SetActive(false);
        handlingUpgradeButton.SetActive(false);

        speedUpgradeSlider.fillAmount = 0;
        durabilityUpgradeSlider.fillAmount = 0;
        handlingUpgradeSlider.fillAmount = 0;
    }

    void BoatNotOwned()
    {
        ButtonSelect.SetActive(false);
        ButtonBuy.SetActive(true);
        ButtonIAP.SetActive(false);
        // Same layout as the IAP state, but priced in in-game cash through the unlock button.
        BuyText.text = "Unlock " + currentBoat.Price.ToString();

        SpeedText.text = "Speed";
        DurabilityText.text = "Durability";
        HandlingText.text = "Handling";

        speedUpgradeButton.SetActive(false);
        durabilityUpgradeButton.SetActive(false);
        handlingUpgradeButton.SetActive(false);

        speedUpgradeSlider.fillAmount = 0;
        durabilityUpgradeSlider.fillAmount = 0;
        handlingUpgradeSlider.fillAmount = 0;
    }

    /// <summary>
    /// Buying an owned boat does nothing. If cash is short, nothing changes either.
    /// </summary>
    public void PurchaseBoat()
    {
        if (PlayerPrefs.GetInt(currentBoat.BoatName, 0) == 1)
            return;

        int boatPrice = currentBoat.Price;
        if (Player_Cash >= boatPrice)
        {
            FirebaseManager.Instance.SpendCash("boat_purchase", boatPrice);

            Player_Cash -= boatPrice;
            PlayerPrefs.SetInt(currentBoat.BoatName, 1);
            EventManager.CashUpdated();
            OnSelectBoat();

            // The analytics screen event is sent only while some network is reachable.
            if (Application.internetReachability != NetworkReachability.NotReachable)
                GoogleAnalyticsV4.instance.LogScreen(currentBoat.BoatName + " tube unlocked");
        }
    }

    public void OnSelectBoat()
    {
        //select this boat for the player
        PlayerPrefs.SetString("CurrentBoatSelection", currentBoat.BoatName);

        // Redraws the owned state, so the "Selected" label and the upgrade controls reflect the
        // new choice.
        BoatOwned();
    }

    /// <summary>
    /// If no PurchasingScript exists in the scene, the tap does nothing.
    /// </summary>
    public void OnPurchaseIAP()
    {
        PurchasingScript purchasingScript = FindObjectOfType<PurchasingScript>();
        if (purchasingScript != null)
        {
            purchasingScript.BuyIAPBoat(currentBoat.BoatName, OnIAPPurchaseComplete);
        }
    }

    /// <summary>
    /// Checks the saved owned flag instead of assuming success. The boat is selected and redrawn
    /// only if the flag reads 1 when the callback runs. Otherwise the panel stays as it was.
    /// </summary>
    void OnIAPPurchaseComplete()
    {
        if (PlayerPrefs.GetInt(currentBoat.BoatName, 0) == 1)
        {
            OnSelectBoat();
        }
    }
}
