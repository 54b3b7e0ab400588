using UnityEngine;

/// <summary>
/// Deactivates its object 10 seconds after first enabled; tim is never reset, so re-enabling turns
/// it off next frame.
/// </summary>
public class DisableTimer : MonoBehaviour
{
	float tim;

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
		tim += Time.deltaTime;
		if (tim > 10) {
			gameObject.SetActive(false);

		}
	}
}
