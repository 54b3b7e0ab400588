/*
 * Checks skins, menus, settings, the IAP shop, notifications, the offer timer and sharing in the
 * SlideRacing setup that Race builds. Each test starts with TutorialDone set by the constructor,
 * runs Race plus its own lines through Play, and reads PlayerPrefs through Prefs to see what was
 * bought, unlocked or selected. Purchases made inside a script are answered unpaid, while the paid
 * path is reached by passing products from CG_IAP_Controller.m_StoreController to ProcessPurchase
 * directly. Some tests edit Race with string Replace to add objects before its final frame.
 */
using System;
using System.IO;
using System.Linq;
using Area730.Notifications;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class SkinsMenusShopTests : GameTest
{
    /// <summary>
    /// The frame at the end lets the components start; Skins[1] costs 50 gold, Skins[2] unlocks
    /// with a video and Characters[1] is sold through the store as char_male_1.
    /// </summary>
    const string Race = @"
scene SlideRacing
object Cam Camera
tag Cam MainCamera
object Game GameManager TutorialHandler AudioManager AudioSource UIParticleHandler SmoothFollow CameraMovement
object UI UIHandler
object MENU_Settings Image
set UI UIHandler.MENU_Settings MENU_Settings
object PurchaseCash Text
object PurchaseIap Text
set UI UIHandler.MENU_SelectPurchase_cash PurchaseCash
set UI UIHandler.MENU_SelectPurchase_iap PurchaseIap
object Skins SkinsHandler
object Player PlayerController Rigidbody CapsuleCollider
object Fader ScreenFader
object Slides/Slide MegaTrainFollow Slide
set Slides/Slide MegaTrainFollow.carriages[0].carriage Slides/Slide
set Game GameManager.SelectedSlide Slides/Slide
object Boat0
object Boat1
object Boat2
object Char0 Animator
object Char1 Animator
set Skins SkinsHandler.Skins[0].Go Boat0
set Skins SkinsHandler.Skins[1].Go Boat1
set Skins SkinsHandler.Skins[1].GoldPrice 50
set Skins SkinsHandler.Skins[2].Go Boat2
set Skins SkinsHandler.Skins[2].UnlockWithVideo true
set Skins SkinsHandler.Characters[0].Go Char0
set Skins SkinsHandler.Characters[1].Go Char1
set Skins SkinsHandler.Characters[1].IAP_ID char_male_1
object Shop CG_IAP_Shop CG_IAP_Controller ShopHandler
object Ads CG_MediationHandler VideoAdHandler
frames 1
";

    /// <summary>
    /// Reads the int for each key in order; a key never stored reads as 0.
    /// </summary>
    static int[] Prefs(params string[] keys) => keys.Select(k => PlayerPrefs.GetInt(k)).ToArray();

    /// <summary>
    /// xUnit builds a new instance for every test, so each one starts with the tutorial marked
    /// done.
    /// </summary>
    public SkinsMenusShopTests()
    {
        PlayerPrefs.SetInt("TutorialDone", 1);
    }

    [Fact]
    public void AGoldBoatIsBoughtWhenCashCoversItThenSelectedAndRidden()
    {
        // 60 covers the 50-gold Skins[1] and leaves 10.
        PlayerPrefs.SetInt("Cash", 60);
        string log = Play(Race + @"
object MENU_ChooseBoat/Skin2 SkinButton
object Skin2Text Text
set MENU_ChooseBoat/Skin2 SkinButton.SelectUnlockButtonText Skin2Text
call UI UIHandler.ShowMenuChooseBoat
print Skin2Text Text.text
call Skins SkinsHandler.TryUnlockItem 1
print PurchaseCash Text.text
call Skins SkinsHandler.PurchaseWithGoldSelectedItem
call UI UIHandler.ShowMenuChooseBoat
print Skin2Text Text.text
seconds 2
print Boat0");
        // Before buying, the boat button reads Unlock and the cash purchase panel shows the price,
        // 50.
        Assert.Contains("Skin2Text Text.text: Unlock\n1\nHideAllMenus\nPurchaseCash Text.text: 50\n", log);
        // After the purchase the same button reads Select and the rider's Slide animation starts.
        Assert.Contains("Skin2Text Text.text: Select\n[anim] Char0: Slide\n", log);
        Assert.EndsWith("Boat0: inactive\n", log);
        Assert.Equal(new[] { 10, 1, 1 }, Prefs("Cash", "BoatUnlocked_1", "SelectedBoat"));
        // Boat1 is shown and Boat0 hidden after the 2 seconds.
        Assert.True(GameObject.Find("Boat1").activeSelf);
    }

    [Fact]
    public void TooLittleCashPlaysTheNotEnoughSoundAndOpensTheCoinShop()
    {
        PlayerPrefs.SetInt("Cash", 99);
        // SelectSkin 1 is called with no choose menu open.
        string log = Play(Race + "call Skins SkinsHandler.SelectSkin 1\nprint MENU_CoinShop");
        Assert.EndsWith("[sound] Audio_NotEnoughCurrency\nHideAllMenus\nMENU_CoinShop: active\n", log);
        // Nothing is spent or unlocked: cash stays 99 and CharacterUnlocked_1 is never written.
        Assert.Equal(99, PlayerPrefs.GetInt("Cash"));
        Assert.False(PlayerPrefs.HasKey("CharacterUnlocked_1"));
        Play("call Game GameManager.AddGold -60\ncall Game GameManager.DoubleGoldReward");
        // 99 - 60 = 39, so DoubleGoldReward adds nothing in this state.
        Assert.Equal(39, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void AVideoItemRemembersItsIdAndTheRewardUnlocksIt()
    {
        Play(Race + "call UI UIHandler.ShowMenuChooseBoat\ncall Skins SkinsHandler.SelectSkin 2");
        // The video item's index is stored, so the reward, which runs later, knows what to unlock.
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockWithVideoID"));
        Assert.False(PlayerPrefs.HasKey("BoatUnlocked_2"));
        Assert.Contains("[analytics] Ads Reward_video=boat 2", Play("call Skins SkinsHandler.UnlockSkinWithRewardVideo"));
        // The reward call logs its analytics line and selects boat 2.
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedBoat"));
    }

    [Fact]
    public void ACharacterIsAnsweredUnpaidByTheStoreAndBoughtWithGoldBecomesThePlayers()
    {
        // Character 3 is owned and gets its own Animator object below, which must end inactive
        // once character 1 is bought.
        PlayerPrefs.SetInt("CharacterUnlocked_3", 1);
        string log = Play(Race.Replace("frames 1", "object Char3 Animator\nset Skins SkinsHandler.Characters[3].Go Char3\nframes 1") + @"
call UI UIHandler.ShowMenuChooseCharacter
call Skins SkinsHandler.TryUnlockItem 3
call Skins SkinsHandler.TryUnlockItem 1
call Skins SkinsHandler.PurchaseWithIAPSelectedItem
call Game GameManager.AddGold 100
call Skins SkinsHandler.PurchaseWithGoldSelectedItem
print Player PlayerController.CharacterAnimator
print Char0
print Char3");
        Assert.Contains("[purchase] char_male_1 unpaid\nOnPurchaseFailed", log);
        Assert.EndsWith("CharacterAnimator: Char1\nChar0: inactive\nChar3: inactive\n", log);
        // The gold purchase takes the 100 just added, leaves 0 and selects character 1; the
        // earlier store request granted nothing.
        Assert.Equal(new[] { 0, 1, 1 }, Prefs("Cash", "CharacterUnlocked_1", "SelectedCharacter"));
    }

    [Fact]
    public void ALaunchRestoresTheSavedCharacterSilentlyAndTheMainMenuHidesAfterATenthOfASecond()
    {
        // Owned and selected before launch, so start restores character 1.
        PlayerPrefs.SetInt("CharacterUnlocked_1", 1);
        PlayerPrefs.SetInt("SelectedCharacter", 1);
        string log = Play(Race + "print MENU_MainMenu\nprint Player PlayerController.CharacterAnimator\nseconds 0.1\nprint MENU_MainMenu");
        Assert.DoesNotContain("[sound]", log);
        // The restored selection plays no sound, and MENU_MainMenu is visible at first and hidden
        // after 0.1 seconds.
        Assert.EndsWith("MENU_MainMenu: active\nPlayer PlayerController.CharacterAnimator: Char1\nHideAllMenus\nMENU_MainMenu: inactive\n", log);
    }

    [Fact]
    public void TheSpecialOfferShowsOnEverySecondLaunch()
    {
        // On the first run the offer stays hidden; calling ShowSpecialOffer again shows it and
        // leaves the ShowSpecialOffer key at 0.
        Assert.EndsWith("UI_SpecialOffer: inactive\n", Play(Race + "print UI_SpecialOffer"));
        Assert.EndsWith("UI_SpecialOffer: active\n", Play("call UI UIHandler.ShowSpecialOffer\nprint UI_SpecialOffer"));
        Assert.Equal(0, PlayerPrefs.GetInt("ShowSpecialOffer"));
    }

    [Fact]
    public void SettingsStoreMuteAndNotificationsSwapTheButtonsAndPauseUntilClosed()
    {
        string buttons = "";
        // Each settings button gets an Image with two sprites named after it and is wired into
        // SettingsMenu, so the test can read which sprite is shown.
        foreach (string b in new[] { "AudioON", "AudioOFF", "NotificationsYes", "NotificationsNo" })
            buttons += $"object {b} Image SpriteSwap UIScaler\nset {b} SpriteSwap.sprites {b}1;{b}2\nset MENU_Settings SettingsMenu.Btn_{b} {b}\n";
        // Replace swaps the plain settings object for one that also carries SettingsMenu, followed
        // by the button lines.
        string log = Play(Race.Replace("object MENU_Settings Image", "object MENU_Settings Image SettingsMenu\n" + buttons) + @"
call UI UIHandler.ShowSettingsMenu
print Game GameManager.Paused
call MENU_Settings SettingsMenu.MuteAudio true
call Game AudioManager.WaterSplashLoop true
print Audio_Music AudioSource.volume
print Audio_WaterSplashLoop AudioSource.volume
print AudioON Image.sprite
print NotificationsYes Image.sprite
call MENU_Settings SettingsMenu.SetNotifications false
print NotificationsNo Image.sprite
call MENU_Settings SettingsMenu.MuteAudio false
print Audio_Music AudioSource.volume
call UI UIHandler.HideAllMenus
print Player PlayerController.CanMove
print Game GameManager.Paused");
        // Opening settings pauses; muting keeps music and the splash loop at 0 even after the loop
        // starts; unmuting restores music to 0.2; closing all menus unpauses and lets the player
        // move.
        Assert.EndsWith("Paused: true\nAudio_Music AudioSource.volume: 0\nAudio_WaterSplashLoop AudioSource.volume: 0\nAudioON Image.sprite: AudioON1\n"
            + "NotificationsYes Image.sprite: NotificationsYes1\nNotificationsNo Image.sprite: NotificationsNo1\nAudio_Music AudioSource.volume: 0.2\nHideAllMenus\nPlayer PlayerController.CanMove: true\nGame GameManager.Paused: false\n", log);
        Assert.Equal(0, PlayerPrefs.GetInt("MuteAudio"));
        // The default 1 passed here means a 0 can only come from SetNotifications false being
        // stored.
        Assert.Equal(0, PlayerPrefs.GetInt("UseNotifications", 1));
    }

    [Fact]
    public void TheStoreHoldsEveryItemAndBuyingIsAnsweredUnpaid()
    {
        string log = Play(Race + "call Shop CG_IAP_Shop.BuyItem cash1_pack");
        // Every IAP_Items name must be a product the store controller holds.
        Assert.All(Enum.GetNames(typeof(CG_IAP_Shop.IAP_Items)), id => Assert.NotNull(CG_IAP_Controller.m_StoreController.products.WithID(id)));
        Assert.Contains("[purchase] cash1_pack unpaid", log);
        // The unpaid answer writes no Cash key.
        Assert.False(PlayerPrefs.HasKey("Cash"));
    }

    [Fact]
    public void APaidAnswerGrantsWhatGiveRewardMaps()
    {
        // Character 1 is selected and requested from the store first, so its paid answer below has
        // a pending item.
        Play(Race + "call UI UIHandler.ShowMenuChooseCharacter\ncall Skins SkinsHandler.TryUnlockItem 1\ncall Skins SkinsHandler.PurchaseWithIAPSelectedItem");
        var controller = UnityEngine.Object.FindObjectOfType<CG_IAP_Controller>();
        foreach (string id in new[] { "char_male_1", "cash2_pack", "noads_pack", "bubbles1_pack", "starter_pack" })
            controller.ProcessPurchase(new PurchaseEventArgs(CG_IAP_Controller.m_StoreController.products.WithID(id)));
        // The five paid answers together unlock and select character 1, leave 120 cash, turn off
        // ads, give 220 bubbles and unlock character 3 and boat 3.
        Assert.Equal(new[] { 1, 1, 120, 1, 220, 1, 1 }, Prefs("CharacterUnlocked_1", "SelectedCharacter", "Cash", "NoAdsUnlocked", "Bubbles", "CharacterUnlocked_3", "BoatUnlocked_3"));
    }

    [Fact]
    public void GoldPacksTradeDiamondsAndVideosGiveADiamondAndGold()
    {
        // 10 diamonds: pack 2 uses them all, so pack 1 right after fails with the not-enough
        // sound.
        PlayerPrefs.SetInt("Diamond", 10);
        string log = Play(Race + @"
call Shop ShopHandler.BuyGoldPack_2
call Shop ShopHandler.BuyGoldPack_1
call Shop ShopHandler.WatchVideoForOneDiamond
frames 1
call Shop ShopHandler.WatchVideoForGold
frames 1
call Shop ShopHandler.WatchVideoForExtraGold
frames 1");
        Assert.Contains("goldpack 2, 250 gold\n[sound] Audio_NotEnoughCurrency\n", log);
        // Diamond 1 comes from the one-diamond video; 275 cash is pack 2's 250 plus 25 from the
        // two gold videos together.
        Assert.Equal(new[] { 1, 275 }, Prefs("Diamond", "Cash"));
    }

    [Fact]
    public void SmartShopPriceShowsTheStorePriceAndOldPurchasesCarryOver()
    {
        // Keys from the older shop: SlimeBoat and isAdsoff must carry over to BoatUnlocked_7 and
        // NoAdsUnlocked.
        PlayerPrefs.SetInt("SlimeBoat", 1);
        PlayerPrefs.SetInt("isAdsoff", 1);
        // Price starts inactive so its text is filled when it is enabled, after the store price
        // below is set.
        Play(Race + "object Price Text SmartShopPrice\nset Price SmartShopPrice.iAP_Items cash3_pack\ninactive Price\nframes 1");
        CG_IAP_Controller.m_StoreController.products.WithID("cash3_pack").metadata.localizedPrice = 2.99m;
        Assert.EndsWith("Price Text.text: 2.99\n", Play("call Price GameObject.SetActive true\nprint Price Text.text"));
        Assert.Equal(new[] { 1, 1 }, Prefs("BoatUnlocked_7", "NoAdsUnlocked"));
    }

    [Fact]
    public void TheDailyReminderIsScheduledOnEveryPauseAndCancelledOnResume()
    {
        Play("object Notify NotificationsHandler\nframes 1\npause");
        // Pausing schedules exactly one reminder, id 12, about a day ahead; resuming empties the
        // schedule, and pausing again schedules it anew.
        var reminder = Assert.Single(AndroidNotifications.scheduled);
        Assert.Equal(12, reminder.id);
        Assert.InRange(reminder.delay.TotalHours, 23.99, 24);
        Play("resume");
        Assert.Empty(AndroidNotifications.scheduled);
        Play("pause");
        Assert.Single(AndroidNotifications.scheduled);
    }

    [Fact]
    public void NotificationsFollowTheChoiceInTheSettings()
    {
        // With notifications off in the settings, neither pause nor resume logs any scheduling.
        Play("object Notify NotificationsHandler\nobject Settings SettingsMenu\nframes 1\ncall Settings SettingsMenu.SetNotifications false\npause\nresume");
        Assert.DoesNotContain("scheduled", Log.ToString());
        Play("call Settings SettingsMenu.SetNotifications true\npause");
        Assert.Single(AndroidNotifications.scheduled);
    }

    [Fact]
    public void TheOfferTimerCountsDown72HoursFromTheFirstLaunchThenHides()
    {
        // With no stored start time, the countdown shows the full 72 hours.
        Assert.EndsWith("72 Hours remaining\n", Play("object Offer Text BtnTimer\nframes 1\nprint Offer Text.text"));
        PlayerPrefs.SetString("timeSpecialOffer", DateTime.Now.AddHours(-30).ToString());
        // A start 30 hours ago leaves 72 - 30 = 42 hours.
        Assert.EndsWith("42 Hours remaining\n", Play("frames 1\nprint Offer Text.text"));
        PlayerPrefs.SetString("timeSpecialOffer", DateTime.Now.AddHours(-73).ToString());
        // 73 hours is past the 72-hour window, so a new timer hides itself.
        Assert.EndsWith("Late: inactive\n", Play("object Late Text BtnTimer\nframes 1\nprint Late"));
    }

    [Fact]
    public void SharingSavesANumberedPngAndCopiesTheShippedVideo()
    {
        // The file name carries the ScreenshotsTaken count, 0 for the first shot; both files are
        // deleted first so the checks only see files this run wrote.
        string png = Application.persistentDataPath + "/screenshot+0.png", video = Application.persistentDataPath + "/small_1_1.mp4";
        File.Delete(png);
        File.Delete(video);
        string log = Play("object Cam Camera\ntag Cam MainCamera\nobject Share ShareHandler\ncall Share ShareHandler.ShareTextAndImage\ncall Share ShareHandler.ShareTextAndVIdeo\nframes 1");
        // The first four bytes must be the PNG signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
        Assert.Equal(1, PlayerPrefs.GetInt("ScreenshotsTaken"));
        Assert.Contains("[analytics] Social Share=Present with screenshot", log);
        // The copy must equal the video shipped in StreamingAssets byte for byte, and not be
        // empty.
        Assert.Equal(File.ReadAllBytes(Application.streamingAssetsPath + "/small_1_1.mp4"), File.ReadAllBytes(video));
        Assert.NotEmpty(File.ReadAllBytes(video));
    }
}
