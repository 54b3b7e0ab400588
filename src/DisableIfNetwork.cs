/*
 * At start, in a network game only, forces this object's active state to ActiveModeIfNetwork.
 */
using UnityEngine;

public class DisableIfNetwork : MonoBehaviour
{
	public bool ActiveModeIfNetwork;

	// Use this for initialization
	void Start()
	{
        if (TCS_ArenaHandler.Instance.IsNetwork)
        {
            gameObject.SetActive(ActiveModeIfNetwork);
        }
    }
}
