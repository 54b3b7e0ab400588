/*
 * Turns on depth texture rendering for the attached camera once at start, when enable is set.
 */
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent (typeof (Camera))]
public class EnableDepthBuffer :MonoBehaviour {
	
	public bool enable = true;
	
	void Start () {
		Set ();
	}

	void Set ()
	{
		if (enable)
		{
			GetComponent<Camera>().depthTextureMode |= DepthTextureMode.Depth;
		}
	}
}
