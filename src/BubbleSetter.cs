/*
 * Shows the saved "Bubbles" count in the text, refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BubbleSetter : MonoBehaviour {

    public Text cashTxt;
    void Update () {
        cashTxt.text = PlayerPrefs.GetInt ("Bubbles").ToString ();
    }
}
