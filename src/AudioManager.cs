/*
 * Two singleton sound players. AudioManager reads a mute flag from player preferences in Awake and
 * applies it in Start. Its one-shot methods check that flag and play through the object's own
 * AudioSource. Music and the water-splash loop are silenced or restored by setting source volumes,
 * not by stopping them. AudioManager_old plays one-shot effects with no mute check and switches
 * ambience objects on and off. It also moves between combat and casual music, using its Update as
 * a timer that falls back to casual music ten seconds after the last combat request and then
 * disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/*
  _____          _ _          __  __                                   
 |  __ \        | (_)        |  \/  |                                  
 | |__) |_ _  __| |_  ___    | \  / | __ _ _ __   __ _  __ _  ___ _ __ 
 |  _  // _` |/ _` | |/ _ \   | |\/| |/ _` | '_ \ / _` |/ _` |/ _ \ '__|
 | | \ \ (_| | (_| | | (_) |  | |  | | (_| | | | | (_| | (_| |  __/ |   
 |_|  \_\__,_|\__,_|_|\___/   |_|  |_|\__,_|_| |_|\__,_|\__,_|\___|_|   
 
   Singleton version of audio manager, there are new files:
     - Audio_WaterSplashLoop is the looped sound of the player on the slide,
       as it has to be looped all the time it has to be an audio source difined in inspector. 
       They have been assigned to the Singleton game object but unless you need multiple instances
       you can asign the audio_watersplashloop into the class.
     - With this audio manager you can play one time sounds like PlayRandomSingleShot(AudioManager.Instance.Jump)
       anywhere you need in the code.
     - If you want to play a sound more than once with a delay use PlayCoinSound(),
       PlayCoinSound will play the sound Amount times with a little delay
*/

public class AudioManager : MonoBehaviour {
    public static AudioManager Instance;
    AudioSource AS;
    [Header("Music")]
    public AudioSource Audio_Music;
    public AudioSource Audio_BonusLevelMusic;
    public AudioSource Audio_WaterSplashLoop;

    [Header("SI")]
    public AudioClip Audio_Click;
    public AudioClip Audio_GetCoins;
    public AudioClip Audio_GetDiamonds;
    public AudioClip Audio_BuyIAP;
    public AudioClip Audio_NotEnoughCurrency;
    public AudioClip Audio_SelectSkin;

    [Header("FX")]
    public AudioClip Audio_Scream;
    public AudioClip Audio_GroundImpact;
    public AudioClip[] Audio_FootSteps;
    public AudioClip[] Audio_WaterSplash;
    public AudioClip[] Audio_Jump;
    
   
    public bool Muted;

    void Awake ()
    {
        // Later Awake calls overwrite this, so with two copies in a scene, other code reaches
        // whichever one woke last.
        Instance = this;
        AS = GetComponent<AudioSource>();
        // A stored 1 means muted; a missing key reads as 0, so sound starts on.
        Muted = PlayerPrefs.GetInt("MuteAudio",0) == 1 ? true : false;
    }

    void Start()
    {
        // Applied in Start rather than Awake so every object's Awake has run first; when unmuted,
        // this goes through PlayMusic, which reads GameManager.Instance.
        Mute(Muted);
    }

    #region UI Sounds
    /// <summary>
    /// Changes only the in-memory flag and source volumes; the saved preference is read in Awake
    /// and not written here.
    /// </summary>
    public void Mute(bool SET)
    {
        Muted = SET;
        if (Muted)
        {
            // Sources are left playing at volume 0, so unmuting brings them back at their current
            // position rather than restarting them.
            Audio_Music.volume = 0;
            Audio_BonusLevelMusic.volume = 0;
            Audio_WaterSplashLoop.volume = 0;
        }
        else
        {
            // Unmuting restores volumes through PlayMusic rather than here, so the splash loop
            // comes back only if a slide is current.
            PlayMusic();
        }
    }

    public void PlayClick()
    {
        if (Muted == false)
        {
            AS.PlayOneShot(Audio_Click);
        }
    }

    /// <summary>
    /// Plays the coin clip Amount times, 0.15 s apart; zero or negative amounts play it once.
    /// Example: Amount 3 plays at 0, 0.15 and 0.30 s.
    /// </summary>
    public void PlayCoinSound(int Amount = 1)
    {
        if (Amount <= 0)
        {
            Amount = 1;
        }
        if (Muted == false)
        {          
            // The mute check here only decides whether the run starts; each shot in LoopSound goes
            // through playSingleShot and checks again.
            StartCoroutine(LoopSound(Audio_GetCoins, Amount));
        }
    }

