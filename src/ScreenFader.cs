/*
 * Fades a full-screen Image by changing its alpha each frame while this component is enabled.
 * StartFadeIn and StartFadeOut set direction flags and enable the component, and Update disables
 * it again when done.
 */
using UnityEngine.UI;
using UnityEngine;

public class ScreenFader : MonoBehaviour {
    public Image Fader;
    public bool FadingIn;
    public float FadeSpeed = 0.1f;
    public bool FadingOut;
    public bool StartWithFadeOut = true;
    public bool StartFadedIn;
    public bool FadingInDone;
    public bool FadingOutDone;

    private Color FC;

    /// <summary>
    /// The component is disabled first, so it stays idle unless a fade is started here or later.
    /// </summary>
    void Start() {
        enabled = false;

        FC = Fader.color;

        FC.a = 0f;

        // A fade-out from 0.99 takes five frames at the default speed: 0.79, 0.59, 0.39, 0.19,
        // then below 0.
        if (StartWithFadeOut) {
            FC.a = 0.99f;

            Fader.color = FC;

            StartFadeOut();
        }

        if (StartFadedIn) {
            FC.a = 0.99f;

            Fader.color = FC;
        }

        Fader.color = FC;
    }

    public void StartFadeIn() {
        FadingIn = true;
        FadingOut = false;
        FadingInDone = false;
        FadingOutDone = false;
        Fader.enabled = true;
        enabled = true;
    }


    public void StartFadeOut() {
        FadingIn = false;
        FadingOut = true;
        FadingInDone = false;
        FadingOutDone = false;
        Fader.enabled = true;
        enabled = true;
    }

    public void SetAlphaZero() {
        FC = Fader.color;

        FC.a = 0f;
        Fader.color = FC;
        FadingOutDone = true;

        FadingIn = false;
        FadingOut = false;
        Fader.enabled = false;
        enabled = false;
    }

    void Update() {
        FC = Fader.color;

        if (FadingIn) {
            // Fading in steps by FadeSpeed / 2 per frame (0.05 by default, 20 frames from 0), four
            // times slower than fading out.
            FC.a += (FadeSpeed / 2f);
        }

        if (FadingOut) {
            FC.a -= (FadeSpeed * 2f);
        }

        Fader.color = FC;

        if (FC.a <= 0f && FadingOut) {
            FadingOutDone = true;
            FadingIn = false;
            FadingOut = false;
            Fader.enabled = false;
            enabled = false;
        }

        // A finished fade-in leaves the Image enabled and opaque, whereas a finished fade-out
        // hides it.
        if (FC.a >= 1f && FadingIn) {
            FadingInDone = true;
            FadingIn = false;
            FadingOut = false;
            enabled = false;
        }
    }
}
