using UnityEngine;

/// <summary>
/// Tells the arena's objects whether this match runs over the network. The mode is the one the
/// online menu stored in "TM_networkMode": 0 online, 1 offline, 2 friends. Only online counts as
/// network: offline plays locally, and in friends mode BotSpawner fills the arena with local bots.
/// </summary>
public class TCS_ArenaHandler : MonoBehaviour
{
	public static TCS_ArenaHandler Instance;

	[HideInInspector] public bool IsNetwork;

	void Awake()
	{
		Instance = this;
		IsNetwork = PlayerPrefs.GetInt("TM_networkMode") == 0;
	}
}
