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
    public GameObject Game_Over_Panel;
    public Text Game_Over_Text;
    public GameObject Complete_Panel;

    // The camera slider zooms the gameplay camera between these fields of view.
    public Slider slider;
    public Camera Game_Camera;
    public float Min_Fov = 60f;
    public float Max_Fov = 90f;

    /// <summary>
    /// Set by PlayerManager at a locked slide before it opens the video offer.
    /// </summary>
    public bool double_level_reward;

    public void Show_Vdeo_Panel()
    {
        Video_Panel.SetActive(true);
    }

    public void Hide_Vdeo_Panel()
    {
        Video_Panel.SetActive(false);
    }

    /// <summary>
    /// Called after PlayerManager.RewardVideoSuccess has added the reward, to show the new cash.
    /// </summary>
    public void video_watched()
    {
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
