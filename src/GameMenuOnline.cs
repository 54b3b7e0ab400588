/*
 * Menu handlers that keep the player name and chosen network mode in PlayerPrefs and pass the mode
 * to FirebaseManager.
 */
using UnityEngine;
using UnityEngine.UI;


public class GameMenuOnline : MonoBehaviour {
    public InputField nameIF, hostIF, joinIF;
    void Awake() {
        nameIF.text = PlayerPrefs.GetString("TM_playerName");
    }
    public void OnlineMode(int OM) {
        if (OM == 0) {
            FirebaseManager.Instance.OnlineMode("online");
        } else if (OM == 1) {
            FirebaseManager.Instance.OnlineMode("offline");
        } else if (OM == 2) {
            FirebaseManager.Instance.OnlineMode("friends");
        }


        // The index is stored even when it is not 0, 1 or 2, in which case no mode is passed on.
        PlayerPrefs.SetInt("TM_networkMode", OM);
    }

    public void SaveName() {
        PlayerPrefs.SetString("TM_playerName", nameIF.text);
    } 

    public void Host() {
    }

}
