/*
 * Builds a slide in the Build scene and checks where BuildController places and links pieces, how
 * the builder and camera follow, bulldozing, the low-height cleanup, colour selection behind a
 * rewarded video, and a test ride with its finish time. Each new clone is linked to the previous
 * piece through NextTrack and PrevTrack, and lastTrack lists the chain from Starter on. The Race
 * script checks PlayerSpawner, with each test completing its last line to pick the rival prefab.
 */
using Xunit;

public class SlideCreatorTests : GameTest
{
    // The pieces as Resources prefabs, the starter, the builder with its camera, the finish panel.
    const string Creator = @"
scene Build
object PipeTrack Track SpawnAble
prefab PipeTrack
object HighStraight Track SpawnAble
prefab HighStraight
object StraightLeft Track
prefab StraightLeft
object SlidingPedestrian TrackCart PedestrianSlider CheckDone
object SlidingPedestrian/Cam Camera
prefab SlidingPedestrian
object Starter Track
object Cam2 Camera
set Cam2 Transform.position 0,5,-10
object Build BuildController
set Build BuildController.startTrack Starter
set Build BuildController.first Starter
set Build BuildController.spawnPos Starter
set Build BuildController.camera2 Cam2
object Finish/time Text
inactive Finish
set Build BuildController.Finish Finish
object Ads CG_MediationHandler VideoAdHandler FirebaseManager
object Loading LoadingScreen
object LoadPanel
inactive LoadPanel
set Loading LoadingScreen.Loading_Panel LoadPanel
object Ball
frames 1
";

