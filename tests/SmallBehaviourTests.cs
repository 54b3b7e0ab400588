/*
 * Checks small stand-alone components. Each test builds only what the component needs, advances
 * time, and then inspects transforms, materials, sprites and active state. T, C and On look
 * objects up by their path-like names.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmallBehaviourTests : GameTest
{
    static Transform T(string name) { return GameObject.Find(name).transform; }
    static X C<X>(string name) { return GameObject.Find(name).GetComponent<X>(); }
    /// <summary>
    /// GameObject.Find skips inactive objects, so On reports false both for missing objects and for
    /// inactive ones.
    /// </summary>
    static bool On(string name) { var go = GameObject.Find(name); return go != null && go.activeInHierarchy; }

    [Fact]
    public void MoversFloatPingPongTurnShadowAndScroll()
    {
        // All the checks below are taken after 1.25 seconds.
        Play(@"
object Float Floater
set Float Transform.position 0,1,0
object Ping PingPongMovement
set Ping PingPongMovement.TargetPosition 0,2,0
object Arrow ArrowLookat
object Goal
set Goal Transform.position 10,0,0
set Arrow ArrowLookat.Target Goal
object Ground BoxCollider
set Ground Transform.localScale 20,1,20
object Jumper
set Jumper Transform.position 3,5,0
object Shade Shadow
set Shade Shadow.Target Jumper
object Reset ResetRotation
object Items/a
object Items/b
set Items/a Transform.eulerAngles 0,45,0
set Reset ResetRotation.Items Items/a;Items/b
object Blob BlobScrollUVs MeshRenderer
seconds 1.25");
        // The floater, starting at y 1, has dipped to 0.86 to 0.99. The ping-pong mover heading
        // for y 2 is halfway, at 1.5. The arrow faces the goal at +x with yaw about 90.
        Assert.InRange(T("Float").position.y, 0.86f, 0.99f);
        Assert.Equal(1.5f, T("Ping").position.y, 3);
        Assert.InRange(T("Arrow").eulerAngles.y, 88f, 90.01f);
        // The ground box spans y -0.5 to 0.5, so the shadow sits 0.1 above its top at the jumper's
        // x and z. The UV offset of 6.25 after 1.25 seconds is 5 units per second.
        Assert.Equal(new Vector3(3, 0.6f, 0), T("Shade").position);
        Assert.Equal(6.25f, C<MeshRenderer>("Blob").material.mainTextureOffset.y, 3);
        // Items/b is tilted and, one frame later, is expected to be back at Items/a's 45-degree
        // yaw. The jumper is moved off the ground, and the shadow then drops to 1 below it.
        T("Items/b").Rotate(10, 0, 0);
        T("Jumper").position = new Vector3(30, 5, 0);
        Play("frames 1");
        Assert.Equal(45f, T("Items/b").eulerAngles.y, 2);
        Assert.Equal(new Vector3(30, 4, 0), T("Shade").position);
    }

    [Fact]
    public void TimersShowHideSwapAndPulse()
    {
        Play(@"
object R123 Random123
object t
inactive t
set R123 Random123.t t
object Dis Disabler
object DT DisableTimer
object DoS DeactivateOnStart
object Swap SpriteSwap Image
set Swap SpriteSwap.sprites A;B
object Idle UIScaler
object Pulse CG_UIScaler
frames 1");
        // The reference is taken now because Find cannot see Dis once it has switched itself off.
        var dis = GameObject.Find("Dis");
        Assert.False(On("DoS"));
        Assert.False(C<UIScaler>("Idle").enabled);
        // The pulse shrinks below half scale by 0.6 seconds. By 3.6 seconds it has disabled itself
        // and restored scale one, and Random123 has activated t.
        C<CG_UIScaler>("Pulse").SinglePulse();
        Play("seconds 0.6");
        Assert.True(T("Pulse").localScale.x < 0.5f);
        Play("seconds 3");
        Assert.True(On("t"));
        Assert.False(C<CG_UIScaler>("Pulse").enabled);
        Assert.Equal(Vector3.one, T("Pulse").localScale);
        Assert.Null(C<Image>("Swap").sprite);
        Assert.False(On("Dis"));
        dis.SetActive(true);
        Play("seconds 3.5");
        Assert.True(On("Dis"));
        // This passes when the swapped sprite's name is contained in "AB", so either A or B is
        // accepted.
        Assert.Contains(C<Image>("Swap").sprite.name, "AB");
        Assert.True(On("DT"));
        // Once reactivated, Dis stays on through 3.5 seconds and is off by 6.5. DisableTimer goes
        // off between 7.1 and 10.1 seconds.
        Play("seconds 3");
        Assert.False(On("Dis"));
        Assert.False(On("DT"));
    }

    [Fact]
    public void PoolsReuseTheirItems()
    {
        string log = Play(@"
object PH ParticleHandler
object Poof1 ParticleSystem
object Poof2 ParticleSystem
set PH ParticleHandler.PS_JumpAndLand Poof1;Poof2
object UI UIParticleHandler
object UI/P1 Particle Image RectTransform
object UI/P2 Particle Image RectTransform
set UI/P1 Particle.img UI/P1
set UI/P2 Particle.img UI/P2
inactive UI/P1
inactive UI/P2
set UI UIParticleHandler.Particles UI/P1;UI/P2
object Gold
set Gold Transform.position 0,100,0
object Pool QuickFXPool
object Pool2 QuickFXPool
frames 1
call PH ParticleHandler.SpawnParticles JumpAndLand 1,2,3
call PH ParticleHandler.SpawnParticles JumpAndLand 4,5,6
call PH ParticleHandler.SpawnParticles JumpAndLand 7,8,9
call UI UIParticleHandler.ShowParticles Star 3 10,10 Gold
seconds 1.5");
        // With three spawns over two pooled systems, the log must end with Poof1 and then Poof2,
        // and Poof2 keeps the second spawn's position (4,5,6).
        Assert.EndsWith("[particles] Poof1\n[particles] Poof2\n", log);
        Assert.Equal(new Vector3(4, 5, 6), T("Poof2").position);
        // Of the two QuickFXPool objects, Pool2 no longer exists.
        Assert.Null(GameObject.Find("Pool2"));
        // Three UI particles are requested from two pooled items. The index ends at 0, the Star
        // sprite is applied, and P1 has reached Gold's position by 1.5 seconds. Both items are
        // inactive half a second later.
        Assert.Equal(0, UIParticleHandler.Instance.CurrentParticle);
        Assert.Equal("Star", C<Image>("UI/P2").sprite.name);
        Assert.Equal(new Vector3(0, 100, 0), T("UI/P1").position);
        Play("seconds 0.5");
        Assert.False(On("UI/P1") || On("UI/P2"));
    }

    [Fact]
    public void FaderSlideCharacterDepthAndKeptObjects()
    {
        Play(@"
object Screen ScreenFader
object Img Image
set Screen ScreenFader.Fader Img
object Slide Slide
object S/a
inactive S/a
set Slide Slide.SlideObjects S/a
object Cam Camera EnableDepthBuffer
object Boy Animator
object Chars CharacterSelection
set Chars CharacterSelection.Characters[0].CharacterObject Boy
set Chars CharacterSelection.Characters[0].CharacterAnimator Boy
set Chars CharacterSelection.Characters[0].CharacterAvatar BoyAvatar
object Keep DontDestroyGO
object Btn MainMenuBtn
frames 5");
        var fader = C<ScreenFader>("Screen");
        // After the first frames the fader has finished fading out and disabled both itself and
        // its image. StartFadeIn then takes the image to full alpha within 21 frames.
        Assert.True(fader.FadingOutDone && !fader.enabled && !fader.Fader.enabled);
        fader.StartFadeIn();
        Play("frames 21");
        Assert.True(fader.FadingInDone && fader.Fader.enabled && fader.Fader.color.a >= 1);
        Assert.Equal(DepthTextureMode.Depth, C<Camera>("Cam").depthTextureMode);
        // ResetSlide reactivates the inactive slide objects.
        C<Slide>("Slide").ResetSlide();
        Assert.True(On("S/a"));
        // Choosing Santa hides the boy object, and choosing BoyDefault applies BoyAvatar to its
        // animator.
        C<CharacterSelection>("Chars").SetCharacter(CharacterSelection.CharacterType.Santa);
        Assert.False(On("Boy"));
        C<CharacterSelection>("Chars").SetCharacter(CharacterSelection.CharacterType.BoyDefault);
        Assert.Equal("BoyAvatar", C<Animator>("Boy").avatar.name);
        // After the main menu loads, the DontDestroyGO object remains and the fader is gone.
        Play("call Btn MainMenuBtn.LoadMainMenu");
        Assert.True(On("Keep"));
        Assert.Null(GameObject.Find("Screen"));
    }
}
