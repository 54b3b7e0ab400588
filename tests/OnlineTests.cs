/*
 * Tests for the online boat, captain, shop and match code, each run through the base class's Play
 * script, which builds objects with components, sets fields, calls methods, advances frames or
 * seconds and returns a log of printed state and events. The tests then check the log, PlayerPrefs
 * keys and live objects. Some tests call Play a second time with a shorter script, which only
 * works because the objects built by the first call are still in the scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineTests : GameTest
{
    /// <summary>
    /// Shared scene: two boats, with boat 1 at speed 60, health 90 and price 20, two selection
    /// buttons each with a Locked overlay, a shop that starts inactive, and a click on B1 once the
    /// first two frames have run.
    /// </summary>
    const string Boats = @"
object Firebase FirebaseManager
object GH GameHandlerOnline
set GH GameHandlerOnline.Boats[0].name Row
set GH GameHandlerOnline.Boats[1].name Airmattress
set GH GameHandlerOnline.Boats[1].speed 60
set GH GameHandlerOnline.Boats[1].health 90
set GH GameHandlerOnline.Boats[1].bubblesPrice 20
object BMH BoatMenuHandler
object BuyBtn/Price Text
set BMH BoatMenuHandler.BuyBtn BuyBtn
object Mgr BoatManager
object Shop
inactive Shop
set Mgr BoatManager.shop Shop
object B0 Image Button TweenHandler DOTweenAnimation BoatSelectionHandler
object B0/Locked Image
object B0/Text Text
set B0/Text Text.text Row
object B1 Image Button TweenHandler DOTweenAnimation BoatSelectionHandler
object B1/Locked Image
object B1/Text Text
set B1/Text Text.text Airmattress
object MHO MenuHandlerOnline
set MHO MenuHandlerOnline.buttonsBoats B0;B1
frames 2
click B1
seconds 1
";

    /// <summary>
    /// Reads the fill of a named Image, so it throws if no object with that name is active.
    /// </summary>
    static float Fill(string name) => GameObject.Find(name).GetComponent<Image>().fillAmount;
    /// <summary>
    /// GameObject.Find skips inactive objects, so this is false both for hidden objects and for
    /// objects that do not exist.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;

    [Fact]
    public void ClickingABoatSelectsItRaisesItAndShowsItsPriceAndBars()
    {
        // The prints record whether each Locked overlay is active and what price label the click
        // left behind.
        string log = Play(Boats + "print B1/Locked\nprint B0/Locked\nprint BuyBtn/Price Text.text");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedBoat"));
        // Splitting on the event name gives one more piece than there are occurrences, so exactly
        // one selection event must be logged.
        Assert.Equal(1, log.Split("online_boat_selection").Length - 1);
        Assert.Equal("1", PlayerPrefs.GetString("TM_activeTank"));
        Transform b0 = GameObject.Find("B0").transform, b1 = GameObject.Find("B1").transform;
        // Clicking moves B1 to the raised position and scales it to 1.4, and moves B0 aside at 0.5
        // scale. The tolerances allow for float error.
        Assert.True((b1.position - new Vector3(1440, 734.4f, 0)).magnitude < 0.01f);
        Assert.Equal(1.4f, b1.localScale.x, 3);
        Assert.True((b0.position - new Vector3(193, 216, 0)).magnitude < 0.01f);
        Assert.Equal(0.5f, b0.localScale.x, 3);
        Assert.Contains("B1/Locked: active", log);
        Assert.Contains("B0/Locked: inactive", log);
        Assert.Contains("BuyBtn/Price Text.text: 20", log);
        // Speed 60 fills the bar to 0.6 and health 90 to 0.9. The upgrade bar at 0.65 sits one
        // five-point step above the speed bar.
        Assert.Equal(0.6f, Fill("lBarSpeed"), 3);
        Assert.Equal(0.65f, Fill("lBarSpeedUpgrade"), 3);
        Assert.Equal(0.9f, Fill("lBarHealth"), 3);
        Assert.False(Active("Play"));
    }

    [Fact]
    public void BuyingABoatTakesItsPriceOrOpensTheShop()
    {
        // The 19 bubbles are one short of the 20 price, so the first buy must open the shop and
        // unlock nothing.
        PlayerPrefs.SetInt("Bubbles", 19);
        // The argument 0 is not a boat index: the unlock key ends in 1 because B1 is still
        // selected from the scripted click.
        Play(Boats + "call Mgr BoatManager.BuyCaptain 0");
        Assert.True(Active("Shop"));
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockedBoat_1"));
        PlayerPrefs.SetInt("Bubbles", 30);
        Play("call Mgr BoatManager.BuyCaptain 0");
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedBoat_1"));
        // 30 minus the 20 price leaves 10. The Locked overlay and the buy button are then hidden.
        Assert.Equal(10, PlayerPrefs.GetInt("Bubbles"));
        Assert.False(GameObject.Find("B1").transform.Find("Locked").gameObject.activeSelf);
        Assert.False(Active("BuyBtn"));
    }

    [Fact]
    public void UpgradesCostFiveBubblesAndStopAtTwentyOrAtAHundred()
    {
        PlayerPrefs.SetInt("Bubbles", 100);
        // Five rounds of upgrades 0 and 2 give ten calls. Speed stops after four 5-point steps at
        // 20, and health stops after two steps because 90 + 10 reaches 100. That is six paid
        // steps, so 6 × 5 = 30 bubbles leaves 70 of 100.
        Play(Boats + string.Concat(Enumerable.Repeat("call Mgr BoatManager.Upgrade 0\ncall Mgr BoatManager.Upgrade 2\n", 5)));
        Assert.Equal(20, PlayerPrefs.GetInt("1speed"));
        Assert.Equal(10, PlayerPrefs.GetInt("1health"));
        Assert.Equal(70, PlayerPrefs.GetInt("Bubbles"));
        // Both speed bars read (60 + 20) / 100 = 0.8. At the cap the speed button is hidden.
        Assert.Equal(0.8f, Fill("lBarSpeed"), 3);
        Assert.Equal(0.8f, Fill("lBarSpeedUpgrade"), 3);
        Assert.False(Active("SpeedBtn"));
        // Four bubbles is below the five-bubble cost, so the firerate upgrade is refused and the
        // shop opens.
        PlayerPrefs.SetInt("Bubbles", 4);
        Play("call Mgr BoatManager.Upgrade 1");
        Assert.Equal(0, PlayerPrefs.GetInt("1firerate"));
        Assert.True(Active("Shop"));
    }

    [Fact]
    public void ACaptainAddsItsStatsToTheBoatAndIsBoughtWithBubbles()
    {
        PlayerPrefs.SetInt("Bubbles", 14);
        // Builds three captain cards, C0 to C2, each with a Locked overlay and a name label that
        // the card's SelectedCaptain points to.
        string cards = string.Concat(new[] { "Shrimp", "Clownfish", "SeaTurtle" }.Select((n, i) => $@"
set GH GameHandlerOnline.Captains[{i}].name {n}
object C{i} Image TweenHandler DOTweenAnimation SelectedCaptain
object C{i}/Locked Image
object C{i}/Text Text
set C{i}/Text Text.text {n}
set C{i} SelectedCaptain.nameTxt C{i}/Text"));
        // Captain 1 adds speed 20 and health 30 and costs 15. The boat bars start at 0.5 and 0.8,
        // and the script selects C0 and then C1.
        string log = Play(@"
object Firebase FirebaseManager
object GH GameHandlerOnline
set GH GameHandlerOnline.Captains[1].speed 20
set GH GameHandlerOnline.Captains[1].health 30
set GH GameHandlerOnline.Captains[1].bubblesPrice 15
object BMH BoatMenuHandler
object BSpeed Image
object BHealth Image
set BSpeed Image.fillAmount 0.5
set BHealth Image.fillAmount 0.8
set BMH BoatMenuHandler.lBarSpeed BSpeed
set BMH BoatMenuHandler.lBarHealth BHealth
object CMH CaptainMenuHandler
object CBuy/Price Text
set CMH CaptainMenuHandler.BuyBtn CBuy
object Mgr CaptainManager
object Shop
inactive Shop
set Mgr CaptainManager.shop Shop" + cards + @"
object MHO MenuHandlerOnline
set MHO MenuHandlerOnline.buttons C0;C1;C2
frames 2
call C0 SelectedCaptain.SetCaptain
call C1 SelectedCaptain.SetCaptain
print CBuy/Price Text.text
print CBuy");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedCaptain"));
        // Each SetCaptain call logs one selection event, so there are two. Captain 0 counts as
        // unlocked without being bought.
        Assert.Equal(2, log.Split("online_captain_selection").Length - 1);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedCaptain_0"));
        Assert.Contains("CBuy/Price Text.text: 15", log);
        Assert.Contains("CBuy: active", log);
        // Speed is 0.5 plus 20 / 100, which gives 0.7. Health would be 0.8 + 0.3 = 1.1, so the
        // expected 1 shows the round value is capped at 1.
        Assert.Equal(0.7f, Fill("lBarSpeedBoat"), 3);
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("roundSpeed"), 3);
        Assert.Equal(1f, PlayerPrefs.GetFloat("roundHealth"));
        // With 14 bubbles against the price of 15 the shop opens. After the balance is raised to
        // 20, buying leaves 5, keeps roundSpeed at 0.7 and shows Play.
        Play("call Mgr CaptainManager.BuyCaptain 0");
        Assert.True(Active("Shop"));
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockedCaptain_1"));
        PlayerPrefs.SetInt("Bubbles", 20);
        Play("call Mgr CaptainManager.BuyCaptain 0");
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedCaptain_1"));
        Assert.Equal(5, PlayerPrefs.GetInt("Bubbles"));
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("roundSpeed"), 3);
        Assert.False(GameObject.Find("C1").transform.Find("Locked").gameObject.activeSelf);
        Assert.True(Active("Play"));
    }

    [Fact]
    public void TheOnlineMenuKeepsNameModeProductsAndLabels()
    {
        // Hat costs 10, so 25 bubbles drop to 15. Free has no price set, and it ends up recorded
        // under online_Free without changing the balance.
        PlayerPrefs.SetInt("Bubbles", 25);
        PlayerPrefs.SetInt("Cash", 300);
        string log = Play(@"
object Firebase FirebaseManager
object Menu GameMenuOnline
object Hat/Buy
object Hat/Select
object Hat ShopProduct
set Hat ShopProduct.price 10
set Hat ShopProduct.buy Hat/Buy
set Hat ShopProduct.selectButton Hat/Select
object Free ShopProduct
object Labels BubbleSetter CashSetter
object BText Text
object CText Text
set Labels BubbleSetter.cashTxt BText
set Labels CashSetter.cashTxt CText
frames 1
set nameIF InputField.text Bob
call Menu GameMenuOnline.SaveName
call Menu GameMenuOnline.OnlineMode 2
call Hat ShopProduct.BuyProduct
frames 1
print BText Text.text
print CText Text.text
print Hat/Buy
print Hat/Select");
        // Reloading the menu scene and wiring a fresh input field checks that the name Bob saved
        // before the reload is read back in.
        UnityEngine.SceneManagement.SceneManager.LoadScene("MenuOnline");
        log = Play("object Menu GameMenuOnline\nobject Name InputField\nset Menu GameMenuOnline.nameIF Name\nframes 1\nprint Name InputField.text");
        Assert.Equal(2, PlayerPrefs.GetInt("TM_networkMode"));
        Assert.Contains("[analytics] online_mode mode=friends", log);
        Assert.Equal(15, PlayerPrefs.GetInt("Bubbles"));
        Assert.Equal(1, PlayerPrefs.GetInt("online_Free"));
        // No object named buy or selectButton may be active, and Hat's own buy and select buttons
        // must be inactive after the purchase.
        Assert.False(Active("buy") || Active("selectButton"));
        Assert.Contains("Hat/Buy: inactive\nHat/Select: inactive", log.Replace("\r", ""));
        Assert.Contains("BText Text.text: 15", log);
        Assert.Contains("CText Text.text: 300", log);
        Assert.Contains("Name InputField.text: Bob", log);
    }

    /// <summary>
    /// Network mode 0 leaves Bots inactive, while modes 1 and 2 keep it active.
    /// </summary>
    [Theory]
    [InlineData(0, "Bots: inactive")]
    [InlineData(1, "Bots: active")]
    [InlineData(2, "Bots: active")]
    public void DisableIfNetworkActsOnlyOnline(int mode, string bots)
    {
        PlayerPrefs.SetInt("TM_networkMode", mode);
        Assert.Contains(bots, Play("object Arena TCS_ArenaHandler\nobject Bots DisableIfNetwork\nframes 1\nprint Bots"));
    }

    [Fact]
    public void ShootingFiresTheLocalPlayerAndDrainsTheGauge()
    {
        // Me has a fire rate of 0.5. Bot is flagged offlineIsMine, yet only Me may log a shot.
        string log = Play(@"
object Me TanksMP.Player PhotonView
set Me TanksMP.Player.fireRate 0.5
object Bot TanksMP.Player PhotonView
set Bot TanksMP.Player.offlineIsMine true
object UI Shooting
frames 1
call UI Shooting.Shoot
print cooldown Image.fillAmount
seconds 0.25
print cooldown Image.fillAmount
seconds 0.25
print cooldown Image.fillAmount");
        Assert.Contains("[shoot] Me", log);
        Assert.DoesNotContain("[shoot] Bot", log);
        // The cooldown gauge drains from 1 to 0.5 to 0 over two quarter-second steps, which spans
        // the 0.5 fire rate.
        Assert.Contains("cooldown Image.fillAmount: 1\ncooldown Image.fillAmount: 0.5\ncooldown Image.fillAmount: 0\n", log.Replace("\r", ""));
    }

    [Theory]
    [InlineData(2, "0;1;0")]
    [InlineData(0, "")]
    public void BotsSpawnOneByOneOnTheEmptiestTeamOnlyInFriendsMode(int mode, string teams)
    {
        PlayerPrefs.SetInt("TM_networkMode", mode);
        // Boat is turned into the spawn prefab, so only spawned bots are counted.
        Play(@"
object GM TanksMP.GameManager
object Boat TanksMP.Player PhotonView
prefab Boat
object Spawner TanksMP.BotSpawner
set Spawner TanksMP.BotSpawner.maxBots 3
set Spawner TanksMP.BotSpawner.prefabs Boat
seconds 1.1");
        // In friends mode (2) one bot exists after 1.1 s, and in mode 0 none do. After one more
        // second the team list must match the expected string exactly, which is empty for mode 0.
        Assert.Equal(mode == 2 ? 1 : 0, Object.FindObjectsOfType<TanksMP.Player>().Length);
        Play("seconds 1");
        Assert.Equal(teams, string.Join(";", Object.FindObjectsOfType<TanksMP.Player>().Select(p => p.GetView().GetTeam())));
    }

    [Fact]
    public void EncryptorRoundTripsAndPassesThroughWhenOff()
    {
        // Encryption is switched on through the component's field and then read back through the
        // static Encrypt and Decrypt calls.
        Play("object Enc TanksMP.Encryptor\nset Enc TanksMP.Encryptor.encrypt true\nframes 1");
        string secret = TanksMP.Encryptor.Encrypt("Ahoy");
        Assert.NotEqual("Ahoy", secret);
        Assert.Equal("Ahoy", TanksMP.Encryptor.Decrypt(secret));
        // Turning the instance's flag off makes Encrypt return its input unchanged.
        TanksMP.Encryptor.GetInstance().encrypt = false;
        Assert.Equal("Ahoy", TanksMP.Encryptor.Encrypt("Ahoy"));
    }

    [Fact]
    public void ASecondDontDestroyManagerDestroysItself()
    {
        // Creating a second manager after the first leaves B destroyed after one frame, so its
        // print reads missing.
        string log = Play(@"
object A TanksMP.DontDestroyManager
object B TanksMP.DontDestroyManager
frames 1
print B");
        Assert.Contains("B: missing", log);
        // The first manager is still found after a scene load.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Arena");
        Assert.True(Active("A"));
    }
}
