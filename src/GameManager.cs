/*
 * Keeps the player's gold and diamond counts, stored in PlayerPrefs, and moves the player between
 * walking and riding a water slide. PrepareRaceSlide picks a race slide and opens the boat menu.
 * EnterSlide then runs StartSlide, which fades the screen, may show an interstitial, attaches the
 * player to the slide's first carriage in the pose set by SelectSlidePosition, and sets
 * CurrentSlide. While CurrentSlide is set, Update raises the slide's speed each frame. FinishSlide
 * undoes the attachment and clears CurrentSlide. The pose has to be chosen before EnterSlide,
 * because StartSlide reads it only when the player is attached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public enum SlidePositions { Sitting, Lying, None };

    /// <summary>
    /// Assigned in Awake; FinishSlide, PrepareRaceSlide and other scripts reach the manager through
    /// it.
    /// </summary>
    public static      GameManager Instance;
    public             bool        Paused;
    public             bool        IsRacing;
    public             Transform   WaterSpawn;
    /// <summary>
    /// SelectedSlide is the slide the next StartSlide enters. CurrentSlide is non-null only during
    /// a ride, and Update and FinishSlide both depend on that.
    /// </summary>
    public             MegaTrainFollow SelectedSlide;
    public             MegaTrainFollow CurrentSlide;
    /// <summary>
    /// Set by SelectSlidePosition; with None, StartSlide leaves the player's local position and
    /// rotation as they were after parenting.
    /// </summary>
    [HideInInspector]  public SlidePositions CurrentSlidePosition;

    public GameObject[] RaceSlides;

    public int Gold;
    public int Diamond;
    public Text Txt_Gold;
    public Transform UI_Gold;
    public Text Txt_Diamond;
    public Transform UI_Diamond;

    /// <summary>
    /// Holds the amount passed to the most recent AddGold or AddDiamond call, including a spending
    /// amount; the Double reward methods reuse it.
    /// </summary>
    [HideInInspector]  public int LastGainedGold;
    [HideInInspector]  public int LastGainedDiamond;

    /// <summary>
    /// Player height at the previous ridden frame; Update compares against it to measure the drop.
    /// </summary>
    private float OldPlayerY;

    private void Awake()
    {
        Instance = this;
        // Copies older purchase keys into the current ones before anything reads them.
        IAP_PreviousGame();
        Gold    = PlayerPrefs.GetInt("Cash", 0);
        Diamond = PlayerPrefs.GetInt("Diamond", 0);

        // Both Text fields must be assigned, or Awake stops here with a null reference.
        Txt_Gold.text = Gold.ToString();
        Txt_Diamond.text = Diamond.ToString();
    }

    private void Start()
    {
        DisableRaceSlides();
    }

    public void IAP_PreviousGame()
    {
        // GetInt returns 0 for a missing key, so players without the older keys are unaffected.
        if (PlayerPrefs.GetInt("SlimeBoat") == 1)
        {
            Debug.Log("Slime boat purchased in previous game.");
            PlayerPrefs.SetInt("BoatUnlocked_7", 1);
        }

        if (PlayerPrefs.GetInt("isAdsoff") == 1)
        {
            Debug.Log("No ads purchased in previous game.");
            PlayerPrefs.SetInt("NoAdsUnlocked", 1);
        }
    }

    private void Update()
    {
        if (Paused)
            return;

        if (CurrentSlide != null)
        {
            // Each frame adds min(|drop|, 0.1) + deltaTime/5 to the speed, capped at 10. Example:
            // a 0.3 drop in one frame at 60 fps adds 0.1 + 0.0033. A flat track adds about 0.2 per
            // second, so speed climbs from 1 to 10 in roughly 45 s. The first frame of a ride
            // compares against the height kept from earlier, but the clamp keeps that step to 0.1.
            float CurPlayerY = PlayerController.Instance.Tr.position.y;
            float PlayerYDif = OldPlayerY - CurPlayerY;
            PlayerYDif = Mathf.Abs(PlayerYDif);
            if (PlayerYDif > 0.1f)
                PlayerYDif = 0.1f;

            CurrentSlide.speed += PlayerYDif + Time.deltaTime / 5.0f;
            if (CurrentSlide.speed > 10.0f)
                CurrentSlide.speed = 10.0f;

            OldPlayerY = CurPlayerY;
        }
    }

    public void DisableRaceSlides()
    {
        // Every element of RaceSlides must be assigned, or this loop throws.
        for (int i = 0; i < RaceSlides.Length; i++)
        {
            RaceSlides[i].SetActive(false);
        }
    }

    public void FinishSlide()
    {
        if (CurrentSlide != null)
        {
            // Cleared first, so Update stops ramping and any repeated FinishSlide call does
            // nothing.
            CurrentSlide = null;
            Debug.Log("Finish Slide");

            PlayerController.Instance.Rb.isKinematic = false;

            PlayerController.Instance.SlideObjects.SetActive(false);

            PlayerController.Instance.CanMove = true;

            PlayerController.Instance.Tr.parent = null;
            CameraMovement.Instance.enabled     = true;
            SmoothFollow.Instance.enabled       = false;

            AudioManager.Instance.WaterSplashLoop(false);

            UIHandler.Instance.SetControls(true);

            UIHandler.Instance.SetRaceControls(false);

            TutorialHandler.Instance.NextTutorialStage(TutorialHandler.TutorialStates.FinishSlide);
            TutorialHandler.Instance.NextTutorialStage(TutorialHandler.TutorialStates.FinishRaceSlide);

            // Counts finished slides, storing 1, 2, then back to 0 on the third.
            PlayerPrefs.SetInt("RateNowInt", PlayerPrefs.GetInt("RateNowInt") + 1);
            if (PlayerPrefs.GetInt("RateNowInt") >= 3)
            {
                PlayerPrefs.SetInt("RateNowInt", 0);
            }

            // The results menu is skipped during the tutorial.
            if (TutorialHandler.Instance.Tutorial == false)
            {
                UIHandler.Instance.ShowSlideFinishedMenu();
            }
        }
    }

    public void PrepareRaceSlide(int iD)
    {
        // Passes true so inactive children are searched; race slides are deactivated in Start.
        Instance.SelectedSlide = RaceSlides[iD].transform.GetComponentInChildren<MegaTrainFollow>(true);
        Instance.IsRacing      = true;

        TutorialHandler.Instance.NextTutorialStage(TutorialHandler.TutorialStates.SelectRace);

        // And Show the "Choose your boat" window
        UIHandler.Instance.ShowMenuChooseBoat();
    }

    public void EnterSlide()
    {
        StartCoroutine(StartSlide());
    }

    public IEnumerator StartSlide()
    {
        // Waits one frame at a time until the fader reports fade-in done, so the player moves
        // while the screen is covered.
        ScreenFader Sf = FindObjectOfType<ScreenFader>();
        Sf.StartFadeIn();
        while (Sf.FadingInDone == false)
            yield return null;


        //**********************
        //* Slide Interstitial *  (Entering A Slide)
        //**********************
        if (IsRacing == true)
        {
            ShowAdvertisement();
        }
        else
        {
            // Normal slides show an interstitial on every second entry: the counter goes 1 (no
            // ad), then 2 (reset to 0 and show). Race entries call ShowAdvertisement each time,
            // and it can still skip.
            PlayerPrefs.SetInt("NormalSlideAds", PlayerPrefs.GetInt("NormalSlideAds") + 1);
            if (PlayerPrefs.GetInt("NormalSlideAds") >= 2)
            {
                PlayerPrefs.SetInt("NormalSlideAds", 0);
                ShowAdvertisement();
            }
        }

        UIHandler.Instance.SetControls(false);

        // Activate the sliderace if needed
        if (IsRacing == true)
        {
            // All race slides are turned off first, so only the chosen slide's parent object ends
            // up active.
            DisableRaceSlides();
            SelectedSlide.transform.parent.gameObject.SetActive(true);
            UIHandler.Instance.SetRaceControls(true);
        }

        // Kinematic so physics does not pull the player off the carriage it is parented to.
        PlayerController.Instance.Rb.isKinematic = true;

        PlayerController.Instance.SlideObjects.SetActive(true);

        PlayerController.Instance.CanMove = false;

        // The player rides as a child of the first carriage. Lying sits further back (-0.85
        // against -0.5) and tilts -90 on X instead of -45.
        PlayerController.Instance.Tr.parent = SelectedSlide.carriages[0].carriage.transform;
        if (CurrentSlidePosition == SlidePositions.Sitting)
        {
            PlayerController.Instance.Tr.localPosition    = new Vector3(-0.5f, 0.0f, 0.0f);
            PlayerController.Instance.Tr.localEulerAngles = new Vector3(-45.0f, -90.0f, 180.0f);
        }

        if (CurrentSlidePosition == SlidePositions.Lying)
        {
            PlayerController.Instance.Tr.localPosition    = new Vector3(-0.85f, 0.0f, 0.0f);
            PlayerController.Instance.Tr.localEulerAngles = new Vector3(-90.0f, -90.0f, 180.0f);
        }

        PlayerController.Instance.CharacterAnimator.SetTrigger("Slide");

        // The slide restarts at distance 0 and speed 1 before it becomes CurrentSlide, so Update
        // ramps from 1. The same object must carry a Slide component.
        SelectedSlide.enabled   = true;
        SelectedSlide.distance  = 0.0f;
        SelectedSlide.speed     = 1f;
        CurrentSlide            = SelectedSlide;
        CurrentSlide.GetComponent<Slide>().ResetSlide();

        AudioManager.Instance.WaterSplashLoop(true);

        // StartSlide and FinishSlide toggle these two camera scripts in opposite directions.
        CameraMovement.Instance.enabled   = false;
        SmoothFollow.Instance.enabled = true;

        // Keeps the screen covered for one second before fading back out.
        yield return new WaitForSeconds(1.0f);

        Sf.StartFadeOut();

        // Logs the lowercased name of the slide's parent object.
        FirebaseAnalytics.LogEvent(
          "gameplay",
          new Parameter("slide", "" + CurrentSlide.transform.parent.name.ToLower()));
    }

    public void SelectSlidePosition(SlidePositions SP)
    {
        CurrentSlidePosition = SP;
    }

    public void AddGold(int Amount)
    {
        if (Amount <= 0)
        {
            // Only spending (zero or negative Amount) reaches this check. Example: Amount -10
            // opens the shop when Cash is below 10.
            if (PlayerPrefs.GetInt("Cash") < -Amount)
            {
                UIHandler.Instance.ShowCoinShop();
                return;
            }
        }

        // A positive amount skips the check. A spending amount that passes it is added as a
        // negative number, so this path cannot take Cash below zero.
        LastGainedGold = Amount;

        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + Amount);

        // Both the balance and the text come from the stored Cash value.
        Txt_Gold.text = PlayerPrefs.GetInt("Cash").ToString();
    }

    public void DoubleGoldReward()
    {
        // Adds the last amount once more, giving twice the original gain in total.
        AddGold(LastGainedGold);
    }

    public void AddDiamond(int Amount)
    {
        // Unlike AddGold, there is no balance check, and the Diamond field is updated before it is
        // stored.
        Diamond += Amount;
        LastGainedDiamond = Amount;
        PlayerPrefs.SetInt("Diamond", Diamond);

        Txt_Diamond.text = Diamond.ToString();
    }

    public void DoubleDiamondReward()
    {
        AddDiamond(LastGainedDiamond);
    }

    public void ShowMoreGames()
    {
        WelbeVel.MoreGames.MoreGamesManager.Instance.Show();
    }

    public void ShowAdvertisement()
    {
        // No interstitials during the tutorial or when no mediation handler exists. The
        // NoAdsUnlocked key, also set by IAP_PreviousGame, turns showing into a logged skip.
        if (TutorialHandler.Instance.Tutorial == true)
            return;

        if (CG_MediationHandler.Instance != null)
        {
            if (PlayerPrefs.GetInt("NoAdsUnlocked") != 1)
            {
                CG_MediationHandler.Instance.ShowInterstitial();
                FirebaseAnalytics.LogEvent(
                "Ads",
                new Parameter("interstitial", "Enter Slide"));

            }
            else
            {
                FirebaseAnalytics.LogEvent(
                    "Ads",
                    new Parameter("interstitial", "no ad shown, player bought no ad iap."));
            }
        }
    }
}
