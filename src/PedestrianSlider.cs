using UnityEngine;
using ZenFulcrum.Track;

/// <summary>
/// A rider on a track. Its TrackCart on the same object carries it along.
/// </summary>
public class PedestrianSlider : MonoBehaviour
{
    public Track TrackStart;
    public Transform SpawnPos;

    /// <summary>
    /// Puts the rider back at SpawnPos on TrackStart, ready for another ride.
    /// </summary>
    public void Respawn()
    {
        transform.position = SpawnPos.position;
        transform.rotation = SpawnPos.rotation;
        GetComponent<TrackCart>().CurrentTrack = TrackStart;
    }
}
