/*
 * Tests the water-park mode. Park builds the player with what PlayerManager uses, plus a two-seat
 * tube stand tagged YellowTube2 at price 120. Slides adds a station with a lift and the locked
 * Track3. The tests press PlayerManager's buttons and write object state to the log with "print":
 * "X: active" for an object, or "X Comp.field: value" for a field. InOrder then checks that the
 * expected log pieces appear in sequence. Unlocks are read back from PlayerPrefs keys named after
 * the tags, and cash from the "Cash" key.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WaterParkTests : GameTest
{
    // The park's player with what PlayerManager reaches for, and a 120 two-seat tube stand.
    const string Park = @"
scene WaterPark
object BlackScreen Image
tag BlackScreen BlackScreen
object Sys SoundManager LoadingScreen FirebaseManager CG_MediationHandler VideoAdHandler GoogleAnalyticsV4
object UI Canvas Animation
object GPC GamePlayController
object Arrow Arrow
object Arrow/Look ArrowLookat
object Cam AutoCam
object Player PlayerManager ThirdPersonCharacter Animator
object Player/A
object Player/B
object Player/Body
object Player/CamTarget
set Player PlayerManager.Game_Play_Controller GPC
set Player PlayerManager.canvas UI
set Player PlayerManager.Arrow Arrow
object Stand/120
tag Stand/120 YellowTube2
frames 1
";

    // A station with its lift, and the locked Track3: cart (four tubes, camera target), rail, rider, start.
    const string Slides = @"
object Station Animation BoxCollider
object Station/Elevator_System ElevatorSystem Animation BoxCollider
object Station/Elevator_System/CamTarget
object Station/PlayerPosition
set Station/PlayerPosition Transform.position 0,20,0
object Station/PlayerLook
set Station/PlayerLook Transform.position 5,20,0
object Station/UpperEnd BoxCollider
object Track3/Cart TrackCart
object Track3/Cart/Ring MeshRenderer
object Track3/Cart/Double MeshRenderer
object Track3/Cart/Big MeshRenderer
object Track3/Cart/Slime MeshRenderer
object Track3/Cart/CamTarget
inactive Track3/Cart/Ring
inactive Track3/Cart/Double
object Track3/Rail Track
object Track3/Other
object Track3/Rider PedestrianSlider TrackCart
object Track3/Start
set Track3/Start Transform.position 0,0,-1
tag Track3 SlideTrack
set Track3/Rider PedestrianSlider.TrackStart Track3/Rail
set Track3/Rider PedestrianSlider.SpawnPos Track3/Start
";

    /// <summary>
    /// GoUp rides the lift up, waits 10.5 seconds for arrival, then touches the upper end, which
    /// sends the lift back down.
    /// </summary>
    const string GoUp = @"
trigger Player Station/Elevator_System
seconds 10.5
trigger Player Station/UpperEnd
seconds 2.1
";

    /// <summary>
    /// Each search starts just past the previous match, so one log line cannot satisfy two parts,
    /// and parts listed twice must occur twice in that order.
    /// </summary>
    static void InOrder(string log, params string[] parts)
    {
        int at = 0;
        foreach (string part in parts)
        {
            int i = log.IndexOf(part, at);
            Assert.True(i >= 0, "missing in order: " + part);
            at = i + part.Length;
        }
    }

    [Fact]
    public void BuyingATubeTakesItsPriceAndSelectingItShowsTheInterstitialBehindTheLoadingPanel()
    {
        // The player starts with 40 cash; a test that spends none ends at 40. So 40 + 110 - 120 =
        // 30 after the purchase.
        string log = Play(Park + @"
call Player PlayerManager.IncreasePlayerCash 110
trigger Player Stand/120
print Buy_Button
print Video_Panel
print Info_Text Text.text
call Player PlayerManager.On_Buy_Button
print Info_Text Text.text
print Slelect_SLide_Btn
call Player PlayerManager.Select_Tube
print Info_Text Text.text
print Tube_Image
print Arrow
print Loading_Panel
seconds 2.5
print Loading_Panel
seconds 1
print Loading_Panel");
        Assert.Equal(30, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(1, PlayerPrefs.GetInt("YellowTube2"));
        // The loading panel is still up at 2.5 seconds, after the interstitial, and down by 3.5
        // seconds.
        InOrder(log, "Buy_Button: active", "Video_Panel: active", "Unlock this for 120",
            "spend_cash item=attraction_slide amount=120", "Buy successful. Select this tube to Slide.", "Slelect_SLide_Btn: active",
            "Now go to ride.", "Tube_Image: active", "Arrow: inactive", "Loading_Panel: active",
            "[ad] interstitial shown", "Loading_Panel: active", "Loading_Panel: inactive");
    }

    [Fact]
    public void ShortCashOpensTheShopAVideoUnlocksTheRedTubeAndAnUnpaidSlimeBoatStaysLocked()
    {
        // isAdsoff keeps interstitials out, but the rewarded video used to unlock the red tube
        // still plays.
        PlayerPrefs.SetInt("isAdsoff", 1);
        string log = Play(Park + @"
object Red/RedStand
tag Red/RedStand RedTube
object Slime/SlimeStand
tag Slime/SlimeStand SlimeBoat
object Shop PurchasingScript
set Shop PurchasingScript.playerManager Player
trigger Player Stand/120
call Player PlayerManager.On_Buy_Button
print iap
trigger Player Stand/120 exit
trigger Player Red/RedStand
print RewardVideoBoatUnlock
call Player PlayerManager.WatchAdForBoat
frames 1
print Info_Text Text.text
call Player PlayerManager.Select_Tube
seconds 3.5
print Loading_Panel
trigger Player Red/RedStand exit
trigger Player Slime/SlimeStand
print IAPSlimeBoat
call Shop PurchasingScript.BuyBoatProduct1
print Slelect_SLide_Btn");
        // Cash stays at 40 because 40 is short of 120, so the buy button opens the shop instead of
        // paying. The red tube is unlocked by the video.
        Assert.Equal(40, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(0, PlayerPrefs.GetInt("YellowTube2"));
        Assert.Equal(1, PlayerPrefs.GetInt("RedTube"));
        // The slime boat stays locked because its purchase is logged as unpaid, and the select
        // button stays hidden.
        Assert.Equal(0, PlayerPrefs.GetInt("SlimeBoat"));
        Assert.DoesNotContain("interstitial", log);
        InOrder(log, "iap: active", "RewardVideoBoatUnlock: active", "[ad] rewarded video shown",
            "Boat Unlocked. Now go to ride.", "Loading_Panel: inactive", "IAPSlimeBoat: active",
            "[purchase] boat1_pack unpaid", "Slelect_SLide_Btn: inactive");
    }

    [Fact]
    public void TheElevatorTakesThePlayerUpToTheStationAndGoesDownFromTheUpperEnd()
    {
        // The timeline is as follows. The body is hidden on entry, and the fade panel is up by 2.2
        // seconds. By 10.3 seconds the player is at PlayerPosition (0,20,0), facing PlayerLook
        // (5,20,0), which is +x or yaw 90. The body is then shown again and the fade panel
        // removed. At the upper end, the collider is disabled by 1.9 seconds and Elevator_Down has
        // started by 2.1 seconds.
        string log = Play(Park + Slides + @"
trigger Player Station/Elevator_System
print Info_Text Text.text
print Player/Body
seconds 2.2
print fade_in_panel
seconds 6
print Player/Body
seconds 0.1
seconds 2
print Player Transform.position
print Player Transform.eulerAngles
print Player/Body
print fade_in_panel
trigger Player Station/UpperEnd
seconds 1.9
print Station/UpperEnd BoxCollider.enabled
seconds 0.2");
        InOrder(log, "Going up...", "Player/Body: inactive", "fade_in_panel: active", "[anim] Elevator_System: Elevator_Up",
            "Player/Body: inactive", "[anim] Station: Door_Open", "Player Transform.position: (0.00, 20.00, 0.00)",
            "eulerAngles: (0.00, 90.00, 0.00)", "Player/Body: active", "fade_in_panel: inactive",
            "[anim] Station: Door_Close", "BoxCollider.enabled: false", "[anim] Elevator_System: Elevator_Down");
    }

    [Fact]
    public void WalkingIntoTheRunningLiftAgainDoesNotStartItTwice()
    {
        string log = Play(Park + Slides + @"
trigger Player Station/Elevator_System
seconds 1
trigger Player Station/Elevator_System
seconds 3");
        // A second touch one second into the ride must not restart the lift, so exactly one
        // Elevator_Up line is expected.
        Assert.Single(log.Split('\n'), line => line == "[anim] Elevator_System: Elevator_Up");
    }

    [Fact]
    public void AnUnlockedSlideRidesTheChosenTubeDownAndTheTubeReturnsToItsStart()
    {
        // The tube is bought and selected first, because a slide needs a chosen tube. Track3 costs
        // 100 to unlock.
        string log = Play(Park + Slides + GoUp + @"
call Player PlayerManager.IncreasePlayerCash 240
trigger Player Stand/120
call Player PlayerManager.On_Buy_Button
call Player PlayerManager.Select_Tube
seconds 3.5
trigger Player Stand/120 exit
trigger Player Track3
print Info_Text Text.text
print Video_Panel
call Player PlayerManager.On_UnlockSlide_Btn
print Slide_Button
call Player PlayerManager.On_Slide_Button
print Track3/Cart/Double
print Track3/Cart/Ring
print Track3/Rider
print Track3/Cart/Camera
seconds 0.5
print Track3/Cart Transform.position
call Player PlayerManager.SlideIsDone
call Player PlayerManager.Return_Tube
print Track3/Cart Transform.position
print Track3/Cart
print Track3/Rider
print Complete_Panel");
        // 40 + 240 = 280 in total. Then 120 is paid for the tube and 100 for the slide, and 1 coin
        // is earned at the finish.
        Assert.Equal(1, PlayerPrefs.GetInt("Track3"));
        Assert.Equal(280 - 120 - 100 + 1, PlayerPrefs.GetInt("Cash"));
        // Riding shows the cart's Double tube and camera and hides the Ring and the rider, and the
        // cart moves to (0,0,5). Return_Tube puts the cart back at the start (0,0,-1), hides it,
        // shows the rider again and opens the complete panel.
        InOrder(log, "Unlock this Slide for 100.", "Video_Panel: active", "spend_cash item=slide_unlock Track3 amount=100",
            "Slide_Button: active", "attractions attraction=slide_purple", "[sound] Wind", "Track3/Cart/Double: active",
            "Track3/Cart/Ring: inactive", "Track3/Rider: inactive", "Track3/Cart/Camera: active",
            "Transform.position: (0.00, 0.00, 5.00)", "earn_cash item=slide_finished_coin amount=1",
            "Transform.position: (0.00, 0.00, -1.00)", "Track3/Cart: inactive", "Track3/Rider: active", "Complete_Panel: active");
    }

    [Fact]
    public void ALockedSlideWithoutCashOpensTheShopAndItsVideoPaysTheRewardOnce()
    {
        // A slide touched with no tube chosen asks for one first. Track3 then offers its unlock,
        // but 40 cash is short of 100, so the shop opens.
        string log = Play(Park + Slides + @"
object Track1
tag Track1 SlideTrack
trigger Player Track1
print Info_Text Text.text
trigger Player Track1 exit
trigger Player Track3
print Info_Text Text.text
call Player PlayerManager.On_UnlockSlide_Btn
print iap
call Player PlayerManager.FreeCashButton
frames 1
print Video_Panel
print Cash_Text Text.text");
        // Track3 stays locked. The free-cash video pays 20 once, giving 40 + 20 = 60, and it
        // closes the video panel and updates the cash label.
        Assert.Equal(0, PlayerPrefs.GetInt("Track3"));
        Assert.Equal(60, PlayerPrefs.GetInt("Cash"));
        InOrder(log, "Select a sliding tube to slide.", "Unlock this Slide for 100.",
            "iap: active", "earn_cash item=free_cash amount=20", "Video_Panel: inactive", "Cash_Text Text.text: 60");
    }

    [Fact]
    public void ThePoolSwitchesToSwimSpeedUntilTheLastWaterIsLeftAndCashUpdatesRefreshTheTexts()
    {
        // Pool and Pool2 are overlapping water triggers.
        string log = Play(Park + @"
object Pool
tag Pool Water
object Pool2
tag Pool2 Water
object Slide1
set Arrow Arrow.Slide_Targets Slide1
trigger Player Pool
trigger Player Pool2
print Player ThirdPersonCharacter.m_MoveSpeedMultiplier
print RideSelectButton
print Arrow
print Arrow/Look ArrowLookat.Target
seconds 3.9
print Info_Text Text.text
seconds 0.2
print Info_Text Text.text
trigger Player Pool exit
print Player ThirdPersonCharacter.m_MoveSpeedMultiplier
trigger Player Pool2 exit
print Player ThirdPersonCharacter.m_MoveSpeedMultiplier
print RideSelectButton");
        // The info text is empty at first and shows the exit hint between 3.9 and 4.1 seconds in.
        // Leaving Pool keeps swim speed 2 because Pool2 is still occupied. Only after leaving the
        // last water does the speed return to 1 and the ride-select button come back.
        InOrder(log, "[sound] Swim", "m_MoveSpeedMultiplier: 2", "RideSelectButton: inactive", "Arrow: active",
            "ArrowLookat.Target: Slide1", "Info_Text Text.text: \n", "Follow the arrow to exit pool.",
            "m_MoveSpeedMultiplier: 2", "m_MoveSpeedMultiplier: 1", "RideSelectButton: active");

        // CashUpdated refreshes all three cash labels from the stored "Cash" value.
        PlayerPrefs.SetInt("Cash", 77);
        EventManager.CashUpdated();
        foreach (string text in new[] { "Cash_Text", "Cash2_Text", "Cash3_Text" })
            Assert.Equal("77", GameObject.Find(text).GetComponent<Text>().text);
    }
}
