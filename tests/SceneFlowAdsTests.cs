/*
 * Drives scripted scenes through GameTest's Play and checks the log it returns for scene loads,
 * sounds, animations, ad and analytics lines and printed object states. Objects made in one Play
 * call stay usable in later calls of the same test, so a test can split its script and assert on
 * what has happened at each point in time. PlayerPrefs are set before a script to pick a branch
 * and read afterwards to check what was stored. The purchase tests call PurchasingScript directly:
 * every Buy call is answered unpaid, and Paid passes a product to ProcessPurchase as a paid answer
 * would.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class SceneFlowAdsTests : GameTest
{
    /// <summary>
    /// Counts the literal occurrences of line in log; Regex.Escape keeps characters such as the
    /// brackets in "[ad] ..." from being read as pattern syntax.
    /// </summary>
    static int Count(string log, string line) { return Regex.Matches(log, Regex.Escape(line)).Count; }

    [Fact]
    public void TutShowsTemp1WhenFrstTimeGame2Is8ElseLoadsTheParkAfterTheLoadingPanel()
    {
        // Value 8 selects the branch where Tut only activates temp1 and the loading panel stays
        // hidden.
        PlayerPrefs.SetInt("frstTimeGame2", 8);
        string log = Play(@"
scene MainMenu
object Loader LoaderMainMenu
object Menu MenuHandler Animation
object Sound SoundManager
object temp1
object Panel
inactive temp1
inactive Panel
set Loader LoaderMainMenu.temp1 temp1
set Menu MenuHandler.Loading_Panel Panel
call Loader LoaderMainMenu.Tut
seconds 3
print temp1
print Panel");
        Assert.EndsWith("temp1: active\nPanel: inactive\n", log);
        // With the key gone, Tut takes the other branch: a click sound, the loading_fill animation
        // and the panel, but no scene change within 1.9 seconds.
        PlayerPrefs.DeleteAll();
        log = Play("call Loader LoaderMainMenu.Tut\nprint Panel\nseconds 1.9");
        Assert.EndsWith("[anim] Menu: loading_fill\n[sound] Button_Click\nPanel: active\n", log);
        // 0.2 more seconds, 2.1 in all, is enough for the park scene to load.
        Assert.EndsWith("[scene] Waterpark2.0\n", Play("seconds 0.2"));
    }

    [Fact]
    public void SplashMenuButtonsAndBackLoadTheirScenesWithClickSounds()
    {
        // 1.9 seconds on the splash scene is too early for a scene load; the next 0.2 seconds
        // bring MainMenu, the first line expected below.
        Assert.DoesNotContain("[scene]", Play("scene splash\nobject Click ButtonCLick\nobject Loader LoaderMainMenu\nseconds 1.9"));
        string log = Play(@"
seconds 0.2
object Btn MainMenuBtn
object Play Button
object More WelbeVel.MoreGames.MoreGamesManager
object GM GameManager
set GM GameManager.CurrentSlide none
object panel
inactive panel
set More WelbeVel.MoreGames.MoreGamesManager.panel panel
frames 1
click Play
call GM GameManager.ShowMoreGames
print panel
call Btn MainMenuBtn.LoadMainMenu
object Done CheckDone
call Done CheckDone.LoadCreator
object Build BuildController
call Build BuildController.MainMenu
object VR Cardboard BackButton
frames 1
key Escape
frames 1
print Click");
        // Expected order: MainMenu from the splash timer, the Play button's click, the more-games
        // ad and its panel, then the scenes loaded by MainMenuBtn, CheckDone and BuildController,
        // and last splash from Escape on the VR back button.
        Assert.EndsWith("[scene] MainMenu\n[sound] click\n[ad] more games shown\npanel: active\n[scene] MainMenu\n[scene] Build\n[scene] MainMenu\n[scene] splash\nClick: active\n", log);
    }

    [Fact]
    public void TutorialManagerConfirmsTheStoredCharacterAfterTheFirstFrame()
    {
        // Index 1 is the stored choice, and Characters[1] is bound to Girl below.
        PlayerPrefs.SetInt("SelectedCharacter", 1);
        string log = Play(@"
object Black Image
tag Black BlackScreen
object Player PlayerManager
object canvas Canvas Animation
set Player PlayerManager.canvas canvas
object Sound SoundManager
object Menu CharacterSelectionMenu
object Boy
object Girl
object Chars CharacterSelection
set Chars CharacterSelection.Characters[0].CharacterObject Boy
set Chars CharacterSelection.Characters[1].CharacterObject Girl
set Chars CharacterSelection.Characters[1].CharacterType GirlDefault
object Tut TutorialManager
print Boy
frames 1
print Info_Text Text.text
print Boy
print Girl");
        // Before the first frame the default Boy is still shown; Contains is used because later
        // lines follow it.
        Assert.Contains("Boy: active\n", log);
        Assert.EndsWith("[anim] canvas: info_anim\nInfo_Text Text.text: Select the yellow boat\nBoy: inactive\nGirl: active\n", log);
    }

    [Fact]
    public void RewardVideoRunsOnCompleteOnceAndRequestsTheNext()
    {
        // Builds the ad objects through a script; the direct calls below then go through
        // VideoAdHandler.Instance.
        Play("object Ads CG_MediationHandler VideoAdHandler\ncall Ads VideoAdHandler.IsRewardedVideoAvailable");
        int done = 0, other = 0;
        var ads = VideoAdHandler.Instance;
        ads.ShowRewardVideo(() => done++, null);
        // A request made without a frame passing has not completed yet, and a video is still
        // reported available.
        Assert.Equal((0, true), (done, ads.IsRewardedVideoAvailable()));
        ads.ShowRewardVideo(() => done++, null);
        Engine.Frame();
        ads.ShowRewardVideo(() => other++, null);
        Engine.Frame();
        // Three requests give done 1 and other 1 while the log counts two showings, so the two
        // requests made before the first frame end in a single showing and a single completion;
        // another video is available afterwards.
        Assert.Equal((1, 1, true), (done, other, ads.IsRewardedVideoAvailable()));
        Assert.Equal(2, Count(Log.ToString(), "[ad] rewarded video shown"));
    }

    [Fact]
    public void SpaceShowsAVideoAndTheStatusReadsComplete()
    {
        // The first Space press goes to Test; the second pass disables it and enables
        // TestCode_RequestVideoReward, kept inactive until then, so the same key runs through the
        // other component.
        string log = Play(@"
object Ads CG_MediationHandler VideoAdHandler
object T Test
object Text2 Text
object T2 TestCode_RequestVideoReward
set T2 TestCode_RequestVideoReward.RewardVideoText Text2
inactive T2
frames 1
print RewardVideoText Text.text
key Space
frames 3
print RewardVideoText Text.text
call T GameObject.SetActive false
call T2 GameObject.SetActive true
key Space
frames 3
print Text2 Text.text");
        Assert.Contains("Text.text: Reward video status: \n", log);
        // One completed status per Space press, one from each component.
        Assert.Equal(2, Count(log, "Text.text: Reward video status: ONCOMPLETE Reward has been given!"));
    }

    [Fact]
    public void ShowAdvertisementSkipsTheTutorialAndHonoursNoAds()
    {
        const string show = "\ncall GM GameManager.ShowAdvertisement";
        // A TutorialHandler with its tutorial running keeps ShowAdvertisement from showing any ad.
        string log = Play("object Ads CG_MediationHandler\nobject GM GameManager\nset GM GameManager.CurrentSlide none\nobject Tut TutorialHandler\nframes 1" + show);
        Assert.DoesNotContain("[ad]", log);
        // With the tutorial off, the interstitial is shown and logged to analytics under Enter
        // Slide.
        Assert.Contains("[ad] interstitial shown\n[analytics] Ads interstitial=Enter Slide", Play("set Tut TutorialHandler.Tutorial false" + show));
        PlayerPrefs.SetInt("NoAdsUnlocked", 1);
        log = Play(show);
        // NoAdsUnlocked 1 still logs the Enter Slide attempt, but the analytics value reports that
        // no ad was shown.
        Assert.EndsWith("Enter Slide\n[analytics] Ads interstitial=no ad shown, player bought no ad iap.\n", log);
    }

    // ---- in-app purchases ----

    const string Shop = @"
object Shop PurchasingScript
set Shop PurchasingScript.playerManager none
object Ads CG_MediationHandler VideoAdHandler FirebaseManager GoogleAnalyticsV4
frames 1";

    /// <summary>
    /// Looks the PurchasingScript up in the current scene on each access, so it follows whichever
    /// instance the Shop script created.
    /// </summary>
    static PurchasingScript Store { get { return UnityEngine.Object.FindObjectOfType<PurchasingScript>(); } }

    static void Paid(string id)
    {
        // Passes ProcessPurchase a non-consumable product whose id and store id are both id.
        Store.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(id, id, ProductType.NonConsumable))));
    }

    [Fact]
    public void EveryBuyIsAnsweredUnpaidAndGrantsNothing()
    {
        // Cash 10 is the only stored value, so the final check proves that no Buy call wrote any
        // key.
        PlayerPrefs.SetInt("Cash", 10);
        Play(Shop);
        // Reflection picks every public parameterless method whose name starts with Buy, so new
        // buy methods are covered without editing the test.
        var buys = typeof(PurchasingScript).GetMethods().Where(m => m.Name.StartsWith("Buy") && m.GetParameters().Length == 0).ToList();
        foreach (var buy in buys) buy.Invoke(Store, null);
        bool called = false;
        Store.BuyIAPBoat("JetSki", () => called = true);
        // Each reflected call plus BuyIAPBoat must yield exactly one unpaid answer followed by an
        // OnPurchaseFailed FAIL line, and the boat callback must not run.
        Assert.Equal(buys.Count + 1, Count(Log.ToString(), " unpaid\nOnPurchaseFailed: FAIL"));
        Assert.False(called);
        Assert.Equal("Cash=10", string.Join(",", PlayerPrefs.All().Select(p => p.Key + "=" + p.Value)));
    }

    [Fact]
    public void PaidAnswersGrantWhatProcessPurchaseMaps()
    {
        Play(Shop);
        Paid("cash6_pack");
        // cash6_pack on a fresh player leaves 2040 cash and also sets isAdsoff.
        Assert.Equal((2040, 1), (PlayerPrefs.GetInt("Cash"), PlayerPrefs.GetInt("isAdsoff")));
        bool called = false;
        Store.BuyIAPBoat("SlimeBoat", () => called = true);
        // BuyIAPBoat only keeps the callback; it runs when the matching boat1_pack answer arrives,
        // which also unlocks SlimeBoat.
        Assert.False(called);
        Paid("boat1_pack");
        Assert.True(called && PlayerPrefs.GetInt("SlimeBoat") == 1);
        Paid("specialoffer1_pack");
        // specialoffer1_pack adds 200, from 2040 to 2240, unlocks SurfBoard and makes it the
        // selected boat.
        Assert.Equal((2240, 1, "SurfBoard"), (PlayerPrefs.GetInt("Cash"), PlayerPrefs.GetInt("SurfBoard"), PlayerPrefs.GetString("CurrentBoatSelection")));
        Paid("specialoffer4_pack");
        // specialoffer4_pack adds 5000, from 2240 to 7240, and unlocks JetSki.
        Assert.Equal((7240, 1), (PlayerPrefs.GetInt("Cash"), PlayerPrefs.GetInt("JetSki")));
        Paid("unknown");
        // An id ProcessPurchase does not map is logged as a failure.
        Assert.Contains("ProcessPurchase: FAIL. Unrecognized product: 'unknown'", Log.ToString());
    }

    [Fact]
    public void UnlockAllOpensEveryTubeTrackAndSkin()
    {
        // Builds set lines for Skins[0] and Characters[0] to [6], eight entries, each pointing its
        // Go at C and its price text at T, so the skin handler has an object to work on for every
        // entry.
        string skins = string.Concat(new[] { "Skins[0]" }.Concat(Enumerable.Range(0, 7).Select(i => "Characters[" + i + "]"))
            .Select(s => $"set Skins SkinsHandler.{s}.Go C\nset Skins SkinsHandler.{s}.Txt_Price T\n"));
        Play(Shop + @"
object Skins SkinsHandler
object GM GameManager
set GM GameManager.CurrentSlide none
object Cam Camera
tag Cam MainCamera
object UI UIHandler
object Tut TutorialHandler
object Audio AudioManager AudioSource
object Particles UIParticleHandler
object PC PlayerController Rigidbody CapsuleCollider
object C Animator
object T Text
" + skins + "frames 1");
        Paid("unlockall_pack");
        // A sample of the tube, track, boat and character keys unlockall_pack must set; the key is
        // the assertion message, naming the one that failed.
        foreach (string key in new[] { "RedTube", "YellowTube2", "BlueTube2", "JetSki", "Track3", "Track7", "CharacterUnlocked_3", "CharacterUnlocked_6" })
            Assert.True(PlayerPrefs.GetInt(key) == 1, key);
        // Unlocking everything leaves character 6 selected.
        Assert.Equal(6, PlayerPrefs.GetInt("SelectedCharacter"));
    }

    [Fact]
    public void ShowRewardedVideoAdds25CashAndRefreshesTheMenu()
    {
        // A new player has no stored cash: the menu shows the default 40, and the video adds to it.
        string log = Play("scene MainMenu\nobject Menu MenuHandler Animation" + Shop + "\ncall Shop PurchasingScript.ShowRewardedVideo\nframes 1\nprint Cash_Text Text.text");
        Assert.Contains("[ad] rewarded video shown", log);
        // 40 + 25 = 65, both in the refreshed menu text and in the stored Cash.
        Assert.EndsWith("Cash_Text Text.text: 65\n", log);
        Assert.Equal(65, PlayerPrefs.GetInt("Cash"));
    }

    // ---- sound ----

    [Fact]
    public void MusicFollowsTheStoredMuteAndCoinsPlayNTimesApart()
    {
        // With MuteAudio stored as 1, the music sources read volume 0 after the first frame.
        PlayerPrefs.SetInt("MuteAudio", 1);
        string log = Play(@"
object Audio AudioManager AudioSource
object GM GameManager
set GM GameManager.CurrentSlide none
set Audio AudioManager.Audio_FootSteps Step1;Step2
object Char AnimatorCatchEvents
frames 1
print Audio_BonusLevelMusic AudioSource.volume
print Audio_WaterSplashLoop AudioSource.volume
call Audio AudioManager.PlayCoinSound
call Audio AudioManager.Mute false
print Audio_Music AudioSource.volume
call Audio AudioManager.PlayCoinSound 3
frames 8");
        // Audio_Music returns to 0.2 only after Mute false, and the call with count 3 has produced
        // exactly one coin sound within the 8 frames after that print.
        Assert.EndsWith("Music AudioSource.volume: 0\nAudio_WaterSplashLoop AudioSource.volume: 0\nAudio_Music AudioSource.volume: 0.2\n[sound] Audio_GetCoins\n", log);
        Assert.Equal(2, Count(Play("frames 1"), "Audio_GetCoins"));
        log = Play("frames 9\ncall Audio AudioManager.PlayCoinSound 0\nseconds 1\ncall Char AnimatorCatchEvents.Play_FX_FootSteps");
        Assert.Equal(4, Count(log, "Audio_GetCoins"));
        // Play_FX_FootSteps plays one of the two clips set in Audio_FootSteps, so either name may
        // end the log.
        Assert.Matches(@"\[sound\] Step[12]\n$", log);
    }

    [Fact]
    public void OldAudioManagerSwitchesMusicAndAmbiences()
    {
        string log = Play(@"
object Audio AudioManager_old AudioSource
set Audio AudioManager_old.Music_Casual Calm
set Audio AudioManager_old.Music_Combat Fight
call Audio AudioManager_old.Play_Ambience Forest
print Ambience_Forest
call Audio AudioManager_old.Play_Ambience Underwater
print Ambience_Forest
print Ambience_Underwater
call Audio AudioManager_old.Play_Music Casual
call Audio AudioManager_old.Play_Music Casual
call Audio AudioManager_old.Play_Music Combat
seconds 5
call Audio AudioManager_old.Play_Music Combat
seconds 9.9");
        // Switching ambience hides the previous one; repeating Casual logs Calm once, and the
        // repeated Combat call adds no second Fight line.
        Assert.EndsWith("Ambience_Forest: active\nAmbience_Forest: inactive\nAmbience_Underwater: active\n[sound] Calm\n[sound] Fight\n", log);
        // Calm comes back between 9.9 and 10.1 seconds after the repeated Combat call.
        Assert.EndsWith("[sound] Calm\n", Play("seconds 0.2"));
        // Play_Music None silences the ambience music source.
        Assert.EndsWith("Ambience_Music AudioSource.volume: 0\n", Play("call Audio AudioManager_old.Play_Music None\nprint Ambience_Music AudioSource.volume"));
    }
}
