using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The water park's gameplay UI: the video offer, the camera slider, game over, ride complete and
/// the loading panel.
/// </summary>
public class GamePlayController : MonoBehaviour
{
    public GameObject fade_in_panel;
    public GameObject Loading_Panel;
    public GameObject player_controls;
    public GameObject Video_Panel;
    public Text Video_Reward_Text;
    public GameObject Game_Over_Panel;
    public Text Game_Over_Text;
    public GameObject Complete_Panel;

    // The camera slider zooms the gameplay camera between these fields of view.
    public Slider slider;
    public Camera Game_Camera;
    public float Min_Fov = 60f;
    public float Max_Fov = 90f;

    /// <summary>
    /// Set by PlayerManager before Show_Vdeo_Panel when a watched video should pay double; the
    /// next video_watched pays the extra Video_Reward and clears it.
    /// </summary>
    public bool double_level_reward;
    public int Video_Reward = 20;

    public void Show_Vdeo_Panel()
    {
        Video_Reward_Text.text = "+" + (double_level_reward ? Video_Reward * 2 : Video_Reward);
        Video_Panel.SetActive(true);
    }

    public void Hide_Vdeo_Panel()
    {
        Video_Panel.SetActive(false);
        double_level_reward = false;
    }

    /// <summary>
    /// Called after PlayerManager.RewardVideoSuccess has already added the plain reward.
    /// </summary>
    public void video_watched()
    {
        if (double_level_reward)
        {
            PlayerManager.Player_Cash += Video_Reward;
        }
        Hide_Vdeo_Panel();
        Refresh_Cash();
    }

    public void IAP_Complete()
    {
        Loading_Panel.SetActive(false);
        Refresh_Cash();
    }

    public void camSlider()
    {
        Game_Camera.fieldOfView = Mathf.Lerp(Min_Fov, Max_Fov, slider.value);
    }

    /// <summary>
    /// reason is the name of the object the player hit.
    /// </summary>
    public void Game_Over(string reason)
    {
        player_controls.SetActive(false);
        Game_Over_Text.text = reason;
        Game_Over_Panel.SetActive(true);
    }

    /// <summary>
    /// The ride complete panel closes itself after 4 s, when PlayerManager shows the new cash.
    /// </summary>
    public void Complete_Ride()
    {
        Complete_Panel.SetActive(true);
        Invoke("Close_Complete_Panel", 4f);
    }

    void Close_Complete_Panel()
    {
        Complete_Panel.SetActive(false);
    }

    void Refresh_Cash()
    {
        PlayerManager playerManager = FindObjectOfType<PlayerManager>();
        if (playerManager != null)
        {
            playerManager.Set_Cash_Text();
        }
    }
}
