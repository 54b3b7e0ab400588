/*
 * Mirrors the saved audio-mute and notification preferences on two pairs of buttons. Toggles write
 * the preference and then redraw both pairs, and enabling the menu redraws them too. In each pair
 * one button gets sprites[0] with its UIScaler off, and the other gets sprites[1] with its
 * UIScaler on.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour {

    public Image Btn_NotificationsYes;
    public Image Btn_NotificationsNo;
    public Image Btn_AudioON;
    public Image Btn_AudioOFF;

    /// <summary>
    /// Redrawn every time the menu is shown, so changes made elsewhere appear.
    /// </summary>
    void OnEnable() {
        CheckButtons();
    }

    /// <summary>
    /// Needs a SpriteSwap with at least two sprites and a UIScaler on each of the four images.
    /// </summary>
    public void CheckButtons() {
        // A missing MuteAudio reads unmuted and a missing UseNotifications reads on, as the
        // notifications handler takes it.
        if(PlayerPrefs.GetInt("MuteAudio", 0) == 1) {
            Btn_AudioON.sprite = Btn_AudioON.GetComponent<SpriteSwap>().sprites[0];
            Btn_AudioOFF.sprite = Btn_AudioOFF.GetComponent<SpriteSwap>().sprites[1];

            Btn_AudioON.GetComponent<UIScaler>().enabled = false;
            Btn_AudioOFF.GetComponent<UIScaler>().enabled = true;
        } else {
            Btn_AudioON.sprite = Btn_AudioON.GetComponent<SpriteSwap>().sprites[1];
            Btn_AudioOFF.sprite = Btn_AudioOFF.GetComponent<SpriteSwap>().sprites[0];

            Btn_AudioON.GetComponent<UIScaler>().enabled = true;
            Btn_AudioOFF.GetComponent<UIScaler>().enabled = false;
        }

        if (PlayerPrefs.GetInt("UseNotifications", 1) == 1) {
            Btn_NotificationsYes.sprite = Btn_NotificationsYes.GetComponent<SpriteSwap>().sprites[0];
            Btn_NotificationsNo.sprite = Btn_NotificationsNo.GetComponent<SpriteSwap>().sprites[1];

            Btn_NotificationsYes.GetComponent<UIScaler>().enabled = false;
            Btn_NotificationsNo.GetComponent<UIScaler>().enabled = true;
        } else {
            Btn_NotificationsYes.sprite = Btn_NotificationsYes.GetComponent<SpriteSwap>().sprites[1];
            Btn_NotificationsNo.sprite = Btn_NotificationsNo.GetComponent<SpriteSwap>().sprites[0];

            Btn_NotificationsYes.GetComponent<UIScaler>().enabled = true;
            Btn_NotificationsNo.GetComponent<UIScaler>().enabled = false;
        }
    }

    public void MuteAudio(bool SET) {
        if (SET) {
            PlayerPrefs.SetInt("MuteAudio", 1);           
        } else {
            PlayerPrefs.SetInt("MuteAudio", 0);
        }

        // The value is read back after saving, so the AudioManager gets exactly what was stored.
        AudioManager.Instance.Mute(PlayerPrefs.GetInt("MuteAudio", 0) == 1);
        CheckButtons();
    }

    /// <summary>
    /// Only saves the preference and redraws; nothing else is told here.
    /// </summary>
    public void SetNotifications(bool SET) {
        if (SET) {
            PlayerPrefs.SetInt("UseNotifications", 1);           
        } else {
            PlayerPrefs.SetInt("UseNotifications", 0);
        }
        CheckButtons();
    }

}
