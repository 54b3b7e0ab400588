/*
 * Other scripts reach these logs through the static Instance rather than a reference, so any call
 * made before this object's Awake finds no instance.
 */
using UnityEngine;
using Firebase.Analytics;

/// <summary>
/// The game's analytics events: each call logs one Firebase event with its arguments as
/// parameters.
/// </summary>
public class FirebaseManager : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites it, so with two managers in a scene the one that woke last receives
    /// every call.
    /// </summary>
    public static FirebaseManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void RewVid(string placement)
    {
        FirebaseAnalytics.LogEvent("rewarded_video", new Parameter("placement", placement));
    }

    public void SpendCash(string item, int amount)
    {
        FirebaseAnalytics.LogEvent("spend_cash", new Parameter("item", item), new Parameter("amount", amount));
    }

    /// <summary>
    /// Shares the item and amount parameter names with spend_cash and adds source as a third.
    /// </summary>
    public void EarnCash(string item, int amount, string source)
    {
        FirebaseAnalytics.LogEvent("earn_cash", new Parameter("item", item), new Parameter("amount", amount), new Parameter("source", source));
    }

    public void Attractions(string attraction)
    {
        FirebaseAnalytics.LogEvent("attractions", new Parameter("attraction", attraction));
    }

    public void TrainOutcome(string outcome)
    {
        // outcome is logged as given; no set of allowed values is checked here.
        FirebaseAnalytics.LogEvent("train_mini_game", new Parameter("outcome", outcome));
    }

    public void OnlineMode(string mode)
    {
        FirebaseAnalytics.LogEvent("online_mode", new Parameter("mode", mode));
    }

    /// <summary>
    /// Logged with no parameters, so each event records only that it happened.
    /// </summary>
    public void SpecialOffer()
    {
        FirebaseAnalytics.LogEvent("special_offer");
    }

    /// <summary>
    /// boat is logged as an integer, not as a name.
    /// </summary>
    public void OnlineBuyBoat(int boat)
    {
        FirebaseAnalytics.LogEvent("online_buy_boat", new Parameter("boat", boat));
    }

    public void OnlineBoatSelection(int boat)
    {
        FirebaseAnalytics.LogEvent("online_boat_selection", new Parameter("boat", boat));
    }

    public void OnlineBuyCaptain(int captain)
    {
        FirebaseAnalytics.LogEvent("online_buy_captain", new Parameter("captain", captain));
    }

    public void OnlineCaptainSelection(int captain)
    {
        FirebaseAnalytics.LogEvent("online_captain_selection", new Parameter("captain", captain));
    }

    public void IapPurchase()
    {
        FirebaseAnalytics.LogEvent("iap_purchase");
    }
}
