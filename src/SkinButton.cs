/*
 * Each time a skin button is enabled, it sets its label to "Select" or "Unlock" from the number in
 * its object name and the current skin list. Clicks forward the ID to SkinsHandler.SelectSkin.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.UI;

public class SkinButton : MonoBehaviour {

    public Text SelectUnlockButtonText;
    int Num;
    
    bool Unlocked = false;

    void OnEnable()
    {
        // Each failed TryParse sets Num to 0, so Num ends as the last split piece's value; "Skin4"
        // splits into an empty piece and 4, giving 4.
        string[] numbers = Regex.Split(transform.name, @"\D+");
        foreach (string value in numbers)
        {
            if (int.TryParse(value, out Num))
            {
            }
        }
        // The key is "Character" only when CurrentArray is the Characters array, otherwise "Boat";
        // the index is Num minus 1, so 4 reads "CharacterUnlocked_3".
        if (PlayerPrefs.GetInt((SkinsHandler.Instance.CurrentArray == SkinsHandler.Instance.Characters ? "Character" : "Boat") + "Unlocked_" + (Num - 1)) == 1)
        {
            Unlocked = true;
            SelectUnlockButtonText.text = "Select";
        }
        else
        {
            Unlocked = false;
            SelectUnlockButtonText.text = "Unlock";
        }
    }
    public void SelectorUnlockSkin(int ID)
    {
        
        SkinsHandler.Instance.SelectSkin(ID);
    }
}
