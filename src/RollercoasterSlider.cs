using UnityEngine;

/// <summary>
/// The rollercoaster's ride control, shown while the player rides.
/// </summary>
public class RollercoasterSlider : MonoBehaviour
{
    public Animation Ride_Animation;

    /// <summary>
    /// Rewinding before Play restarts the ride from its start on every entry.
    /// </summary>
    public void SetAnimationToStart()
    {
        Ride_Animation.Rewind();
        Ride_Animation.Play();
    }
}
