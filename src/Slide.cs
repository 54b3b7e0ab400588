/*
 * ResetSlide reactivates every object in SlideObjects, restoring any that were disabled.
 */
using UnityEngine;

public class Slide : MonoBehaviour
{
	public GameObject[] SlideObjects;

	// Use this for initialization
	void Start()
	{
	
	}
	
	public void ResetSlide()
	{
		for (int i = 0; i < SlideObjects.Length; i++) {
			SlideObjects[i].SetActive(true);
		}
	}
}
