/*
 * Shows the cash earned in the slide round and lets a rewarded video add half of it again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SlideFinishedMenu : MonoBehaviour
{
    public Text score;
    private int scoreAmount;

    private int procent;
    private void Start() {
        
    }

    private void OnEnable() {
        // Earnings are current Cash minus scoreSlide, so 150 minus 100 shows 50.
        scoreAmount = PlayerPrefs.GetInt("Cash") - PlayerPrefs.GetInt("scoreSlide");
        score.text = scoreAmount.ToString();
    }

    public void MoreCash() {
        VideoAdHandler.Instance.ShowRewardVideo(succes, failur, null);
    }
    private void succes() {
        // A completed reward adds half the earnings to Cash, so 50 adds 25.
        scoreAmount = (int)(scoreAmount * 0.5f);
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + scoreAmount);
    }
    private void failur() { }
    private void Update() {
        
    }
}
