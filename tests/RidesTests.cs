/*
 * Tests for the theme park's paid rides, the bumper car and the tube shop. They drive
 * PlayerManager, BumperCar and BoatPanel directly or through Play scripts and check the Cash key,
 * GameObject states and log lines. Park builds the ads, sound, loading, canvas and player objects
 * that every test needs, and Bumper and Tubes add their own objects on top of it. OpenPark fixes
 * the starting cash before the scene runs its first frame, then switches off every ride camera so
 * each test starts with none active.
 */
using System;
using UnityEngine;
using Xunit;

public class RidesTests : GameTest
{
    const string Park = @"
object BlackScreen Image
tag BlackScreen BlackScreen
object Ads CG_MediationHandler VideoAdHandler FirebaseManager
object Sound SoundManager AudioSource
set Sound SoundManager.Loop_Source Sound
object Screens LoadingScreen
object Canvas Canvas Animation
object Player PlayerManager
set Player PlayerManager.canvas Canvas
object Player/Arrow Arrow
set Player PlayerManager.Arrow Player/Arrow
object Rc RollercoasterSlider
set Player PlayerManager.RollercoasterSlider Rc
";

    /// <summary>
    /// The car starts at (5,0,5) with a spawn offset of (2,0,0). The test for leaving the car
    /// relies on both values.
    /// </summary>
    const string Bumper = @"
object Walker PlayerController Rigidbody CapsuleCollider
tag Walker Player
object MainCam Camera
tag MainCam MainCamera
object GM GameManager
object Tut TutorialHandler
object UI UIHandler
object Ach mp_AchievementController
object Car BumperCar Rigidbody RCC_CarControllerV3
set Car Transform.position 5,0,5
set Car BumperCar.PlayerManager Player
set Car BumperCar.player Walker
set Car BumperCar.playerSpawnOffset 2,0,0
object Cam AutoCam Rigidbody
set Car BumperCar.cam Cam
frames 1
";

    /// <summary>
    /// Three tubes: YellowTube, RedTube costing 30 with MaxSpeed 24, and SlimeBoat sold only as an
    /// in-app purchase at 1.99. The info panel starts on RedTube.
    /// </summary>
    const string Tubes = @"
object GA FirebaseManager GoogleAnalyticsV4
object Shop PurchasingScript
set Shop PurchasingScript.playerManager Player
object DB Database
set DB Database.Boats YellowTube;RedTube;SlimeBoat
set DB Database.Boats[0].BoatName YellowTube
set DB Database.Boats[1].BoatName RedTube
set DB Database.Boats[1].Price 30
set DB Database.Boats[1].MaxSpeed 24
set DB Database.Boats[2].BoatName SlimeBoat
set DB Database.Boats[2].IsIAP true
set DB Database.Boats[2].IAPPrice 1.99
object Panel BoatPanel
object YellowTube
object RedTube
object SlimeBoat
frames 1
call Panel BoatPanel.SetInfoPanel RedTube
";

    PlayerManager pm;

    /// <summary>
    /// The seven ride cameras, in the order that the ride and exit arrays below use.
    /// </summary>
    GameObject[] Cams => new[] { pm.TrainCam, pm.FerrisWheelCam, pm.TeacupCam, pm.SwingRide1Cam, pm.SwingRide2Cam, pm.WipeoutCam, pm.RollercoasterCam };

    void OpenPark(int cash, string more = "")
    {
        // Cash is stored before Play runs, so the scene starts from this balance.
        PlayerPrefs.SetInt("Cash", cash);
        Play(Park + more + "\nframes 1");
        pm = UnityEngine.Object.FindObjectOfType<PlayerManager>();
        // Every ride camera is switched off here, so a camera found active later was turned on by
        // the test itself.
        foreach (var cam in Cams) cam.SetActive(false);
    }

    [Fact]
    public void TrainCashTakes25AndEntersTheTrainUntilExit()
    {
        OpenPark(30);
        pm.TrainCash();
        // 30 minus the train's 25 leaves 5.
        Assert.Equal(5, PlayerPrefs.GetInt("Cash"));
        Assert.Contains("[analytics] spend_cash item=attraction_train amount=25", Log.ToString());
        Assert.Contains("[sound] Train", Log.ToString());
        Assert.True(pm.TrainCam.activeSelf && pm.ExitTrainButton.activeSelf && SoundManager.Instance.Loop_Source.isPlaying);
        Assert.False(pm.PlayerRendererToggle.activeSelf || pm.Joystick.activeSelf || pm.Arrow.activeSelf);
        pm.OnExitTrainButton();
        Assert.False(pm.TrainCam.activeSelf || pm.ExitTrainButton.activeSelf || SoundManager.Instance.Loop_Source.isPlaying);
        Assert.True(pm.PlayerRendererToggle.activeSelf && pm.Joystick.activeSelf && pm.Arrow.activeSelf);
    }

