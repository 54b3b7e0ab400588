/*
 * Drives the slide-racing game through Play. Play takes a text script that builds the scene and
 * acts on it, and returns a log that the tests search for tagged lines such as "[ad]", "[anim]"
 * and "[sound]". Scene builds one shared world: the player, the camera, the game systems, the
 * menus, three slide trains, an entry trigger, water and a floor. Each test adds its own steps to
 * it. Within a test, later Play calls continue from the state the earlier ones left, and the
 * returned log keeps growing, so the order of the assertion blocks matters. PlayerPrefs keys are
 * set before the first Play to skip the tutorial, seed cash, or switch off ads and sound.
 */
using UnityEngine;
using Xunit;

public class SlideRacingTests : GameTest
{
    /// <summary>
    /// Each "set" assigns a field, and a list value is split on ';', so RaceSlides receives Race0
    /// and Race1. Entry's TargetSlide is SlideA/Train, so touching Entry selects SlideA. Race0 and
    /// Race1 are used only by the race test. The player starts at y 3 above the 40 by 40 floor,
    /// which is why tests wait some frames so the player can land before acting.
    /// </summary>
    const string Scene = @"
scene SlideRacing
object Player PlayerController Rigidbody CapsuleCollider AudioSource
object Player/Model Animator
object Cam Camera CameraMovement CameraEffects SmoothFollow
tag Cam MainCamera
set Cam CameraMovement.Target Player
set Cam SmoothFollow.target Player
object Game GameManager UIHandler SkinsHandler TutorialHandler AudioManager AudioSource ParticleHandler UIParticleHandler ScreenFader CG_MediationHandler VideoAdHandler
set Game GameManager.CurrentSlide none
set Game GameManager.SelectedSlide none
set Game AudioManager.Audio_WaterSplash Splash
set Game AudioManager.Audio_Jump JumpSnd
object UI/Price Text
object UI/Btn Image
object Tube
set Game SkinsHandler.Skins[0].Txt_Price UI/Price
set Game SkinsHandler.Skins[0].SelectUnlockButtonText UI/Price
set Game SkinsHandler.Skins[0].SkinBtnImg UI/Btn
set Game SkinsHandler.Skins[0].SkinImg UI/Btn
set Game SkinsHandler.Skins[0].Go Tube
set Game SkinsHandler.Characters[0].Txt_Price UI/Price
set Game SkinsHandler.Characters[0].SelectUnlockButtonText UI/Price
set Game SkinsHandler.Characters[0].SkinBtnImg UI/Btn
set Game SkinsHandler.Characters[0].SkinImg UI/Btn
set Game SkinsHandler.Characters[0].Go Player/Model
object UI/Finished SlideFinishedMenu
object UI/Finished/Score Text
set UI/Finished SlideFinishedMenu.score UI/Finished/Score
set Game UIHandler.MENU_SlideFinished UI/Finished
object UI/Boats
set Game UIHandler.MENU_ChooseBoat UI/Boats
object UI/Races
set Game UIHandler.MENU_ChooseRaceSlide UI/Races
object UI/Chars
set Game UIHandler.MENU_ChooseCharacter UI/Chars
inactive UI/Finished
inactive UI/Boats
inactive UI/Races
inactive UI/Chars
object SlideA/Train MegaTrainFollow Slide
object SlideA/Cart
set SlideA/Train MegaTrainFollow.carriages[0].carriage SlideA/Cart
object Race0/Train MegaTrainFollow Slide
object Race0/Cart
set Race0/Train MegaTrainFollow.carriages[0].carriage Race0/Cart
object Race1/Train MegaTrainFollow Slide
object Race1/Cart
set Race1/Train MegaTrainFollow.carriages[0].carriage Race1/Cart
set Game GameManager.RaceSlides Race0;Race1
object Entry EnterSlide BoxCollider
tag Entry EnterSlide
set Entry BoxCollider.isTrigger true
set Entry EnterSlide.TargetSlide SlideA/Train
object Water MeshFilter BoxCollider
tag Water Water
set Water BoxCollider.isTrigger true
set Water MeshFilter.mesh WaterMesh
object Pool
tag Pool WaterPlane
object Floor BoxCollider
set Floor BoxCollider.size 40,1,40
set Player Transform.position 0,3,0
";

