/*
 * Runs a level-crossing mini-game: a countdown warns which side a train will come from, the player
 * opens and closes the left and right boom gates, and hits and goals change lives and score.
 * StartNewTimer arms the countdown and picks a side, Update runs the countdown down and calls
 * StartTrain, which plays the matching train animation. Each new countdown is shorter, and once it
 * stops shrinking the train animation speeds up instead. When lives run out, time freezes and the
 * player is offered a reward video for three more lives or a payout of half the score as cash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TrainMiniGameController : MonoBehaviour
{
    /// <summary>
    /// Found by tag in Awake; only Close_Loading uses it, to hide the image.
    /// </summary>
    Image blackScreen;
    public GameObject collider1;
    public GameObject collider2;

    


    public AudioClip TrainWhistle;
    public AudioSource AS;
    [SerializeField]
    private GameObject Loading_Panel;


    public Animator TrainAnimator;
    public Animation[] leftGates;
    public Animation[] rightGates;

    /// <summary>
    /// Countdown length in seconds. Each StartNewTimer call takes 0.25 off while it is still above
    /// timerMin.
    /// </summary>
    private float timerMax = 8f;
    private float timerMin = 1.2f;
    /// <summary>
    /// Speed passed to TrainAnimator once the countdown has stopped shrinking; it grows by 0.1
    /// steps while it is below 2.
    /// </summary>
    private float animationSpeed = 1f;

    public GameObject panel;
    public GameObject panelReward;
    public Text panelRewardText;

    public GameObject warningPanel;
    public GameObject leftIndicator;
    public GameObject rightIndicator;

    private float timer;
    /// <summary>
    /// Side chosen for the current train: 0 means the left indicator and a left-to-right train, and
    /// 1 means the right side.
    /// </summary>
    private int randomInt;
    private bool timerActive;
    
    public bool rightGateOpened;
    public bool leftGateOpened;

    public int lives = 5;
    public int score;
    
    public GameObject leftGateOpenImage;
    public GameObject leftGateClosedImage;
    public GameObject rightGateOpenImage;
    public GameObject rightGateClosedImage;
    public Text scoreTextField;
    public Text livesTextField;
    public GameObject gameOver;
    public GameObject pauseMenu;

    /// <summary>
    /// Set by GameOver so that later hits no longer reopen the reward offer.
    /// </summary>
    private bool gameover;


    private void Awake()
    {
        // open all train gates on start
        for (int i = 0; i < leftGates.Length; i++)
        {
            leftGates[i].Play("Boom_Open");
            rightGates[i].Play("Boom_Open");
            rightGateOpened = true;
            leftGateOpened = true;
        }
        
        // Arms the first countdown at once. Because timerMax drops from 8 before it is used, the
        // first train comes about 7.75 seconds after load.
        StartNewTimer();
        blackScreen = GameObject.FindGameObjectWithTag("BlackScreen").GetComponent<Image>();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    public void Update()
    {
        if (timerActive)
        {
            // Uses scaled time, so the countdown stops whenever Time.timeScale is 0, as it is
            // during pause and during the reward offer.
            timer -= Time.deltaTime;
            if (timer <= 0) StartTrain();
        }

        // P requests a reward video directly. O sets lives to zero without changing the text; the
        // reward offer then opens on the next hit, when lives go to -1.
        if (Input.GetKeyDown(KeyCode.P))
        {
            Rewardvid();
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            lives = 0;
        }
    }

    private void StartTrain()
    {
        warningPanel.SetActive(false);
        // Disarming the countdown makes this run once per StartNewTimer call.
        timerActive = false;
        

        if (randomInt == 0)
        {
            leftIndicator.SetActive(false);
            TrainAnimator.Play("train_left_to_right");
        }
        else
        {
            rightIndicator.SetActive(false);
            TrainAnimator.Play("train_right_to_left");
        }

    }

    public void StartNewTimer()
    {
        // Worked example: starting from 8, calls 1 to 28 each take 0.25 off, leaving 1.0. From the
        // 29th call on, the animation speed rises by 0.1 per call instead.
        if (timerMax > timerMin)
        {
            timerMax -= 0.25f;
        }
        else if (animationSpeed < 2f)
        {
            animationSpeed += 0.1f;
            TrainAnimator.speed = animationSpeed;
        }
        
        timer = timerMax;
        
        timerActive = true;
        warningPanel.SetActive(true);
        // The integer overload excludes the upper bound, so this is only ever 0 or 1.
        randomInt = Random.Range(0, 2);
        
        if (randomInt == 0)
        {
            leftIndicator.SetActive(true);
            AS.PlayOneShot(TrainWhistle);
        }
        else
        {
            rightIndicator.SetActive(true);
            AS.PlayOneShot(TrainWhistle);
        }
    }

    public void ToggleLeftGates()
    {
        // The flag and the gate images change inside the loop, so with an empty leftGates array
        // nothing toggles at all.
        if (leftGateOpened)
        {
            for (int i = 0; i < leftGates.Length; i++)
            {
                leftGates[i].Play("Boom_Close");
                leftGateOpened = false;
                leftGateOpenImage.SetActive(false);
                leftGateClosedImage.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < leftGates.Length; i++)
            {
                leftGates[i].Play("Boom_Open");
                leftGateOpened = true;
                leftGateOpenImage.SetActive(true);
                leftGateClosedImage.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Mirrors ToggleLeftGates for rightGates and the right-side images.
    /// </summary>
    public void ToggleRightGates()
    {
        if (rightGateOpened)
        {
            for (int i = 0; i < rightGates.Length; i++)
            {
                rightGates[i].Play("Boom_Close");
                rightGateOpened = false;
                rightGateOpenImage.SetActive(false);
                rightGateClosedImage.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < rightGates.Length; i++)
            {
                rightGates[i].Play("Boom_Open");
                rightGateOpened = true;
                rightGateOpenImage.SetActive(true);
                rightGateClosedImage.SetActive(false);
            }
        }
    }

    public void CharacterHit()
    {
        lives--;
        livesTextField.text = "Lives: " + lives.ToString();
        
        // Lives can go below zero. The gameover guard keeps the offer from reopening after
        // GameOver. The offer uses integer division, so a score of 7 shows 3 cash.
        if (lives <= 0 && !gameover)
        {
            panelReward.SetActive(true);
            panelRewardText.text = "If you quit now you'll earn " + (score/2) + " cash. Continue ?";
            // Freezing time stops the countdown and any scaled-time animation until a video
            // succeeds or the scene is left.
            Time.timeScale = 0f;
            
            // Closes every gate so the crossing is shut while the offer is shown.
            for (int i = 0; i < rightGates.Length; i++)
            {
                rightGates[i].Play("Boom_Close");
                rightGateOpened = false;
                rightGateOpenImage.SetActive(false);
                rightGateClosedImage.SetActive(true);
            }
            
            for (int i = 0; i < leftGates.Length; i++)
            {
                leftGates[i].Play("Boom_Close");
                leftGateOpened = false;
                leftGateOpenImage.SetActive(false);
                leftGateClosedImage.SetActive(true);
            }
        }
    }
    
    /// <summary>
    /// Hides the loading overlay and shows the offer again, so the player can retry the video or
    /// quit.
    /// </summary>
    public void RewardVideoFail()
     {
         Debug.LogError("The ad was skipped/failed");    
         Loading_Panel.SetActive(false);
         panelReward.SetActive(true);
    }

    /// <summary>
    /// Success callback: it unfreezes time and restores three lives, and the countdown goes on from
    /// where it stopped.
    /// </summary>
    public void RewardVideoSuccess()
    {
        FirebaseManager.Instance.TrainOutcome("reward_video");
        Time.timeScale = 1f;
        lives = 3;
        livesTextField.text = "Lives: " + lives.ToString();
        panelReward.SetActive(false);
        Loading_Panel.SetActive(false);
    }


    public void Rewardvid()
    {
        // Passes both callbacks first, then shows the loading overlay and hides the offer while
        // the video is pending.
        VideoAdHandler.Instance.ShowRewardVideo(RewardVideoSuccess, RewardVideoFail, null);
        FirebaseManager.Instance.RewVid("train_mini_game");
        Loading_Panel.SetActive(true);
        panelReward.SetActive(false);
    }

    /// <summary>
    /// The gameover flag stops CharacterHit from reopening the offer. Time.timeScale is not changed
    /// here.
    /// </summary>
    public void GameOver()
    {
        FirebaseManager.Instance.TrainOutcome("game_over");
        panelReward.SetActive(false);
        collider1.SetActive(false);
        collider2.SetActive(false);
        panel.SetActive(true);
        gameOver.SetActive(true);
        gameover = true;
    }
    
    /// <summary>
    /// WaitForSeconds runs on scaled time, so this never completes while Time.timeScale is 0.
    /// </summary>
    IEnumerator LoadAd()
    {
        yield return new WaitForSeconds(2);
        Ad();
        Loading_Panel.SetActive(false);
    }
    
     void Ad(){
     CG_MediationHandler.Instance.ShowInterstitial();
     }
    
    /// <summary>
    /// Hides the loading overlay and the black screen image half a second of scaled time after it
    /// starts.
    /// </summary>
    IEnumerator Close_Loading()
    {
        yield return new WaitForSeconds(0.5f);
        Loading_Panel.SetActive(false);
        blackScreen.enabled = false;
    }
    
    

    public void ReachedGoal()
    {
        score++;
        scoreTextField.text = "Score: " + score.ToString();
    }

    /// <summary>
    /// Integer division pays half the score rounded down: a score of 9 adds 4 to the stored Cash
    /// value and reports the same amount.
    /// </summary>
    public void ScoreToCash()
    {
        FirebaseManager.Instance.TrainOutcome("completed");
        int coins = PlayerPrefs.GetInt("Cash");
        PlayerPrefs.SetInt("Cash", coins + (score / 2));
        FirebaseManager.Instance.EarnCash("train_mini_game_winning",  score / 2,"free");
    }
    
    /// <summary>
    /// Pays out before reloading, so restarting keeps the cash earned. timeScale is reset because
    /// it carries over across scene loads.
    /// </summary>
    public void RestartMiniGame()
    {
        FirebaseManager.Instance.TrainOutcome("restart");
        ScoreToCash();
        Time.timeScale = 1f;
        SceneManager.LoadScene("TrainMiniGame");
    }
    
    public void ResumeGame()
    {
        Time.timeScale = 1f;
        panel.SetActive(false);
        pauseMenu.SetActive(false);
    }
    
    public void PauseGame()
    {
        Time.timeScale = 0f;
        panel.SetActive(true);
        pauseMenu.SetActive(true);
    }
    
    /// <summary>
    /// Resets the frozen time scale and pays out before leaving, just as RestartMiniGame does.
    /// </summary>
    public void ToMenu()
    {
        Time.timeScale = 1f;
        ScoreToCash();
        SceneManager.LoadScene("MainMenu");
    }
    
    public void ToWaterPark()
    {
        Time.timeScale = 1f;
        ScoreToCash();
        // The overlay is turned on just before the scene load call.
        Loading_Panel.SetActive(true);
        SceneManager.LoadScene("Waterpark2.0");
    }
    
    IEnumerator Load_TrainGame()
    {
        yield return new WaitForSeconds(2);
        
    }
}