    public void playSingleShot(AudioClip AC)
    {
        if (Muted == false)
        {
            AS.PlayOneShot(AC);
        }
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the index runs from 0 to Length -
    /// 1; the array needs at least one clip.
    /// </summary>
    public void PlayRandomSingleShot(AudioClip[] AC)
    {
        if (Muted == false)
        {
            AS.PlayOneShot(AC[Random.Range(0, AC.Length)]);
        }
    }

    /// <summary>
    /// Sets volumes only and starts no source; with sound on, the main music goes to 0.2 and the
    /// bonus music to 0.
    /// </summary>
    public void PlayMusic()
    {
        if(Muted == false)
        {
            bool BonusLevel = false;
            if (BonusLevel)
            {
                Audio_Music.volume = 0;
                Audio_BonusLevelMusic.volume = .2f;
            }
            else
            {
                Audio_Music.volume = .2f;
                Audio_BonusLevelMusic.volume = 0;
                // The splash loop is raised to 0.15 only while the game manager reports a current
                // slide; otherwise it keeps whatever volume it already had, which is 0 after a
                // mute.
                if (GameManager.Instance.CurrentSlide != null)
                {
                    Audio_WaterSplashLoop.volume = .15f;
                }
            }
        }     
    }

    /// <summary>
    /// Volume is the only switch, so the looping source is neither started nor stopped here. While
    /// muted, this always leaves it at 0, even when Play is true.
    /// </summary>
    public void WaterSplashLoop(bool Play)
    {
        if (Play && !Muted)
        {
            Audio_WaterSplashLoop.volume = .15f;
        }
        else
        {
            Audio_WaterSplashLoop.volume = 0;
        }
    }

    /// <summary>
    /// Runs as a coroutine, so deactivating this object stops any remaining shots. The wait follows
    /// each shot, so the run outlasts the last sound by 0.15 s.
    /// </summary>
    IEnumerator LoopSound(AudioClip Clip, int Amount)
    {
        for(int i = 0; i < Amount; i++)
        {
            playSingleShot(Clip);
            yield return new WaitForSeconds(.15f);
        }
    }
    #endregion
}

/*
  _____          _ _          __  __                                                  ____  _     _ 
 |  __ \        | (_)        |  \/  |                                                / __ \| |   | |
 | |__) |_ _  __| |_  ___    | \  / | __ _ _ __   __ _  __ _  ___ _ __               | |  | | | __| |
 |  _  // _` |/ _` | |/ _ \   | |\/| |/ _` | '_ \ / _` |/ _` |/ _ \ '__|              | |  | | |/ _` |
 | | \ \ (_| | (_| | | (_) |  | |  | | (_| | | | | (_| | (_| |  __/ |                 | |__| | | (_| |
 |_|  \_\__,_|\__,_|_|\___/   |_|  |_|\__,_|_| |_|\__,_|\__,_|\___|_|                  \____/|_|\__,_|
                                                                                                     
 */

public class AudioManager_old : MonoBehaviour {
    /// <summary>
    /// Set in Awake; the last copy to wake becomes the shared one.
    /// </summary>
    public static AudioManager_old Instance;
    AudioSource AS;
    [Header("FX")]
    public AudioClip FX_Coin;
    public AudioClip FX_Click;
    public AudioClip FX_GroundImpact;
    public AudioClip FX_Feather;
    public AudioClip FX_Eagle;
    public AudioClip FX_HeartShard;
    public AudioClip FX_Teleport;
    public AudioClip FX_OpenMenu;
    public AudioClip[] FX_WaterSplash;
    public AudioClip[] FX_PlayerDamage;
    public AudioClip[] FX_PlayerAttack;
    public AudioClip[] FX_EnemyDamage;
    public AudioClip[] FX_PositiveTune;
    public AudioClip[] FX_NegativeTune;
    public AudioClip[] FX_SubtleExplosion;
    public AudioClip[] FX_FootSteps;

    [Header("Music")]
    public AudioClip[] Music_Casual;
    public AudioClip[] Music_Combat;

    [Header("Ambiences")]
    public GameObject Ambience_Forest;
    public GameObject Ambience_Underwater;
    public enum Ambiences
    {
        Forest,
        Underwater,
        None,
    }

    public AudioSource Ambience_Music;
    /// <summary>
    /// Seconds since the last combat request, counted in Update while this component is enabled.
    /// </summary>
    [HideInInspector] public float CombatMusic;
    public enum Music
    {
        Combat,
        Casual,
        None,
    }
    /// <summary>
    /// Holds the last requested type and is compared against new requests, so repeating the current
    /// type does not pick a new clip.
    /// </summary>
    [HideInInspector] public Music CurretnMusicType;

    void Awake ()
    {
        Instance = this;
        AS = GetComponent<AudioSource>();
        // Runs in Awake, so both ambience objects start inactive.
        Play_Ambience(Ambiences.None);
    }

    /// <summary>
    /// The component starts enabled, so this timer also runs from scene start. If no request
    /// disables it first, casual music starts after just over 10 seconds.
    /// </summary>
    void Update()
    {
        CombatMusic += Time.deltaTime;
        if(CombatMusic > 10)
        {
            CombatMusic = 0;
            // Play_Music disables the component only when the music was not already casual, so it
            // is disabled again here in every case.
            Play_Music(Music.Casual);
            enabled = false;
        }
    }

