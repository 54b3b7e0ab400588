/*
 * Runs a dive-and-draw loop. NewRound fills thisRound and thisRoundNiceImg with shape textures and
 * sprites picked from easy, medium and hard pools, and hands the current texture to GSE. DrawNext
 * moves roundIndex forward until it reaches a null slot. When the player lands on the plank,
 * JumpingManager calls NewRound, which counts a still-filled current slot as a miss in faal and
 * marks it on a kruis image. Score and highscore live in the PlayerPrefs keys "divescore" and
 * "divehs", and several methods raise the highscore to the score. Update hides the drawing preview
 * below height 110 and clears Hitted on a two-second timer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class JumpDrawManager : MonoBehaviour
{
    public GameObject loading;
    public Rigidbody rb;
    public JumpCondition condition;
    public GestureScriptExemple GSE;
    public Texture2D start;
    public GameObject player;
    Animator anim;
    /// <summary>
    /// These are parallel pools. easy[i] is the texture given to GSE and currentDrawing, and
    /// easyImg[i] is the sprite shown for the same shape. NewRound indexes both with one random
    /// number, so each Img array needs at least as many entries as its texture array.
    /// </summary>
    public Texture2D[] easy, medium, hard;
    public Sprite[] easyImg, mediumImg, hardImg;
    public GameObject plank;
    public bool Hitted;
    public Text bigText;
    /// <summary>
    /// Holds the current round's shapes, and a null entry marks the end. NewRound and
    /// RewardVideoSuccess clear indices 0 to 10, and DrawNext reads roundIndex + 1, so a list must
    /// leave a null slot after its last shape.
    /// </summary>
    public Texture2D[] thisRound;
    public Sprite[] thisRoundNiceImg;
    /// <summary>
    /// Slot in thisRound of the shape being drawn now. NewRound resets it to 0 when it builds a
    /// round, and DrawNext raises it.
    /// </summary>
    public int roundIndex;
    public float jumpheight = 800;
    public GameObject btnJump;
    bool done2;
    bool tutorialShown, done5;
    public Image nextDrawing;
    public RawImage currentDrawing;
    public Image currentDrawingImg;
    public GameObject finger;
    float energy = 3f;
    public GameObject rewvidbtn;
    public GameObject[] kruis;
    public Text[] scores;
    public bool jumpDead;
    [Header("Levels")]
    public int[] levelsEasy;
    public int[] levelsMed, levelsHard;
    public bool win;
    public bool lost;
    public bool rewVid;
    [Header("Sounds")]
    public AudioSource AS;
    public AudioClip pling, plingFail, jumpSucceed, jumpFail;
    /// <summary>
    /// Counts down in Update and restarts at 2 each time it reaches 0, clearing Hitted. Setting
    /// Hitted does not restart it, so Hitted stays set for at most about 2 seconds.
    /// </summary>
    float timer = 2f;
    float timerTxt = 2f;
    bool canStopDrawing = true;
    /// <summary>
    /// Starts at -1, so the first round NewRound builds raises it to 0, the first entry of
    /// levelsEasy, levelsMed and levelsHard.
    /// </summary>
    int levelindex = -1;
    /// <summary>
    /// Counts misses in NewRound. At 3 the losing path runs, and RewardVideoSuccess lowers it by
    /// one.
    /// </summary>
    public int faal = 0;

    public GameObject tutorial;
    public GameObject losing;
   
    void Awake()
    {
        // Resets the run score to 0 and shows the stored highscore. GSE is searched for in the
        // scene only when the Inspector left it empty.
        faal = 0;
        AS = GetComponent<AudioSource>();
        PlayerPrefs.SetInt("divescore", 0);
        rewVid = false;
        scores[1].text = "Personal Highscore: " + PlayerPrefs.GetInt("divehs");
        // Time.timeScale is static and survives scene loads, so it is set back to 1 here.
        Time.timeScale = 1;
        win = true;
        anim = player.GetComponent<Animator>();
        condition = JumpCondition.start;
        rb = player.GetComponent<Rigidbody>(); 
        if (GSE == null)
            GSE = FindObjectOfType<GestureScriptExemple>();
        GSE.text = start;
    }

    public void StartJumping()
    {
    }

    void StopDrawing()
    {
        btnJump.SetActive(true);
        nextDrawing.gameObject.SetActive(false);
        canStopDrawing = false;
    }

    public void ShowGameOverScreen()
    {
        losing.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {        
        scores[0].text = "Score: " + PlayerPrefs.GetInt("divescore");
        // DrawNext sets the preview sprite to null on the last shape, so an empty preview is
        // hidden every frame.
        if(nextDrawing.sprite == null)
        {
            nextDrawing.gameObject.SetActive(false);
        }
        timer -= Time.deltaTime;
        timerTxt -= Time.deltaTime;
        if (timer <= 0f)
        {
            Hitted = false;
            timer = 2f;
        }
        // timerTxt keeps falling below 0 until SetText resets it, so bigText stays hidden until
        // the next SetText call.
        if (timerTxt <= 0f)
        {
            bigText.gameObject.SetActive(false);
        }

        // Below 110 the drawing stops and the jump button returns. canStopDrawing makes this run
        // once per descent. The player must climb back to 110.1 to re-arm it, and that small gap
        // stops it toggling around one height.
        if (player.transform.position.y <= 110f)
        {
            if (canStopDrawing)
            {
                StopDrawing();
            }
        }
        if (player.transform.position.y >= 110.1f)
        {
            if (!canStopDrawing)
            {
                canStopDrawing = true;
            }
        }
    }
    /// <summary>
    /// A later call replaces both the text and the remaining display time.
    /// </summary>
    public void SetText(string txt, float timerTime)
    {
        bigText.text = txt;
        bigText.gameObject.SetActive(true);
        timerTxt = timerTime;
    }
    /// <summary>
    /// Stores the score as highscore when it is at least equal to the stored one, then offers the
    /// reward-video button.
    /// </summary>
    void ShowLosingScreen()
    {
        kruis[2].GetComponent<Image>().color = new Color(255, 255, 255, 255);
        if (PlayerPrefs.GetInt("divehs") <= PlayerPrefs.GetInt("divescore"))
        {
            PlayerPrefs.SetInt("divehs", PlayerPrefs.GetInt("divescore"));
        }
        scores[1].text = "Personal Highscore: " + PlayerPrefs.GetInt("divehs");
        rewvidbtn.SetActive(true);
    }

    public void PlayAgain()
    {
        // Reloading the current scene resets every field, and Awake sets "divescore" back to 0.
        Application.LoadLevel(Application.loadedLevel);
    }
    public void Continue()
    {
        // The ad handler calls RewardVideoSuccess or RewardVideoFail depending on the outcome.
        VideoAdHandler.Instance.ShowRewardVideo(RewardVideoSuccess, RewardVideoFail,null);
    }

    /// <summary>
    /// Gives one more life. It dims the third kruis back to the 0.47 alpha used after two misses
    /// and lowers faal from 3 to 2. It also sets rewVid, so the next third miss sets jumpDead
    /// instead of offering another video.
    /// </summary>
    void RewardVideoSuccess()
    {
        kruis[2].GetComponent<Image>().color = new Color(255, 255, 255, 0.47f);

        // Emptying slots 0 to 10 makes thisRound[roundIndex] null when roundIndex is in that
        // range. The next NewRound then takes the fresh-round branch instead of counting a miss.
        for (int i = 0; i < 11; i++)
        {
            thisRound[i] = null;
        }
        Debug.Log("AD SHOWN SUCCES");
        faal--;
        rewVid = true;
        rewvidbtn.SetActive(false);
        losing.SetActive(false);
        Time.timeScale = 1;
        win = true;
    }
    void RewardVideoFail()
    {
        ShowLosingScreen();
    }
    
    public void Waterpark()
    {
        loading.SetActive(true);
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// When run as a coroutine, sets jumpDead after waiting 4 seconds.
    /// </summary>
    IEnumerator lost123()
    {
        yield return new WaitForSeconds(4);
        jumpDead = true;
    }

    /// <summary>
    /// JumpingManager calls this after a plank landing. If the current slot still holds a shape and
    /// faal is below 3, the landing counts as a miss. Otherwise drawing is re-enabled, levelindex
    /// moves on and a new list is built.
    /// </summary>
    public void NewRound()
    {
        if (PlayerPrefs.GetInt("divehs") <= PlayerPrefs.GetInt("divescore"))
        {
            PlayerPrefs.SetInt("divehs", PlayerPrefs.GetInt("divescore"));
        }
        condition = JumpCondition.air;
        // With 3 or more misses the list is emptied, and the faal < 3 test below sends control to
        // the new-round branch.
        if(faal >= 3)
        {
            for (int i = 0; i < 11; i++)
            {
                thisRound[i] = null;
            }
        }

        if (thisRound[roundIndex] != null && faal < 3)
        {
            faal++;
            // Each miss lights one kruis. Miss 1 lights the first, miss 2 lights the second and
            // dims the third to 0.47 alpha, and miss 3 lights the third and stops drawing.
            switch (faal)
            {
                case 1:
                    kruis[0].GetComponent<Image>().color = new Color(255, 255, 255, 255);
                    break;
                case 2:
                    kruis[1].GetComponent<Image>().color = new Color(255, 255, 255, 255);
                    kruis[2].GetComponent<Image>().color = new Color(255, 255, 255, 0.47f);
                    break;
                case 3:
                    kruis[2].GetComponent<Image>().color = new Color(255, 255, 255, 255);
                    // If a reward video was already used, jumpDead makes the next plank collision
                    // in JumpingManager play the final dive. Otherwise the losing screen with its
                    // video offer opens.
                    if(rewVid == true)
                    {
                        jumpDead = true;
                        currentDrawingImg.gameObject.SetActive(false);
                        nextDrawing.gameObject.SetActive(false);
                        GSE.enabled = false;
                    }
                    else
                    {
                        ShowLosingScreen();
                        currentDrawingImg.gameObject.SetActive(false);
                        nextDrawing.gameObject.SetActive(false);
                        GSE.enabled = false;
                    }
                    break;
            }
        }
        else
        {
            GSE.enabled = true;
            currentDrawingImg.gameObject.SetActive(true);
            finger.SetActive(false);
            btnJump.SetActive(false);
            nextDrawing.gameObject.SetActive(true);
            levelindex++;
            roundIndex = 0;
            // Both lists are emptied before filling, so slots left over from a longer earlier
            // round read as null and end this one.
            System.Array.Clear(thisRound, 0, thisRound.Length);
            System.Array.Clear(thisRoundNiceImg, 0, thisRoundNiceImg.Length);
            int ind = 0;
            // From levelindex 8 on, each pass picks easy, medium or hard at random. ind stays 0 in
            // this branch, so slot i is filled. The loop bound Random.Range(2, 9) is drawn again
            // on every check.
            if (levelindex >= 8)
            {
                for (int i = 0; i < UnityEngine.Random.Range(2, 9); i++)
                {
                    int randLevel = UnityEngine.Random.Range(0, 3);
                    switch (randLevel)
                    {
                        //easy
                        case 0:
                            int levelRand = UnityEngine.Random.Range(0, easy.Length);
                            thisRoundNiceImg[i] = easyImg[levelRand];
                            thisRound[i] = easy[levelRand];
                            break;
                        //medium
                        case 1:
                            int levelRand2 = UnityEngine.Random.Range(0, medium.Length);
                            thisRoundNiceImg[i + ind] = mediumImg[levelRand2];
                            thisRound[i + ind] = medium[levelRand2];
                            break;
                        //hard
                        case 2:
                            int levelRand3 = UnityEngine.Random.Range(0, hard.Length);
                            thisRoundNiceImg[i + ind] = hardImg[levelRand3];
                            thisRound[i + ind] = hard[levelRand3];
                            break;
                    }
                }
            }
            else
            {
                // For levels below 8, the level arrays give counts, laid out easy first, then
                // medium, then hard. For example, counts 2, 1 and 0 fill slots 0 and 1 with easy
                // and slot 2 with medium, and slot 3 stays null to end the round.
                for (int i = 0; i < levelsEasy[levelindex]; i++)
                {
                    int rand = UnityEngine.Random.Range(0, easy.Length);
                    //set the drawinglist
                    thisRoundNiceImg[i] = easyImg[rand];
                    thisRound[i] = easy[rand];
                    // After this loop ind is one past the last easy slot, and it stays 0 when the
                    // easy count is 0.
                    ind = i + 1;
                }

                for (int i = 0; i < levelsMed[levelindex]; i++)
                {
                    int rand = UnityEngine.Random.Range(0, medium.Length);
                    //set the drawinglist
                    thisRoundNiceImg[ind] = mediumImg[rand];
                    thisRound[ind] = medium[rand];
                    ind++;
                }

                // ind was incremented for each medium shape, so hard shapes start right after the
                // last medium slot.
                for (int i = 0; i < levelsHard[levelindex]; i++)
                {
                    int rand = UnityEngine.Random.Range(0, hard.Length);
                    //set the drawinglist
                    thisRoundNiceImg[i + ind] = hardImg[rand];
                    thisRound[i + ind] = hard[rand];
                }
            }

            // On a first-ever run (highscore 0), the first shape is forced to easy[0] and the
            // tutorial is shown. tutorialShown limits this to once per scene load.
            if (PlayerPrefs.GetInt("divehs") == 0 && !tutorialShown)
            {
                tutorialShown = true;
                thisRoundNiceImg[0] = easyImg[0];
                thisRound[0] = easy[0];
                tutorial.SetActive(true);
            }
            

            // roundIndex is 0 here, so slot 1 becomes the preview. For a one-shape round that slot
            // is null, and Update then hides the preview.
            GSE.text = thisRound[roundIndex];
            nextDrawing.sprite = thisRoundNiceImg[roundIndex + 1];
            currentDrawing.texture = thisRound[roundIndex];
            currentDrawingImg.sprite = thisRoundNiceImg[roundIndex];
        }
    }
    /// <summary>
    /// Raises the highscore, then logs both values to Firebase Analytics as a "drawings" event.
    /// jumpAnim in JumpingManager calls it when the final dive starts.
    /// </summary>
    public void SetScore()
    {
        if (PlayerPrefs.GetInt("divehs") <= PlayerPrefs.GetInt("divescore"))
        {
            PlayerPrefs.SetInt("divehs", PlayerPrefs.GetInt("divescore"));
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent("drawings",
          new Firebase.Analytics.Parameter("highscore", PlayerPrefs.GetInt("divehs")),
          new Firebase.Analytics.Parameter("score", PlayerPrefs.GetInt("divescore")));
    }

    public void DoAnimation()
    {
        Debug.Log("DO FRONT FLIP1"+ player.transform.position.y);
        // The flip starts only at height 65 or above. DoAnimationStop clears the bool 0.2 seconds
        // later, so the Animator sees it only briefly.
        if (player.transform.position.y >= 65f)
        {
            Debug.Log("DO FRONT FLIP2");
            anim.SetBool("frontFlip", true);
            StartCoroutine(DoAnimationStop());
        }
    }
    

    IEnumerator DoAnimationStop()
    {
        yield return new WaitForSeconds(0.2f);

        anim.SetBool("frontFlip", false);
    }

    /// <summary>
    /// Moves to the next shape, shows "GOOD" and updates the current texture, the sprite and GSE's
    /// target. The preview becomes the following shape, or null when there is none.
    /// </summary>
    public void DrawNext()
    {
        if (PlayerPrefs.GetInt("divehs") <= PlayerPrefs.GetInt("divescore"))
        {
            PlayerPrefs.SetInt("divehs", PlayerPrefs.GetInt("divescore"));
        }
        roundIndex++;
        SetText("GOOD", 1.5f);
        // A null at the new index means the list is finished. FinishRound hides the drawing UI,
        // and the null slot is what JumpingManager reads as "GREAT!" on landing.
        if (thisRound[roundIndex] != null)
        {
            currentDrawing.texture = thisRound[roundIndex];
            currentDrawingImg.sprite = thisRoundNiceImg[roundIndex];
            GSE.text = thisRound[roundIndex];
            if (thisRound[roundIndex + 1] != null)
                nextDrawing.sprite = thisRoundNiceImg[roundIndex + 1];
            else nextDrawing.sprite = null;
        }
        else
        {
            FinishRound();
            Debug.Log("This round is not set OR you finished all");
        }
    }
    
    private void FinishRound()
    {
        currentDrawingImg.gameObject.SetActive(false);
        SetText("WELL DONE!", 2f);
        nextDrawing.gameObject.SetActive(false);
    }

    public void Jump()
    {
        btnJump.SetActive(false);
    }
}