    [Fact]
    public void PiecesAreLinkedWhereTheCodePutsThemAndTheBuilderFollows()
    {
        string log = Play(Creator + @"
call Build BuildController.PlaceHighStraight
call Build BuildController.Place
seconds 5
print PipeTrack(Clone) Transform.position
print HighStraight(Clone) Track.NextTrack
print PipeTrack(Clone) Track.PrevTrack
print Builder Transform.position
print Cam2 Transform.forward
print SlideLeft
print SlideDownStraight");
        // PipeTrack lands at (0, -3.2, 11.32) and the builder is moved onto it.
        Assert.Contains("PipeTrack(Clone) Transform.position: (0.00, -3.20, 11.32)", log);
        Assert.Contains("HighStraight(Clone) Track.NextTrack: PipeTrack(Clone)", log);
        Assert.Contains("PipeTrack(Clone) Track.PrevTrack: HighStraight(Clone)", log);
        Assert.Contains("Builder Transform.position: (0.00, -3.20, 11.32)", log);
        // Cam2 at (0, 5, -10) looking at the builder: offset (0, -8.2, 21.32), length about 22.84,
        // gives forward (0, -0.36, 0.93) after the 5 seconds.
        Assert.Contains("Cam2 Transform.forward: (0.00, -0.36, 0.93)", log);
        // After these pieces the left-turn button is active and the down-straight button hidden.
        Assert.Contains("SlideLeft: active", log);
        Assert.Contains("SlideDownStraight: inactive", log);
    }

    [Fact]
    public void ALeftTurnChangesTheHeadingAndBulldozingItUndoesTheTurnButKeepsTheStarter()
    {
        string log = Play(Creator + @"
call Build BuildController.PlaceHighStraight
call Build BuildController.Place
call Build BuildController.PlaceStraightLeft
frames 1
print SlideLeft
call Build BuildController.Place
frames 1
print Builder Transform.position
call Build BuildController.Bulldoze
call Build BuildController.Bulldoze
call Build BuildController.Place
frames 1
print Builder Transform.position
call Build BuildController.Bulldoze
call Build BuildController.Bulldoze
call Build BuildController.Bulldoze
call Build BuildController.Bulldoze
frames 1
print Build BuildController.lastTrack
print Starter");
        // Placing the left turn hides SlideLeft and moves the builder off the z axis, to (-7.75,
        // -3.10, 18.82).
        Assert.Contains("SlideLeft: inactive\nBuilder Transform.position: (-7.75, -3.10, 18.82)", log);
        // After two bulldozes the next placement heads along +z again, 5 beyond the first
        // PipeTrack's 11.32.
        Assert.Contains("Builder Transform.position: (0.00, -3.20, 16.32)", log);
        // Four more bulldozes remove every placed piece but leave Starter in the chain and active.
        Assert.Contains("Build BuildController.lastTrack: Starter\n", log);
        Assert.Contains("Starter: active", log);
    }

    [Fact]
    public void APieceAtOrBelowMinus37IsRemovedButNeverTheStarter()
    {
        // Starter at -36 puts the next piece at or below -37, so it is removed and lastTrack holds
        // only Starter; moving Starter itself to -40 does not remove it.
        string log = Play(Creator.Replace("object Cam2", "set Starter Transform.position 0,-36,0\nobject Cam2") + @"
call Build BuildController.PlaceHighStraight
frames 1
print Build BuildController.lastTrack
set Starter Transform.position 0,-40,0
frames 2
print Starter");
        Assert.Contains("Build BuildController.lastTrack: Starter\n", log);
        Assert.Contains("Starter: active", log);
    }

    [Fact]
    public void AChosenColourReachesTheSlideOnlyAfterTheRewardVideo()
    {
        string log = Play(Creator + @"
call Build BuildController.SelectColor 3
print Build BuildController.slideColor1.color
print Build BuildController.slideColor.color
call Build BuildController.SelectColor
frames 1
print Build BuildController.slideColor.color");
        // SelectColor 3 only sets the preview colour, green.
        Assert.Contains("slideColor1.color: RGBA(0.000, 1.000, 0.000, 1.000)", log);
        // The slide stays white until the parameterless SelectColor shows the rewarded video.
        Assert.Contains("slideColor.color: RGBA(1.000, 1.000, 1.000, 1.000)\n[ad] rewarded video shown", log);
        Assert.Contains("[analytics] rewarded_video placement=slide_creator_green", log);
        // After the video the slide takes the green preview colour.
        Assert.EndsWith("slideColor.color: RGBA(0.000, 1.000, 0.000, 1.000)\n", log);
    }

    [Fact]
    public void TheRiderRunsTheChainAndTheFinishShowsTheTimeThenTheInterstitial()
    {
        // P starts the ride: Cam2 turns off and the rider begins on Starter, reaching HighStraight
        // within a second.
        string log = Play(Creator + @"
call Build BuildController.PlaceHighStraight
call Build BuildController.Place
key P
frames 1
print Cam2
print SlidingPedestrian(Clone) TrackCart.CurrentTrack
seconds 1
print SlidingPedestrian(Clone) TrackCart.CurrentTrack
seconds 1.5
print Finish/time Text.text
print SlidePlay
print LoadPanel
seconds 2
print LoadPanel
call Build BuildController.BuildingMode
frames 1
print SlidingPedestrian(Clone)
print SlidePlay");
        Assert.Contains("Cam2: inactive", log);
        Assert.Contains("TrackCart.CurrentTrack: Starter", log);
        Assert.Contains("TrackCart.CurrentTrack: HighStraight(Clone)", log);
        // About 2.1 seconds of riding, shown as minutes and seconds.
        Assert.Contains("Finish/time Text.text: 00: 02.1", log);
        // The finish hides SlidePlay and shows the loading panel, then the interstitial runs and
        // the panel is hidden again within 2 seconds.
        Assert.Contains("SlidePlay: inactive\nLoadPanel: active\n[ad] interstitial shown\nLoadPanel: inactive", log);
        // BuildingMode destroys the rider clone and brings SlidePlay back.
        Assert.Contains("SlidingPedestrian(Clone): missing\nSlidePlay: active", log);
    }

    [Fact]
    public void ARideOfOverAMinuteShowsItsMinutes()
    {
        // Speed 0.15 slows the rider so the ride lasts more than a minute.
        string log = Play(Creator.Replace("prefab SlidingPedestrian", "set SlidingPedestrian TrackCart.speed 0.15\nprefab SlidingPedestrian") + @"
call Build BuildController.Play
seconds 68
print Finish
print Finish/time Text.text");
        Assert.Contains("Finish: active", log);
        // 68 seconds in, the text shows 1 minute and 6 seconds, so the minutes field is filled.
        Assert.Contains("Finish/time Text.text: 01: 06.", log);
    }

    [Fact]
    public void OnlyACollisionWithTheNewestPieceBulldozesIt()
    {
        string log = Play(Creator + @"
call Build BuildController.PlaceHighStraight
call Build BuildController.Place
collide HighStraight(Clone) Ball
frames 1
print Build BuildController.lastTrack
collide PipeTrack(Clone) Ball
frames 1
print Build BuildController.lastTrack");
        // A collision with HighStraight, not the newest piece, leaves all three; one with
        // PipeTrack removes it.
        Assert.Contains("lastTrack: Starter;HighStraight(Clone);PipeTrack(Clone)\n", log);
        Assert.Contains("lastTrack: Starter;HighStraight(Clone)\n", log);
    }

    /// <summary>
    /// Ends with the AIPrefab setter left open: each test appends either Rival or none.
    /// </summary>
    const string Race = @"
scene Race
object Boat TrackCartWaterSlide
prefab Boat
object Rival TrackCartWaterSlide
prefab Rival
object Start Track
set Start Transform.position 0,0,10
set Start Transform.eulerAngles 0,90,0
object Spawn
set Spawn Transform.position 1,0,10
object Spawner PlayerSpawner
set Spawner PlayerSpawner.PlayerPrefab Boat
set Spawner PlayerSpawner.TrackStart Start
set Spawner PlayerSpawner.SpawnPosition Spawn
set Spawner PlayerSpawner.AIPrefab ";

    [Fact]
    public void TheRivalStartsFourUnitsAheadOfThePlayerOnTheStartTrack()
    {
        string log = Play(Race + @"Rival
print SpawnParent/Boat(Clone) Transform.position
print SpawnParent/Rival(Clone) Transform.position
print SpawnParent/Rival(Clone) TrackCartWaterSlide.CurrentTrack");
        // Start is turned 90° about y, so its forward is +x: the player spawns at the spawn point
        // (1, 0, 10) and the rival 4 units further along x at (5, 0, 10), on the Start track.
        Assert.Contains("Boat(Clone) Transform.position: (1.00, 0.00, 10.00)", log);
        Assert.Contains("Rival(Clone) Transform.position: (5.00, 0.00, 10.00)", log);
        Assert.Contains("CurrentTrack: Start", log);
    }

    [Fact]
    public void WithoutARivalPrefabOnlyThePlayerSpawns()
    {
        string log = Play(Race + @"none
print SpawnParent/Boat(Clone)
print SpawnParent/Rival(Clone)");
        // With AIPrefab none, SpawnParent holds only the player clone.
        Assert.Contains("SpawnParent/Boat(Clone): active\nSpawnParent/Rival(Clone): missing", log);
    }
}