    #region "UI"

    public void Play_FX_OpenMenu()
    {
        AS.PlayOneShot(FX_OpenMenu);
    }
    #endregion
    #region "Player"
    public void Play_FX_Teleport()
    {
        AS.PlayOneShot(FX_Teleport);
    }
    public void Play_FX_GroundImpact()
    {
        AS.PlayOneShot(FX_GroundImpact);
    }
    public void Play_FX_HeartShard()
    {
        AS.PlayOneShot(FX_HeartShard);
    }
    public void Play_FX_Feather()
    {
        AS.PlayOneShot(FX_Feather);
    }
    public void Play_FX_Eagle()
    {
        AS.PlayOneShot(FX_Eagle);
    }
    public void Play_FX_Coin()
    {
        AS.PlayOneShot(FX_Coin);
    }
    public void Play_FX_Click()
    {
        AS.PlayOneShot(FX_Click);
    }
    public void Play_FX_WaterSplash()
    {
        // Random.Range excludes its int upper bound, so each of these random pickers needs a
        // non-empty array.
        AS.PlayOneShot(FX_WaterSplash[Random.Range(0, FX_WaterSplash.Length)]);
    }
    public void Play_FX_SubtleExplosion()
    {
        AS.PlayOneShot(FX_SubtleExplosion[Random.Range(0, FX_SubtleExplosion.Length)]);
    }
    public void Play_FX_EnemyDamage()
    {
        AS.PlayOneShot(FX_EnemyDamage[Random.Range(0, FX_EnemyDamage.Length)]);
    }
    public void Play_FX_PlayerDamage()
    {
        AS.PlayOneShot(FX_PlayerDamage[Random.Range(0, FX_PlayerDamage.Length)]);
    }
    public void Play_FX_PlayerAttack()
    {
        AS.PlayOneShot(FX_PlayerAttack[Random.Range(0, FX_PlayerAttack.Length)]);
    }
    public void Play_FX_PositiveTune()
    {
        AS.PlayOneShot(FX_PositiveTune[Random.Range(0, FX_PositiveTune.Length)]);
    }
    public void Play_FX_NegativeTune()
    {
        AS.PlayOneShot(FX_NegativeTune[Random.Range(0, FX_NegativeTune.Length)]);
    }
    
    public void Play_FX_FootSteps()
    {
        AS.PlayOneShot(FX_FootSteps[Random.Range(0, FX_FootSteps.Length)]);
    }
    #endregion
    #region "Ambiences"
    /// <summary>
    /// Each ambience is a GameObject that is switched on or off. None turns both off; choosing one
    /// turns it on and the other off.
    /// </summary>
    public void Play_Ambience(Ambiences Am)
    {
        if(Am == Ambiences.None)
        {
            Ambience_Forest.SetActive(false);
            Ambience_Underwater.SetActive(false);
        }

        if(Am == Ambiences.Forest)
        {
            // When the chosen ambience is already active, nothing changes, and the other object
            // keeps its current state.
            if (!Ambience_Forest.activeSelf)
            {
                Ambience_Forest.SetActive(true);
                Ambience_Underwater.SetActive(false);
            }
        }

        if (Am == Ambiences.Underwater)
        {
            if (!Ambience_Underwater.activeSelf)
            {
                Ambience_Underwater.SetActive(true);
                Ambience_Forest.SetActive(false);
            }
        }
    }
    #endregion
    #region "Music"
    /// <summary>
    /// Sets Ambience_Music's clip and volume by type. The component's enabled flag doubles as the
    /// on/off switch for the combat timer in Update.
    /// </summary>
    public void Play_Music(Music Am)
    {
        if (Am == Music.None)
        {
            // Silences without stopping playback, and stops the combat timer.
            Ambience_Music.volume = 0;
            CombatMusic = 0;
            enabled = false;
        }
      

        if (Am == Music.Casual)
        {
            // A casual clip is chosen and restarted only when switching from another type, so
            // casual music already playing continues undisturbed.
            if (CurretnMusicType != Music.Casual)
            {
                Ambience_Music.volume = .5f;
                Ambience_Music.clip = Music_Casual[Random.Range(0, Music_Casual.Length)];
                CombatMusic = 0;
                Ambience_Music.Play();
                enabled = false;

            }
        }

        if (Am == Music.Combat)
        {
            // Every combat request restarts the 10-second countdown and re-enables Update, even
            // when combat music is already playing.
            CombatMusic = 0;
            enabled = true;
            if (CurretnMusicType != Music.Combat)
            {
                Ambience_Music.volume = .5f;
                Ambience_Music.clip = Music_Combat[Random.Range(0, Music_Combat.Length)];
                Ambience_Music.Play();                
            }
        }
      
        // Recorded after the branches, because each branch compares against the previous type.
        CurretnMusicType = Am;
    }
    #endregion
}
