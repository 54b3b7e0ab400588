/*
 * Deactivates its object at Start; since Start runs once, a later reactivation leaves the object
 * active.
 */
using UnityEngine;

public class DeactivateOnStart : MonoBehaviour {

	void Start ()
    {
        gameObject.SetActive(false);
	}
}