    /// <summary>
    /// Ride is one complete ride: enter, open the boat menu, take item 0, ride for two seconds,
    /// splash down, close the menus and leave the water. The splash trigger uses the path
    /// SlideA/Cart/Player because by then the player has been reparented under the cart. The string
    /// starts with a newline, so it can be appended directly after another script.
    /// </summary>
    const string Ride = @"
trigger Player Entry
call Game UIHandler.ShowMenuChooseBoat
call Game SkinsHandler.TryUnlockItem 0
seconds 2
trigger SlideA/Cart/Player Water
call Game UIHandler.HideAllMenus
trigger Player Water exit
";

    /// <summary>
    /// This is a getter, so each read returns the current singleton rather than one captured before
    /// a Play call.
    /// </summary>
    static PlayerController P { get { return PlayerController.Instance; } }

    /// <summary>
    /// Splitting on text gives one more piece than there are matches. For example, "a[x]b[x]"
    /// splits into three pieces, so the count is 2.
    /// </summary>
    static int Count(string log, string text)
    {
        return log.Split(text).Length - 1;
    }

    [Fact]
    public void RidingASlideFadesRampsAndPaysOut()
    {
        // TutorialDone=1 skips the tutorial; otherwise menus are refused at the wrong tutorial
        // stage, as the tutorial test shows. The cash total of 11 expected later is measured from
        // this starting 5.
        PlayerPrefs.SetInt("TutorialDone", 1);
        PlayerPrefs.SetInt("Cash", 5);
        // Ten frames let the player land before touching the entry trigger, which should show the
        // prompt and select SlideA's train.
        Play(Scene + "frames 10\ntrigger Player Entry");
        Assert.Equal("Enter Slide!", UIHandler.Instance.TXT_InfoText.text);
        Assert.True(UIHandler.Instance.UI_EnterSlide.activeSelf);
        Assert.Equal("SlideA", GameManager.Instance.SelectedSlide.transform.parent.name);

        // After the boat is taken, 21 frames is the wait used before the player is expected to sit
        // on the cart at local offset (-0.5, 0, 0).
        Play("call Game UIHandler.ShowMenuChooseBoat\ncall Game SkinsHandler.TryUnlockItem 0\nframes 21");
        Assert.Equal("Cart", P.Tr.parent.name);
        Assert.Equal(new Vector3(-0.5f, 0, 0), P.Tr.localPosition);
        // The slide's speed starts ramping at 1, and the 1.05 upper bound allows for the first few
        // frames of that ramp.
        Assert.InRange(GameManager.Instance.CurrentSlide.speed, 1f, 1.05f);
        // After a minute the speed should have settled at exactly 10. Riding also turns the splash
        // loop to 0.15, hides the controls and the fader, and hands the camera to SmoothFollow,
        // which stays within 8 units of the player.
        Play("seconds 60");
        Assert.Equal(10f, GameManager.Instance.CurrentSlide.speed);
        Assert.Equal(0.15f, AudioManager.Instance.Audio_WaterSplashLoop.volume);
        Assert.False(UIHandler.Instance.Controls.activeSelf);
        Assert.False(Object.FindObjectOfType<ScreenFader>().Fader.enabled);
        Assert.False(CameraMovement.Instance.enabled);
        Assert.True(Vector3.Distance(SmoothFollow.Instance.transform.position, P.Tr.position) < 8);

        // Gold is added before the splashdown, so the finished menu's score shows "4". Touching
        // the water should restore the controls and the free camera and silence the splash loop.
        Play("call Game GameManager.AddGold 4\ntrigger SlideA/Cart/Player Water");
        Assert.True(UIHandler.Instance.Controls.activeSelf);
        Assert.True(CameraMovement.Instance.enabled && !SmoothFollow.Instance.enabled);
        Assert.Equal(0f, AudioManager.Instance.Audio_WaterSplashLoop.volume);
        Assert.Equal("4", UIHandler.Instance.MENU_SlideFinished.GetComponent<SlideFinishedMenu>().score.text);
        Play("call UI/Finished SlideFinishedMenu.MoreCash\nframes 1");
        Assert.Equal(11, PlayerPrefs.GetInt("Cash"));
        // RateNowInt counts finished rides. It is 1 here, 2 after the next ride and 0 after the
        // third, so it wraps back to 0 on the third finish.
        Assert.Equal(1, PlayerPrefs.GetInt("RateNowInt"));

        // This first hides the menu and leaves the water to close the first ride, then runs a full
        // Ride. Exactly one interstitial should appear in the whole log so far.
        string log = Play("call Game UIHandler.HideAllMenus\ntrigger Player Water exit" + Ride);
        Assert.Equal(2, PlayerPrefs.GetInt("RateNowInt"));
        Assert.Equal(1, Count(log, "[ad] interstitial shown"));
        Play(Ride);
        Assert.Equal(0, PlayerPrefs.GetInt("RateNowInt"));
    }

