using UnityEngine;


/// <summary>
/// Holds only Inspector references to the attraction pop-ups. There is no logic here.
/// </summary>
public class AttractionManager : MonoBehaviour {

    public GameObject wipeoutPopUp;
    public GameObject ferrysWheelPopUp;
    public GameObject trainPopUp;
}
