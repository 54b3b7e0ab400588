/*
 * Lets a tester trigger a reward video with the space key and shows in a status text which
 * callback VideoAdHandler invoked. Instance is set in Awake, so the last instance to wake replaces
 * any earlier one.
 */
using UnityEngine;
using UnityEngine.UI;


public class TestCode_RequestVideoReward : MonoBehaviour
{
    public static TestCode_RequestVideoReward Instance;

    public Text RewardVideoText;

    private void Awake()
    {
        Instance = this;

    }

    private void Start()
    {
        RewardVideoText.text = "Reward video status: ";
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Space))
        {
            VideoAdHandler.Instance.ShowRewardVideo(GiveReward, GiveNoReward, null);
        }
    }

    public void GiveReward()
    {
        RewardVideoText.text = "Reward video status: ONCOMPLETE Reward has been given!";

    }

    public void GiveNoReward()
    {
        RewardVideoText.text = "Reward video status: ONFAILED Reward has not been given!";

    }
}
