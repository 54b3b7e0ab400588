/*
 * Holds a single lightmap UV generation flag with no behaviour of its own.
 */
using UnityEngine;


public class SimpleMeshCombineMaster : MonoBehaviour {
    public bool generateLightmapUV = false;
}
