using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu. Its object also carries the Animation with the "loading_fill" and "cash_anim"
/// clips.
/// </summary>
public class MenuHandler : MonoBehaviour
{
    public GameObject Loading_Panel;
    public Text Cash_Text;

    void Start()
    {
        Set_Player_Cash(false);
    }

    /// <summary>
    /// Shows the stored cash; with animate set the cash text also plays its "cash_anim" clip.
    /// </summary>
    public void Set_Player_Cash(bool animate)
    {
        Cash_Text.text = PlayerManager.Player_Cash.ToString();
        if (animate)
        {
            GetComponent<Animation>().Play("cash_anim");
        }
    }

    public void Set_PlayerCash()
    {
        Set_Player_Cash(true);
    }
}
