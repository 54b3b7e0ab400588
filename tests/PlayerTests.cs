/*
 * Tests for the script runner, using a train mini-game scene and a script with faulty lines to
 * show how errors appear in the log.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    /// <summary>
    /// The scene runs for eight seconds and then registers five hits on the character before
    /// printing the reward panel text.
    /// </summary>
    const string TrainScene = @"
scene TrainMiniGame
object BlackScreen Image
tag BlackScreen BlackScreen
object Game TrainMiniGameController AudioSource
object Gates/LeftA Animation
object Gates/RightA Animation
object Train Animator
set Game TrainMiniGameController.leftGates Gates/LeftA
set Game TrainMiniGameController.rightGates Gates/RightA
set Game TrainMiniGameController.TrainAnimator Train
set Game TrainMiniGameController.AS Game
object Ads CG_MediationHandler VideoAdHandler FirebaseManager
seconds 8
call Game TrainMiniGameController.CharacterHit
call Game TrainMiniGameController.CharacterHit
call Game TrainMiniGameController.CharacterHit
call Game TrainMiniGameController.CharacterHit
call Game TrainMiniGameController.CharacterHit
print panelRewardText Text.text";

    [Fact]
    public void TheReadmeExampleRunsTheTrainAndOffersTheContinue()
    {
        string log = Play(TrainScene);
        Assert.Contains("[sound] TrainWhistle", log);
        Assert.Contains("[anim] Train: train_", log);
        // Five hits with no cash earned bring up the continue offer and pause the game, so
        // timeScale is 0.
        Assert.Contains("panelRewardText Text.text: If you quit now you'll earn 0 cash. Continue ?", log);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void AWrongLineIsReportedWithItsNumberAndTheRunGoesOn()
    {
        string log = Play("bogus\nobject A NoSuchType\nobject B Image\nprint B");
        Assert.Contains("line 1: unknown command bogus", log);
        Assert.Contains("line 2: unknown component type NoSuchType", log);
        Assert.Contains("B: active", log);
    }
}
