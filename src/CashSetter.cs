/*
 * Each frame shows the saved Cash PlayerPrefs integer in cashTxt, 0 if unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashSetter : MonoBehaviour {

    public Text cashTxt;

	void Update () {
        cashTxt.text = PlayerPrefs.GetInt("Cash").ToString();
	}
}
