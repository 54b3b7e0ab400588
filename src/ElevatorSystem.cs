using UnityEngine;

/// <summary>
/// The lift inside a station. Its Animation holds the up and down clips.
/// </summary>
public class ElevatorSystem : MonoBehaviour
{
    public string Up_Clip = "Elevator_Up";
    public string Down_Clip = "Elevator_Down";

    public void Move_Up()
    {
        GetComponent<Animation>().Play(Up_Clip);
    }

    public void Move_Down()
    {
        GetComponent<Animation>().Play(Down_Clip);
    }
}
