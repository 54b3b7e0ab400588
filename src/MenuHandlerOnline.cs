using UnityEngine;

/// <summary>
/// Holds only Inspector references to the captain and boat buttons, indexed like the saved
/// "SelectedCaptain" and "SelectedBoat" values. Each button has a child named "Locked".
/// </summary>
public class MenuHandlerOnline : MonoBehaviour
{
    public GameObject[] buttons;
    public GameObject[] buttonsBoats;
}
