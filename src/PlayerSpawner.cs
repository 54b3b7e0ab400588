/*
 * Spawns the player cart, and an AI cart when one is assigned, under a shared parent at the spawn
 * transform during Awake, and sets both carts' current track to the starting track.
 */
using UnityEngine;
using ZenFulcrum.Track;

public class PlayerSpawner : MonoBehaviour {
    [SerializeField]
    private GameObject PlayerPrefab;
    [SerializeField]
    private GameObject AIPrefab;
    [SerializeField]
    private Transform SpawnPosition;
    [SerializeField]
    private Transform SpawnParent;
    [SerializeField]
    private Track TrackStart;

    /// <summary>
    /// Distance the AI cart is shifted along the start track's local forward axis, so with 4 it
    /// sits 4 units ahead of the player.
    /// </summary>
    private const float AI_OFFSET = 4f;

    private void Awake() {
        GameObject player = Instantiate(PlayerPrefab, SpawnParent);
        player.transform.SetPositionAndRotation(
            SpawnPosition.position,
            SpawnPosition.rotation);

        player.GetComponent<TrackCartWaterSlide>().CurrentTrack = TrackStart;

        // The AI cart is optional; leaving its prefab empty spawns only the player.
        if (AIPrefab != null) {
            GameObject ai = Instantiate(AIPrefab, SpawnParent);
            ai.transform.SetPositionAndRotation(
                SpawnPosition.position + TrackStart.transform.TransformDirection(new Vector3(0, 0, AI_OFFSET)),
                SpawnPosition.rotation);
            ai.GetComponent<TrackCartWaterSlide>().CurrentTrack = TrackStart;
        }
    }
}
