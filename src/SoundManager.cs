using UnityEngine;

/// <summary>
/// Water park sounds. One-shots play on Sfx_Source; the swim and train loops share Loop_Source and
/// the slide wind has Wind_Source, so Turn_Off can stop every loop at once.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioSource Sfx_Source;
    public AudioSource Loop_Source;
    public AudioSource Wind_Source;

    public AudioClip Button_Click;
    public AudioClip Elevator;
    public AudioClip Swim;
    public AudioClip Slide;
    public AudioClip Wind;
    public AudioClip Train;
    public AudioClip Coin;

    void Awake()
    {
        Instance = this;
    }

    public void ButtonClickSound()
    {
        Sfx_Source.PlayOneShot(Button_Click);
    }

    public void Play_Elevator_Sound()
    {
        Sfx_Source.PlayOneShot(Elevator);
    }

    public void PlaySlideSound()
    {
        Sfx_Source.PlayOneShot(Slide);
    }

    public void PlayCoinSound()
    {
        Sfx_Source.PlayOneShot(Coin);
    }

    public void Play_Swim_Sound()
    {
        Play_Loop(Swim);
    }

    public void Play_Train_Sound()
    {
        Play_Loop(Train);
    }

    public void Play_Wind_Sound(bool on)
    {
        if (on)
        {
            Wind_Source.clip = Wind;
            Wind_Source.loop = true;
            Wind_Source.Play();
        }
        else
        {
            Wind_Source.Stop();
        }
    }

    /// <summary>
    /// Stops the looping sounds; one-shots already playing finish on their own.
    /// </summary>
    public void Turn_Off()
    {
        Loop_Source.Stop();
        Wind_Source.Stop();
    }

    void Play_Loop(AudioClip clip)
    {
        Loop_Source.clip = clip;
        Loop_Source.loop = true;
        Loop_Source.Play();
    }
}
