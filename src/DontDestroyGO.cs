using UnityEngine;

public class DontDestroyGO : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		// Keeps this object across scene loads; each load of its scene adds another copy.
		DontDestroyOnLoad(gameObject);
	}

}