    [Fact]
    public void RidesWithTooLittleCashOpenTheShopAndTakeNothing()
    {
        // 24 is below the 25 that the train and the time cycle cost. No ride may charge, switch on
        // a camera or log spending, and the IAP panel must open.
        OpenPark(24);
        pm.iap.SetActive(false);
        foreach (Action ride in new Action[] { pm.TrainCash, pm.FerrisWheelCash, pm.TeacupCash, pm.SwingRide1Cash, pm.SwingRide2Cash, pm.WipeoutCash, pm.RollercoasterCash, pm.TimeCycleCash })
            ride();
        Assert.Equal(24, PlayerPrefs.GetInt("Cash"));
        Assert.True(pm.iap.activeSelf);
        Assert.DoesNotContain(Cams, c => c.activeSelf);
        Assert.DoesNotContain("spend_cash", Log.ToString());
    }

    [Fact]
    public void EachRideEntersForCashOrVideoAndItsExitLeavesIt()
    {
        // The six rides other than the train use up all 150 cash. After that, every camera except
        // the train's is on.
        OpenPark(150);
        Action[] exits = { pm.OnExitTrainButton, pm.OnExitFerrisWheelButton, pm.OnExitTeacupButton, pm.OnExitSwingRide1Button, pm.OnExitSwingRide2Button, pm.OnExitWipeoutButton, pm.OnExitRollercoasterButton };
        foreach (Action ride in new Action[] { pm.FerrisWheelCash, pm.TeacupCash, pm.SwingRide1Cash, pm.SwingRide2Cash, pm.WipeoutCash, pm.RollercoasterCash })
            ride();
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
        Assert.All(Cams, c => Assert.Equal(c != pm.TrainCam, c.activeSelf));
        Assert.True(pm.RollercoasterSound.activeSelf);
        Assert.Contains("[anim] WipeoutAnimation: WipeoutAnimation", Log.ToString());
        Assert.Contains("[anim] Ride_Animation: Ride_Animation", Log.ToString());
        // Calling every exit, including the train's, must switch off all cameras and the
        // rollercoaster sound.
        foreach (Action exit in exits) exit();
        Assert.DoesNotContain(Cams, c => c.activeSelf);
        Assert.False(pm.RollercoasterSound.activeSelf);
        // Video entries charge nothing. Each call is followed by one engine frame before the next,
        // and after the last one every camera must be on.
        foreach (Action video in new Action[] { pm.TrainVideo, pm.FerrisWheelVideo, pm.TeacupVideo, pm.SwingRide1Video, pm.SwingRide2Video, pm.WipeoutVideo, pm.RollercoasterVideo })
        {
            video();
            Engine.Frame();
        }
        Assert.All(Cams, c => Assert.True(c.activeSelf));
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void TimeCycleStopsTheSunAndFlightLiftsThePlayerAtNormalTime()
    {
        // With 25 cash the time cycle takes the whole balance. Two seconds first show that the sun
        // is turning, and after the purchase the sun must stay at identity.
        OpenPark(25);
        Transform sun = pm.dayNightHandler.Sun;
        Play("seconds 2");
        Assert.NotEqual(Quaternion.identity, sun.rotation);
        pm.TimeCycleCash();
        Play("seconds 2");
        Assert.Equal(Quaternion.identity, sun.rotation);
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
        Transform body = pm.flyScript.Body.transform;
        float y = body.position.y;
        // timeScale is forced to 0 so that the test can show FlightVideo restoring it to 1. The
        // body must then rise more than 10 units in three seconds.
        Time.timeScale = 0;
        pm.FlightVideo();
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        Play("seconds 3");
        Assert.True(body.position.y > y + 10);
    }

    [Fact]
    public void FreeCashAdds20HidesLoadingAndRefreshesTheMenuCash()
    {
        OpenPark(40, "object Loading\nobject Menu MenuHandler Animation");
        GameObject loading = GameObject.Find("Loading");
        // 40 plus the free 20 gives 60. One frame later the loading object is hidden and the menu
        // label reads 60.
        pm.FreeCashButton();
        Engine.Frame();
        Assert.Equal(60, PlayerPrefs.GetInt("Cash"));
        Assert.False(loading.activeSelf);
        Assert.Equal("60", UnityEngine.Object.FindObjectOfType<MenuHandler>().Cash_Text.text);
    }

    [Fact]
    public void CashBoughtInTheMenuAddsToTheStartingCash()
    {
        Play("object Ads FirebaseManager\nobject Menu MenuHandler Animation\nframes 1");
        // The test never sets Cash, so 240 means the 200 bought was added to a starting balance of
        // 40.
        PlayerManager.IAPCashPurchaseSuccess(200);
        Assert.Equal(240, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("240", UnityEngine.Object.FindObjectOfType<MenuHandler>().Cash_Text.text);
    }

    [Fact]
    public void BumperCarForCashDrivesAndExitLeavesThePlayerByTheParkedCar()
    {
        // The ride costs 20, so 40 becomes 20, and the ride count goes up to 1.
        OpenPark(40, Bumper);
        var car = UnityEngine.Object.FindObjectOfType<BumperCar>();
        car.EnterBumperCarCash();
        Assert.Equal(20, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(1, PlayerPrefs.GetInt("BumperCarRides"));
        Assert.True(car.Character.activeSelf && car.DrivingPanel.activeSelf && car.GetComponent<RCC_CarControllerV3>().enabled);
        Assert.False(car.GetComponent<Rigidbody>().isKinematic || car.WalikingPanel.activeSelf || car.player.activeSelf || car.shadows.activeSelf);
        // Leaving the car at (9,0,1) with an offset of (2,0,0) puts the player at (11,0,1), while
        // the car returns to (5,0,5) and its controller is disabled.
        car.transform.position = new Vector3(9, 0, 1);
        car.ExitBumperCar();
        Assert.Equal(new Vector3(11, 0, 1), car.player.transform.position);
        Assert.Equal(new Vector3(5, 0, 5), car.transform.position);
        Assert.True(car.player.activeSelf && car.WalikingPanel.activeSelf && car.GetComponent<Rigidbody>().isKinematic);
        Assert.False(car.Character.activeSelf || car.GetComponent<RCC_CarControllerV3>().enabled);
    }

    [Fact]
    public void BumperCarWithTooLittleCashOpensTheCoinShopAndAVideoLetsYouIn()
    {
        // 19 is one short of the 20 fare. The coin shop opens, the balance stays the same, and the
        // video route then lets the player drive after one frame.
        OpenPark(19, Bumper);
        var car = UnityEngine.Object.FindObjectOfType<BumperCar>();
        car.EnterBumperCarCash();
        Assert.Equal(19, PlayerPrefs.GetInt("Cash"));
        Assert.True(UIHandler.Instance.MENU_CoinShop.activeSelf);
        Assert.False(car.Character.activeSelf);
        car.EnterBumperCarVideoReward();
        Engine.Frame();
        Assert.True(car.Character.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("BumperCarRides"));
    }

    [Fact]
    public void TheTriggerShowsTheEnterButtonAndBackHidesItWithTheRideButtons()
    {
        OpenPark(40, Bumper);
        var car = UnityEngine.Object.FindObjectOfType<BumperCar>();
        car.EnterBumperCarUI.SetActive(false);
        // Entering the car's trigger with Walker shows the enter button, and leaving hides it.
        // Escape while inside the trigger also hides the train, wipeout and slides controls.
        Play("trigger Car Walker");
        Assert.True(car.EnterBumperCarUI.activeSelf);
        Play("trigger Car Walker exit");
        Assert.False(car.EnterBumperCarUI.activeSelf);
        Play("trigger Car Walker\nkey Escape\nframes 1");
        Assert.False(car.EnterBumperCarUI.activeSelf || pm.EnterTrainButton.activeSelf || pm.EnterWipeoutButton.activeSelf || pm.RideSpecialSlidesPanel.activeSelf);
    }

    [Fact]
    public void SetCamTargetSwitchesTheCameraTargetEachCall()
    {
        OpenPark(40, Bumper + "set CameraTarget2 Transform.position 0,5,0\nset CameraTarget Transform.position 10,0,0");
        var car = UnityEngine.Object.FindObjectOfType<BumperCar>();
        // The first call moves the camera to CameraTarget2 with physics on. The second sends it
        // toward CameraTarget, which it reaches within 0.1 over 60 frames, and makes it kinematic.
        car.SetCamTarget();
        Play("frames 1");
        Assert.Equal(new Vector3(0, 5, 0), car.cam.transform.position);
        Assert.False(car.cam.GetComponent<Rigidbody>().isKinematic);
        car.SetCamTarget();
        Play("frames 60");
        Assert.True(Vector3.Distance(car.cam.transform.position, new Vector3(10, 0, 0)) < 0.1f);
        Assert.True(car.cam.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void DailySpinSwapsTheCanvasesCameraAndRaycasters()
    {
        OpenPark(40);
        pm.DailySpinCanvas.SetActive(false);
        pm.DailySpinCamera.SetActive(false);
        // Opening the daily spin swaps which canvas, camera and raycaster are live, and closing it
        // swaps them back.
        pm.EnableDailySpin();
        Assert.True(pm.DailySpinCanvas.activeSelf && pm.DailySpinCamera.activeSelf && pm.dailyspinRaycaster.enabled);
        Assert.False(pm.UICanvas.enabled || pm.canvasRaycaster.enabled);
        pm.CloseDailySpin();
        Assert.False(pm.DailySpinCanvas.activeSelf || pm.DailySpinCamera.activeSelf || pm.dailyspinRaycaster.enabled);
        Assert.True(pm.UICanvas.enabled && pm.canvasRaycaster.enabled);
    }

    [Fact]
    public void ATubeIsBoughtSelectedAndUpgradedWhileCashLasts()
    {
        // 130 cash covers the 30 unlock, which leaves 100. The first speed upgrade spends those
        // 100, so the second is refused and the label asks 200 for the next level.
        OpenPark(130, Tubes + "print BuyText Text.text\nprint ButtonSelect");
        string log = Play(@"call Panel BoatPanel.PurchaseBoat
call Panel BoatPanel.OnUpgradeSpeed
call Panel BoatPanel.OnUpgradeSpeed
print SelectText Text.text
print SpeedText Text.text
print SpeedUpgradeText Text.text
print speedSlider Image.fillAmount
call Panel BoatPanel.SetInfoPanel YellowTube
print SelectText Text.text");
        Assert.Contains("BuyText Text.text: Unlock 30\nButtonSelect: inactive", log);
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(1, PlayerPrefs.GetInt("RedTube"));
        Assert.Equal(1, PlayerPrefs.GetInt("RedTubeUpdradeSpeed"));
        Assert.Equal("RedTube", PlayerPrefs.GetString("CurrentBoatSelection"));
        Assert.Contains("SelectText Text.text: Selected\nSpeedText Text.text: Speed +1\nSpeedUpgradeText Text.text: Upgrade 200\nspeedSlider Image.fillAmount: 0.65\n", log);
        // Moving the panel to YellowTube shows Select, because RedTube is still the current
        // choice.
        Assert.EndsWith("SelectText Text.text: Select\n", log);
    }

    [Fact]
    public void UpgradesStopAtLevelThreeAndAnIAPTubeIsAnsweredUnpaid()
    {
        // RedTube is already owned, so PurchaseBoat charges nothing. The 600 spent from 1000
        // matches handling levels priced 100, 200 and 300, and the fourth call is refused at level
        // 3, which hides the button.
        PlayerPrefs.SetInt("RedTube", 1);
        OpenPark(1000, Tubes);
        string log = Play(@"call Panel BoatPanel.PurchaseBoat
call Panel BoatPanel.OnUpgradeHandling
call Panel BoatPanel.OnUpgradeHandling
call Panel BoatPanel.OnUpgradeHandling
call Panel BoatPanel.OnUpgradeHandling
print handlingUpgradeButton
print HandlingText Text.text
call Panel BoatPanel.SetInfoPanel SlimeBoat
call Panel BoatPanel.OnPurchaseIAP
frames 1
print ButtonIAP
print IAPText Text.text");
        Assert.Equal(400, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(3, PlayerPrefs.GetInt("RedTubeUpdradeHandling"));
        Assert.Contains("handlingUpgradeButton: inactive\nHandlingText Text.text: Handling +3", log);
        // The IAP purchase is logged as unpaid. Its button stays up with the 1.99 price, and
        // SlimeBoat stays locked.
        Assert.Contains("[purchase] boat1_pack unpaid", log);
        Assert.Contains("ButtonIAP: active\nIAPText Text.text: 1.99", log);
        Assert.Equal(0, PlayerPrefs.GetInt("SlimeBoat"));
    }
}