    [Fact]
    public void NoAdsAndMutedAudioKeepRidesQuiet()
    {
        PlayerPrefs.SetInt("TutorialDone", 1);
        PlayerPrefs.SetInt("NoAdsUnlocked", 1);
        PlayerPrefs.SetInt("MuteAudio", 1);
        // Two rides are run. Replace adds a volume print after the two-second wait in the second
        // copy only, so the print happens while the splash loop would normally be playing.
        string log = Play(Scene + "frames 10" + Ride + Ride.Replace("seconds 2", "seconds 2\nprint Audio_WaterSplashLoop AudioSource.volume"));
        Assert.DoesNotContain("[ad]", log);
        Assert.Contains("[analytics] Ads interstitial=no ad shown", log);
        // Carriage returns are stripped so the "\n" that ends the expected line matches whether
        // the log uses CRLF or LF. With MuteAudio the loop volume stays 0, not the 0.15 seen in
        // the first test.
        Assert.Contains("Audio_WaterSplashLoop AudioSource.volume: 0\n", log.Replace("\r", ""));
    }

    [Fact]
    public void ARaceUsesOnlyItsSlideShiftsSidewaysAndEndsAtTheWaterSpawn()
    {
        PlayerPrefs.SetInt("TutorialDone", 1);
        // WaterSpawn is at (5,1,5), and PrepareRaceSlide 1 chooses Race1. Left is then held for
        // one second.
        Play(Scene + @"object Spawn
set Spawn Transform.position 5,1,5
set Game GameManager.WaterSpawn Spawn
frames 10
call Game UIHandler.ShowMenuChooseRaceSlide
call Game GameManager.PrepareRaceSlide 1
call Game SkinsHandler.TryUnlockItem 0
seconds 2
call Race1/Cart/Player PlayerController.SetRaceLeft true
seconds 1");
        // GameObject.Find returns null for an object that is inactive or destroyed, so the unused
        // Race0 has been removed or hidden.
        Assert.Null(GameObject.Find("Race0"));
        Assert.Equal("Race1", P.Tr.parent.parent.name);
        Assert.True(UIHandler.Instance.RaceControls.activeSelf);
        // Holding left for one second reaches a side offset of +1.25. Holding right for two
        // seconds then ends at exactly -1.25, so the offset is clamped at ±1.25. Releasing both
        // for three seconds returns the offset to just under 0.
        Assert.Equal(1.25f, P.Tr.localPosition.z);
        Play("call Race1/Cart/Player PlayerController.SetRaceLeft false\ncall Race1/Cart/Player PlayerController.SetRaceRight true\nseconds 2");
        Assert.Equal(-1.25f, P.Tr.localPosition.z);
        Play("call Race1/Cart/Player PlayerController.SetRaceRight false\nseconds 3");
        Assert.InRange(P.Tr.localPosition.z, -0.01f, 0f);
        Play("trigger Race1/Cart/Player Water");
        // In a race, the splashdown teleports the player to WaterSpawn instead of leaving them
        // swimming, and hides the race controls.
        Assert.Equal(new Vector3(5, 1, 5), P.Tr.position);
        Assert.False(P.IsInWater);
        Assert.False(UIHandler.Instance.RaceControls.activeSelf);
    }

    [Fact]
    public void TheStickTurnsThePlayerToTheCamerasDirectionAndCapsItsSpeed()
    {
        // The camera sits at x -7 facing +x (yaw 90), and the stick is held at half forward for
        // one second. The player should turn to about yaw 90, move 0.5 to 0.75 units along +x, and
        // set the Movement float to exactly the stick value 0.5. With no TutorialDone key set,
        // moving also advances the tutorial to its Jump stage.
        Play(Scene + "frames 60\nset Cam Transform.position -7,5,0\nset Cam Transform.eulerAngles 0,90,0\naxis Vertical 0.5\nseconds 1");
        Assert.InRange(P.Tr.eulerAngles.y, 70f, 100f);
        Assert.InRange(P.Tr.position.x, 0.5f, 0.75f);
        Assert.InRange(P.Tr.position.z, 0f, 0.3f);
        Assert.Equal(0.5f, P.CharacterAnimator.GetFloat("Movement"));
        Assert.Equal(TutorialHandler.TutorialStates.Jump, TutorialHandler.Instance.TutorialState);
        // Dance plays whatever clip is on the player's AudioSource and fires DanceNow on the Model
        // animator.
        string log = Play("set Player AudioSource.clip DanceMusic\ncall Player PlayerController.Dance");
        Assert.Contains("[anim] Model: DanceNow", log);
        Assert.Contains("[sound] DanceMusic", log);
    }

    [Fact]
    public void JumpsWaitAQuarterSecondAfterLandingAndAirJumpsHalfASecondAfterLeaving()
    {
        // After 40 frames the player has just landed, so an immediate jump is refused.
        string log = Play(Scene + "set Player PlayerController.JumpForce 4\nframes 40\ncall Player PlayerController.Jump");
        Assert.True(P.Grounded);
        Assert.DoesNotContain("[anim] Model: Jump", log);
        // The jump after 20 more frames is accepted. The one 10 frames later, while airborne, is
        // refused, so there is only one Jump line.
        log = Play("frames 20\ncall Player PlayerController.Jump\nframes 10\ncall Player PlayerController.Jump");
        Assert.Equal(1, Count(log, "[anim] Model: Jump"));
        Assert.False(P.Grounded);
        // This script has one Jump call, yet the count goes from 1 to 2: the log accumulates
        // across Play calls, and this air jump is accepted.
        log = Play("frames 30\ncall Player PlayerController.Jump");
        Assert.Equal(2, Count(log, "[anim] Model: Jump"));
        // Three Jump calls raise the count from 2 to 4, so exactly one of them is refused.
        log = Play("seconds 3\ncall Player PlayerController.Jump\nseconds 3\ncall Player PlayerController.Jump\nframes 3\ncall Player PlayerController.Jump");
        Assert.Equal(4, Count(log, "[anim] Model: Jump"));
        Assert.Contains("[sound] JumpSnd", log);
    }

    [Fact]
    public void OnlyGroundSteeperThanTheSlideAngleMakesThePlayerSlide()
    {
        // The player first rests on the flat floor, then is dropped onto a ramp pitched 30 degrees
        // and stays unsliding. When the ramp is tilted to 50 degrees the player slides within two
        // frames, so the threshold lies between 30 and 50 degrees.
        Play(Scene + @"set Player PlayerController.CanSlide true
object Ramp BoxCollider
set Ramp Transform.position 30,0,0
set Ramp Transform.eulerAngles 30,0,0
set Ramp BoxCollider.size 10,1,10
frames 60");
        Assert.False(P.Sliding);
        Play("set Player Transform.position 30,2,0\nframes 30");
        Assert.True(P.Grounded);
        Assert.False(P.Sliding);
        Play("set Ramp Transform.eulerAngles 50,0,0\nframes 2");
        Assert.True(P.Sliding);
    }

    [Fact]
    public void InWaterThePlayerSwimsUpAndJumpsOutNearTheSurface()
    {
        // The player is placed 1.5 units down inside the water trigger. Entering the water makes
        // them swim, blocks jumping and plays the splash.
        string log = Play(Scene + "set Player Transform.position 50,-1.5,0\nframes 1\ntrigger Player Water\nframes 5");
        Assert.True(P.Swimming);
        Assert.False(P.JumpReady);
        Assert.Contains("[sound] Splash", log);
        // After two seconds the player should have risen to between 0.25 below the surface and the
        // surface. A jump from there leaves the water with y above 0.
        Play("seconds 2");
        Assert.InRange(P.Tr.position.y, -0.25f, 0f);
        Play("call Player PlayerController.Jump\nframes 10");
        Assert.False(P.Swimming);
        Assert.True(P.Tr.position.y > 0);
    }

    [Fact]
    public void ACoinPaysOneCashAndFliesToTheGoldLabel()
    {
        PlayerPrefs.SetInt("Cash", 7);
        // Cash 7 plus one coin gives 8, and the gold label shows the same value. The UI particle
        // flies to UI_Gold. Two CoinSnd lines are expected for this single coin.
        string log = Play(Scene + @"set Game AudioManager.Audio_GetCoins CoinSnd
object UI/Gold Text
set Game GameManager.Txt_Gold UI/Gold
set Game GameManager.UI_Gold UI/Gold
object UI/P0 Particle Image
inactive UI/P0
set Game UIParticleHandler.Particles UI/P0
object Coin BoxCollider
tag Coin Coin
frames 5
trigger Player Coin
seconds 1");
        Assert.Null(GameObject.Find("Coin"));
        Assert.Equal(8, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("8", GameManager.Instance.Txt_Gold.text);
        Assert.Equal(GameManager.Instance.UI_Gold, UIParticleHandler.Instance.Particles[0].Target);
        Assert.Equal(2, Count(log, "[sound] CoinSnd"));
    }

    [Fact]
    public void TheTutorialOpensEachMenuAtItsStageOnlyAndEndsForGood()
    {
        // With the tutorial active, the boat menu opened before moving and the race menu opened
        // after jumping are both refused, and the stage stops at EnterSlide.
        string log = Play(Scene + "frames 30\ncall Game UIHandler.ShowMenuChooseBoat\naxis Vertical 1\nframes 2\naxis Vertical 0\nframes 20\ncall Player PlayerController.Jump\nseconds 1\ncall Game UIHandler.ShowMenuChooseRaceSlide");
        Assert.False(UIHandler.Instance.MENU_ChooseBoat.activeSelf);
        Assert.False(UIHandler.Instance.MENU_ChooseRaceSlide.activeSelf);
        Assert.Equal(TutorialHandler.TutorialStates.EnterSlide, TutorialHandler.Instance.TutorialState);
        // Only after touching Entry does the boat menu open. After a ride, the character menu is
        // still refused but the race menu opens.
        Play("trigger Player Entry\ncall Game UIHandler.ShowMenuChooseBoat");
        Assert.True(UIHandler.Instance.MENU_ChooseBoat.activeSelf);
        Play(Ride + "call Game UIHandler.ShowMenuChooseCharacter\ncall Game UIHandler.ShowMenuChooseRaceSlide");
        Assert.False(UIHandler.Instance.MENU_ChooseCharacter.activeSelf);
        Assert.True(UIHandler.Instance.MENU_ChooseRaceSlide.activeSelf);
        // Preparing a race opens the boat menu. Finishing the race moves the tutorial to
        // SelectCharacter with no finished menu and no ad.
        Play("call Game GameManager.PrepareRaceSlide 0");
        Assert.True(UIHandler.Instance.MENU_ChooseBoat.activeSelf);
        log = Play("call Game SkinsHandler.TryUnlockItem 0\nseconds 2\ntrigger Race0/Cart/Player Water");
        Assert.Equal(TutorialHandler.TutorialStates.SelectCharacter, TutorialHandler.Instance.TutorialState);
        Assert.False(UIHandler.Instance.MENU_SlideFinished.activeSelf);
        Assert.DoesNotContain("[ad]", log);
        Play("call Game UIHandler.ShowMenuChooseCharacter");
        Assert.True(UIHandler.Instance.MENU_ChooseCharacter.activeSelf);
        Assert.False(TutorialHandler.Instance.Tutorial);
        // A fresh TutorialHandler also reports Tutorial false, so the finished state outlives the
        // instance.
        Assert.False(new GameObject("NextRun").AddComponent<TutorialHandler>().Tutorial);
    }

    [Fact]
    public void TheCameraFollowsOrbitsWithUpperTouchesFliesToMarkersAndPlaysTheIntro()
    {
        // W0 and then W1 are intro waypoints. The camera starts exactly at W0, is within 1 to 3
        // units of W1 after one second, and ends the intro by 1.5 seconds.
        Play(Scene + @"object W0
set W0 Transform.position 0,20,-20
object W1
set W1 Transform.position 5,15,-10
set Cam CameraMovement.CameraWaypoints W0;W1
set Cam CameraMovement.StartAnimation true
object Marker
set Marker Transform.position 10,4,10
frames 1");
        Transform cam = CameraMovement.Instance.transform;
        Assert.Equal(new Vector3(0, 20, -20), cam.position);
        Play("seconds 1");
        Assert.InRange(Vector3.Distance(cam.position, new Vector3(5, 15, -10)), 1f, 3f);
        Assert.True(CameraMovement.Instance.StartAnimation);
        Play("seconds 0.5");
        Assert.False(CameraMovement.Instance.StartAnimation);
        // After the intro the camera follows the player 5 units above and more than 3 units behind
        // along z.
        Play("seconds 3");
        Assert.InRange(cam.position.y - P.Tr.position.y, 4.9f, 5.1f);
        Assert.True(cam.position.z < -3);
        // A drag near the bottom of the screen (y 100) leaves the yaw at about 0. The same drag
        // higher up (y 800) orbits the camera to yaw 40 to 70, and the player is turned to match.
        Play("touch Began 960 100\nframes 1\ntouch Moved 960 100 100 0\nframes 1");
        Assert.InRange(Mathf.DeltaAngle(0, cam.eulerAngles.y), -1f, 1f);
        Play("touch Began 960 800\nframes 1\ntouch Moved 960 800 100 0\nframes 1");
        Assert.InRange(cam.eulerAngles.y, 40f, 70f);
        Assert.InRange(Mathf.DeltaAngle(cam.eulerAngles.y, P.Tr.eulerAngles.y), -1f, 1f);
        // QuickShow parks the camera exactly on the marker and holds QuickShowTarget for between
        // 3.5 and 5 seconds. After that the target is cleared and the camera moves away again.
        Play("touch Ended 960 800\ncall Cam CameraMovement.QuickShow Marker\nseconds 3.5");
        Assert.Equal(new Vector3(10, 4, 10), cam.position);
        Assert.NotNull(CameraMovement.Instance.QuickShowTarget);
        Play("seconds 1.5");
        Assert.Null(CameraMovement.Instance.QuickShowTarget);
        Play("seconds 1");
        Assert.True(Vector3.Distance(cam.position, new Vector3(10, 4, 10)) > 1);
    }

    [Fact]
    public void TheFogFollowsTheWaterPlaneAndDragsDecay()
    {
        // Raising the WaterPlane-tagged Pool to y 20, above the camera, switches the fog to the
        // underwater colour. Lowering it back restores the area colour.
        Play(Scene + @"set Cam CameraEffects.UnderwaterFogColor 0,0,1
set Cam CameraEffects.AreaFogColor 1,1,1
object Panel CameraTouchPanel
frames 5
set Pool Transform.position 0,20,0
frames 1");
        Assert.Equal(new Color(0, 0, 1), RenderSettings.fogColor);
        // A drag gives a positive force that falls below half within one frame. At double time
        // scale, a further drag and frame must not push the x force below 0.
        Play("set Pool Transform.position 0,0,0\nframes 1\ncall Panel CameraTouchPanel.OnDrag 192,108");
        Assert.Equal(new Color(1, 1, 1), RenderSettings.fogColor);
        Vector2 force = Object.FindObjectOfType<CameraTouchPanel>().DragForce;
        Assert.True(force.x > 0 && force.y > 0);
        Play("frames 1");
        Assert.True(Object.FindObjectOfType<CameraTouchPanel>().DragForce.x < force.x / 2);
        Time.timeScale = 2;
        Play("call Panel CameraTouchPanel.OnDrag 192,108\nframes 1");
        Assert.True(Object.FindObjectOfType<CameraTouchPanel>().DragForce.x >= 0);
    }
}
