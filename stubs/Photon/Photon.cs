// Stands in for Photon Unity Networking (PUN), offline mode only: Instantiate makes the
// Resources prefab locally, the one room is local, and every view is this player's.
// Team helpers (PhotonView.SetTeam/GetTeam, Room.AddSize/GetSize) stand in for the Tanks
// multiplayer kit's extensions of these types; teams are indices.
using System.Collections.Generic;
using UnityEngine;

namespace Photon
{
    public class PunBehaviour : UnityEngine.MonoBehaviour
    {
    }
}

public class PhotonView : MonoBehaviour
{
    int team;

    /// <summary>Offline, every view belongs to this player.</summary>
    public bool isMine => true;

    public void SetTeam(int teamIndex) { team = teamIndex; }

    public int GetTeam() => team;
}

public class Room
{
    readonly Dictionary<int, int> sizes = new Dictionary<int, int>();

    /// <summary>Adds value players to the team's count.</summary>
    public void AddSize(int teamIndex, int value) { sizes[teamIndex] = GetSize(teamIndex) + value; }

    public int GetSize(int teamIndex) => sizes.TryGetValue(teamIndex, out int n) ? n : 0;
}

public static class PhotonNetwork
{
    /// <summary>The local room of offline mode.</summary>
    public static Room room = new Room();

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        var prefab = Resources.Load(prefabName) as GameObject;
        return Object.Instantiate(prefab, position, rotation);
    }
}
