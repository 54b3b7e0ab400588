/*
 * Grants the rewards for shop purchases, diamond exchanges and rewarded videos. It does this by
 * writing PlayerPrefs keys and calling the GameManager, UIParticleHandler, AudioManager,
 * SkinsHandler and VideoAdHandler singletons, and many grants also log a Firebase Analytics event.
 * The class keeps no state of its own beyond its static Instance. Boat and character unlocks pass
 * the skin index through the "UnlockWithIAPID" key rather than the method argument, so that key
 * must be written before BoughtBoat or BoughtCharacter runs. Diamond purchases check and deduct
 * diamonds before calling the matching gold grant.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Firebase.Analytics;

public class ShopHandler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach this component as ShopHandler.Instance; if several
    /// instances exist, the last one to wake wins.
    /// </summary>
    public static ShopHandler Instance;

    public GameObject Tab_1;
    public GameObject Tab_2;

    void Awake()
    {
        Instance = this;
    }

    //CURRENCY

    public void Cash_pack1()
    {
        // Any scene whose name contains "MainMenu" takes this branch, which adds the amount
        // straight to the saved "Cash" key (a missing key reads as 0) and shows no particles and
        // plays no sound. Other scenes add the gold through GameManager.AddGold and play the coin
        // burst and the purchase sound.
        if (Application.loadedLevelName.Contains("MainMenu"))
        {
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 50);
        }
        else 
        { 
            GameManager.Instance.AddGold(50);
            // Random.Range with integer bounds excludes the maximum, so 10 to 14 coin particles
            // fly from the settings menu's position toward the gold display.
            UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, Random.Range(10, 15), UIHandler.Instance.MENU_Settings.GetComponent<RectTransform>().position, GameManager.Instance.UI_Gold);
            AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        }
    }
    /// <summary>
    /// Same flow as Cash_pack1 with 120; packs 3 to 7 add 200, 350, 750, 2000 and 5000.
    /// </summary>
    public void Cash_pack2()
    {
        if (Application.loadedLevelName.Contains("MainMenu"))
        {
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 120);
        }
        else 
        {
            GameManager.Instance.AddGold(120);
            UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, Random.Range(10, 15), UIHandler.Instance.MENU_Settings.GetComponent<RectTransform>().position, GameManager.Instance.UI_Gold);
            AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        }
    }
    public void Cash_pack3()
    {
        if (Application.loadedLevelName.Contains("MainMenu"))
        {
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 200);
        }
        else 
        {
            GameManager.Instance.AddGold(200);
            UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, Random.Range(10, 15), UIHandler.Instance.MENU_Settings.GetComponent<RectTransform>().position, GameManager.Instance.UI_Gold);
            AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        }
    }
    public void Cash_pack4()
    {
        if (Application.loadedLevelName.Contains("MainMenu"))
        {
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 350);
        }
        else 
        {
            GameManager.Instance.AddGold(350);
            UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, Random.Range(10, 15), UIHandler.Instance.MENU_Settings.GetComponent<RectTransform>().position, GameManager.Instance.UI_Gold);
            AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        }
    }
    public void Cash_pack5()
    {
        if (Application.loadedLevelName.Contains("MainMenu"))
        {
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 750);
        }
        else 
        {
            GameManager.Instance.AddGold(750);
            UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, Random.Range(10, 15), UIHandler.Instance.MENU_Settings.GetComponent<RectTransform>().position, GameManager.Instance.UI_Gold);
            AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        }
    }
    public void Cash_pack6()
    {
        if (Application.loadedLevelName.Contains("MainMenu"))
        {
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 2000);
        }
        else 
        {
            GameManager.Instance.AddGold(2000);
            UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, Random.Range(10, 15), UIHandler.Instance.MENU_Settings.GetComponent<RectTransform>().position, GameManager.Instance.UI_Gold);
            AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        }
    }
    public void Cash_pack7()
    {
        if (Application.loadedLevelName.Contains("MainMenu"))
        {
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 5000);
        }
        else 
        {
            GameManager.Instance.AddGold(5000);
            UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, Random.Range(10, 15), UIHandler.Instance.MENU_Settings.GetComponent<RectTransform>().position, GameManager.Instance.UI_Gold);
            AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        }
    }

    // CLASSIC SHOP

    public void Boat1()
    {
        // Sets the boat unlock flags for indexes 0 to 5 in the same "BoatUnlocked_" keys that
        // SkinButton reads.
        PlayerPrefs.SetInt("BoatUnlocked_" + 0, 1);
        PlayerPrefs.SetInt("BoatUnlocked_" + 1, 1);
        PlayerPrefs.SetInt("BoatUnlocked_" + 2, 1);
        PlayerPrefs.SetInt("BoatUnlocked_" + 3, 1);
        PlayerPrefs.SetInt("BoatUnlocked_" + 4, 1);
        PlayerPrefs.SetInt("BoatUnlocked_" + 5, 1);

        Debug.Log("Unlocked all123");


        // BoughtBoat unlocks the skin named by "UnlockWithIAPID", not by its argument, so each
        // call is preceded by writing that key; the ID only labels the analytics event. After this
        // run the key is left at 7.
        PlayerPrefs.SetInt("UnlockWithIAPID", 0);
        BoughtBoat(0);
        PlayerPrefs.SetInt("UnlockWithIAPID", 1);
        BoughtBoat(1);
        PlayerPrefs.SetInt("UnlockWithIAPID", 2);
        BoughtBoat(2);
        PlayerPrefs.SetInt("UnlockWithIAPID", 3);
        BoughtBoat(3);
        PlayerPrefs.SetInt("UnlockWithIAPID", 4);
        BoughtBoat(4);
        PlayerPrefs.SetInt("UnlockWithIAPID", 5);
        BoughtBoat(5);
        PlayerPrefs.SetInt("UnlockWithIAPID", 6);
        BoughtBoat(6);
        PlayerPrefs.SetInt("UnlockWithIAPID", 7);
        BoughtBoat(7);

        Debug.Log("Unlocked all");
        // Save flushes PlayerPrefs to disk at once; the purchase sound plays only here because
        // BoughtBoat plays none, so eight unlocks give one sound.
        PlayerPrefs.Save();

        AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
    }

    public void SpecialSale4()
    {
        // Sets four flags and adds 5000 gold, with no particles, sound or analytics event.
        PlayerPrefs.SetInt("Purchasing", 1);
        PlayerPrefs.SetInt("isAdsoff", 1);
        PlayerPrefs.SetInt("JetSki", 1);
        PlayerPrefs.SetInt("SlimeBoat", 1);
        GameManager.Instance.AddGold(5000);
    }

    /// <summary>
    /// Grants 500 gold with the coin burst, the purchase sound and a "Shop" analytics event; the
    /// three gold packs below follow the same pattern with 50, 250 and 500.
    /// </summary>
    public void BoughtSpecialOffer_1()
    {
        GameManager.Instance.AddGold(500);
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, Random.Range(10, 15), UIHandler.Instance.MENU_Settings.GetComponent<RectTransform>().position, GameManager.Instance.UI_Gold);
        AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        FirebaseAnalytics.LogEvent("Shop", new Parameter("IAP", "specialoffer 1, 500 gold"));
    }

    public void BoughtGoldPack_1()
    {
        GameManager.Instance.AddGold(50);
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, Random.Range(10, 15), UIHandler.Instance.MENU_Settings.GetComponent<RectTransform>().position, GameManager.Instance.UI_Gold);
        AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        FirebaseAnalytics.LogEvent("Shop", new Parameter("IAP", "goldpack 1, 50 gold"));
    }
    public void BoughtGoldPack_2()
    {
        GameManager.Instance.AddGold(250);
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, Random.Range(10, 15), UIHandler.Instance.MENU_Settings.GetComponent<RectTransform>().position, GameManager.Instance.UI_Gold);
        AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        FirebaseAnalytics.LogEvent("Shop", new Parameter("IAP", "goldpack 2, 250 gold"));
    }
    public void BoughtGoldPack_3()
    {
        GameManager.Instance.AddGold(500);
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, Random.Range(10, 15), UIHandler.Instance.MENU_Settings.GetComponent<RectTransform>().position, GameManager.Instance.UI_Gold);
        AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        FirebaseAnalytics.LogEvent("Shop", new Parameter("IAP", "goldpack 3, 500 gold"));
    }

    // NEW SHOP

    public void BoughtCharacter(int ID)
    {
        // Star bursts pass null as the last argument, where the coin bursts pass the gold display.
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Star, Random.Range(10, 15), UIHandler.Instance.MENU_Settings.GetComponent<RectTransform>().position, null);
        AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        // The ID goes only into the analytics event; the skin unlocked is the one stored in
        // "UnlockWithIAPID", which the caller must set first.
        FirebaseAnalytics.LogEvent("Shop", new Parameter("IAP", "character " + ID));
        SkinsHandler.Instance.UnlockSkin(PlayerPrefs.GetInt("UnlockWithIAPID"));
    }
    public void BoughtBoat(int ID)
    {
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Star, Random.Range(10, 15), UIHandler.Instance.MENU_Settings.GetComponent<RectTransform>().position, null);
        FirebaseAnalytics.LogEvent("Shop", new Parameter("iap", "boat " + ID));
        SkinsHandler.Instance.UnlockSkin(PlayerPrefs.GetInt("UnlockWithIAPID"));
    }

    public void BoughtNoAds()
    {
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Star, Random.Range(10, 15), UIHandler.Instance.MENU_Settings.GetComponent<RectTransform>().position, null);
        AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        FirebaseAnalytics.LogEvent("shop", new Parameter("IAP", "no ads"));
        // Sets the same "NoAdsUnlocked" flag that StarterPack also sets.
        PlayerPrefs.SetInt("NoAdsUnlocked", 1);
    }

    public void UnloackAllWaterpark()
    {
        // Unlocks indexes 0 to 8 of both the "BoatUnlocked_" and "CharacterUnlocked_" key
        // families, which SkinButton reads. It does not save or reload.
        FirebaseAnalytics.LogEvent("shop", new Parameter("IAP", "unlock_all_waterpark"));
        PlayerPrefs.SetInt("BoatUnlocked_" + 0, 1);
        PlayerPrefs.SetInt("BoatUnlocked_" + 1, 1);
        PlayerPrefs.SetInt("BoatUnlocked_" + 2, 1);
        PlayerPrefs.SetInt("BoatUnlocked_" + 3, 1);
        PlayerPrefs.SetInt("BoatUnlocked_" + 4, 1);
        PlayerPrefs.SetInt("BoatUnlocked_" + 5, 1);
        PlayerPrefs.SetInt("BoatUnlocked_" + 6, 1);
        PlayerPrefs.SetInt("BoatUnlocked_" + 7, 1);
        PlayerPrefs.SetInt("BoatUnlocked_" + 8, 1);
        PlayerPrefs.SetInt("CharacterUnlocked_" + 0, 1);
        PlayerPrefs.SetInt("CharacterUnlocked_" + 1, 1);
        PlayerPrefs.SetInt("CharacterUnlocked_" + 2, 1);
        PlayerPrefs.SetInt("CharacterUnlocked_" + 3, 1);
        PlayerPrefs.SetInt("CharacterUnlocked_" + 4, 1);
        PlayerPrefs.SetInt("CharacterUnlocked_" + 5, 1);
        PlayerPrefs.SetInt("CharacterUnlocked_" + 6, 1);
        PlayerPrefs.SetInt("CharacterUnlocked_" + 7, 1);
        PlayerPrefs.SetInt("CharacterUnlocked_" + 8, 1);

    }

    public void UnloackAllOnline()
    {
        FirebaseAnalytics.LogEvent("shop", new Parameter("IAP", "unlock_all_online"));
        // Writes a different key family from the waterpark unlock: "UnlockedBoat_" 0 to 9 and
        // "UnlockedCaptain_" 0 to 5.
        PlayerPrefs.SetInt("UnlockedBoat_" + 0, 1);
        PlayerPrefs.SetInt("UnlockedBoat_" + 1, 1);
        PlayerPrefs.SetInt("UnlockedBoat_" + 2, 1);
        PlayerPrefs.SetInt("UnlockedBoat_" + 3, 1);
        PlayerPrefs.SetInt("UnlockedBoat_" + 4, 1);
        PlayerPrefs.SetInt("UnlockedBoat_" + 5, 1);
        PlayerPrefs.SetInt("UnlockedBoat_" + 6, 1);
        PlayerPrefs.SetInt("UnlockedBoat_" + 7, 1);
        PlayerPrefs.SetInt("UnlockedBoat_" + 8, 1);
        PlayerPrefs.SetInt("UnlockedBoat_" + 9, 1);

        PlayerPrefs.SetInt("UnlockedCaptain_" + 0, 1);
        PlayerPrefs.SetInt("UnlockedCaptain_" + 1, 1);
        PlayerPrefs.SetInt("UnlockedCaptain_" + 2, 1);
        PlayerPrefs.SetInt("UnlockedCaptain_" + 3, 1);
        PlayerPrefs.SetInt("UnlockedCaptain_" + 4, 1);
        PlayerPrefs.SetInt("UnlockedCaptain_" + 5, 1);


        // Saves before reloading the current scene, so the flags are on disk when the scene's
        // objects are recreated and run their setup again.
        PlayerPrefs.Save();
        Application.LoadLevel(Application.loadedLevelName);
    }


    // BUBBLES

    public void BubblesPack1()
    {
        Debug.Log("KOOPT BUBBEL 1");
        // "Bubbles" is a plain read, add and write; a missing key reads as 0, so a first 20-bubble
        // pack leaves 20. The other packs add 50, 125, 225 and 350.
        PlayerPrefs.SetInt("Bubbles", PlayerPrefs.GetInt("Bubbles") + 20);
    }
    public void BubblesPack2()
    {
        PlayerPrefs.SetInt("Bubbles", PlayerPrefs.GetInt("Bubbles") + 50);
    }
    public void BubblesPack3()
    {
        PlayerPrefs.SetInt("Bubbles", PlayerPrefs.GetInt("Bubbles") + 125);
    }
    public void BubblesPack4()
    {
        PlayerPrefs.SetInt("Bubbles", PlayerPrefs.GetInt("Bubbles") + 225);
    }
    public void BubblesPack5()
    {
        PlayerPrefs.SetInt("Bubbles", PlayerPrefs.GetInt("Bubbles") + 350);
    }

    public void SpecialOffer5()
    {
        Debug.Log("Ja WERKT WEL!");
        // Adds 50 bubbles and sets "UnlockedBoat_4", a key that UnloackAllOnline also sets.
        PlayerPrefs.SetInt("Bubbles", PlayerPrefs.GetInt("Bubbles") + 50);
        PlayerPrefs.SetInt("UnlockedBoat_" + 4, 1);
        FirebaseAnalytics.LogEvent("shop", new Parameter("IAP", "special_pack5"));

    }

    public void BuyGoldPack_1()
    {
        // Diamonds are checked and deducted before the grant. With 10 diamonds, BuyGoldPack_2
        // leaves 0 and adds 250 gold; with 9, only the not-enough-currency sound plays.
        if (GameManager.Instance.Diamond >= 1)
        {
            // Deducts by passing a negative amount to AddDiamond.
            GameManager.Instance.AddDiamond(-1);
            BoughtGoldPack_1();
        }
        else
        {
            AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_NotEnoughCurrency);
        }
    }
    public void BuyGoldPack_2()
    {
        if (GameManager.Instance.Diamond >= 10)
        {
            GameManager.Instance.AddDiamond(-10);
            BoughtGoldPack_2();
        }
        else
        {
            AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_NotEnoughCurrency);
        }
    }

    public void StarterPack()
    {
        // Uses index 3 in "CharacterUnlocked_" and "BoatUnlocked_", which SkinButton reads for a
        // button whose name ends in 4.
        PlayerPrefs.SetInt("Bubbles", PlayerPrefs.GetInt("Bubbles") + 200);
        PlayerPrefs.SetInt("NoAdsUnlocked", 1);
        PlayerPrefs.SetInt("CharacterUnlocked_3", 1);
        PlayerPrefs.SetInt("BoatUnlocked_3", 1);
        FirebaseAnalytics.LogEvent("shop", new Parameter("IAP", "starter_pack"));
    }

    /// <summary>
    /// Passed as the failure callback of every rewarded video, so a failed video grants nothing.
    /// </summary>
    void RewardVideoFail()
    {

    }
    public void WatchVideoForOneDiamond()
    {
        // The reward is granted only in the completion callback handed to ShowRewardVideo.
        VideoAdHandler.Instance.ShowRewardVideo(WatchVideoForOneDiamondCompleted, RewardVideoFail);
    }
    public void WatchVideoForGold()
    {
        VideoAdHandler.Instance.ShowRewardVideo(WatchVideoForGoldCompleted, RewardVideoFail);
    }
    public void WatchVideoForExtraGold()
    {
        VideoAdHandler.Instance.ShowRewardVideo(WatchVideoForExtraGoldCompleted, RewardVideoFail);
    }

    public void WatchVideoForOneDiamondCompleted()
    {
        // The rewards are 1 diamond here and 10 and 15 gold below. Each comes with particles aimed
        // at its display, an "Ads" analytics event and the coin sound.
        GameManager.Instance.AddDiamond(1);
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Diamond, Random.Range(10, 15), UIHandler.Instance.MENU_Settings.GetComponent<RectTransform>().position, GameManager.Instance.UI_Diamond);
        FirebaseAnalytics.LogEvent("Ads", new Parameter("Reward_video", "1 free diamond"));
        AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_GetCoins);

    }
    public void WatchVideoForGoldCompleted()
    {
        GameManager.Instance.AddGold(10);
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, Random.Range(10, 15), UIHandler.Instance.MENU_Settings.GetComponent<RectTransform>().position, GameManager.Instance.UI_Gold);
        FirebaseAnalytics.LogEvent("Ads", new Parameter("Reward_video", "10 free gold"));
        AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_GetCoins);
    }
    public void WatchVideoForExtraGoldCompleted()
    {
        GameManager.Instance.AddGold(15);
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, Random.Range(10, 15), UIHandler.Instance.MENU_Settings.GetComponent<RectTransform>().position, GameManager.Instance.UI_Gold);
        FirebaseAnalytics.LogEvent("Ads", new Parameter("Reward_video", "15 free gold"));
        AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_GetCoins);
    }

    public void SwitchTab(int tab)
    {

    }
}
