/*
 * Counts down a 72-hour offer window from the first launch, showing the hours remaining and hiding
 * the text's object once the window is over.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BtnTimer : MonoBehaviour {
    TimeSpan ts;
    DateTime currentTime;
    void Awake () {
        // "ftime123" marks that the start time is already stored, so it is written only once.
        if (PlayerPrefs.GetInt ("ftime123") == 1) {
            return;
        } else {
            PlayerPrefs.SetString ("timeSpecialOffer", System.DateTime.Now.ToString ());
            PlayerPrefs.SetInt ("ftime123", 1);
        }
    }
    void Start () {
        currentTime = DateTime.Now;
        ts = currentTime - Convert.ToDateTime (PlayerPrefs.GetString ("timeSpecialOffer"));

        if (ts.TotalHours > 72) {
            gameObject.SetActive (false);
        }
    }

    void Update () {

        currentTime = DateTime.Now;
        ts = currentTime - Convert.ToDateTime (PlayerPrefs.GetString ("timeSpecialOffer"));

        // Elapsed hours are truncated, so 10.6 hours gone shows 62.
        GetComponent<Text> ().text = (72 - (int) ts.TotalHours).ToString () + " Hours remaining";

    }
}
