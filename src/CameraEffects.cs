/*
 * Switches scene fog between an underwater setting and an area setting, depending on whether this
 * object sits below the tagged water plane. Awake registers the singleton, Start looks up the
 * plane, and Update compares heights every frame. RenderSettings is written only when the state
 * flips, which two flags track.
 */
using UnityEngine;

public class CameraEffects : MonoBehaviour {
    public static CameraEffects Instance;

    public Transform TargetWaterPlane;
    Transform Tr;
    public bool ActivateWaterEffect;

    public Color UnderwaterFogColor;
    /// <summary>
    /// x is the fog start distance and y the end distance; the same holds for AreaFogDistance.
    /// </summary>
    public Vector2 UnderwaterFogDistance;

    public Color AreaFogColor;
    public Vector2 AreaFogDistance;

    private bool WaterFogActivated;
    private bool AreaFogActivated;


    void Awake ()
    {
        Instance = this;
        Tr = transform;	
	}

    void Start()
    {
        CheckForWaterPlane();
    }

    void Update()
    {
        if (TargetWaterPlane != null)
        {
            Vector3 DistancePlanePlayer = Tr.position;
            // Counts as underwater slightly above the surface. Example: with a plane at y 10, a
            // camera at 10.2 is below 10.25, so it gets underwater fog.
            if (DistancePlanePlayer.y < TargetWaterPlane.position.y + .25f)
            {
                ActivateWaterEffect = true;
            }
            else
            {
                ActivateWaterEffect = false;
            }
        }
        else
        {
            ActivateWaterEffect = false;
        }

        if (ActivateWaterEffect)
        {
            // Both flags start false, so whichever state holds on the first frame gets its fog
            // applied once.
            if (!WaterFogActivated)
            {
                WaterFogActivated = true;
                AreaFogActivated = false;
                RenderSettings.fogColor = UnderwaterFogColor;
                RenderSettings.fogStartDistance = UnderwaterFogDistance.x;
                RenderSettings.fogEndDistance = UnderwaterFogDistance.y;
                RenderSettings.fog = true;
            }
        }
        else
        {
            if (!AreaFogActivated)
            {
                AreaFogActivated = true;
                WaterFogActivated = false;
                RenderSettings.fogColor = AreaFogColor;
                RenderSettings.fogStartDistance = AreaFogDistance.x;
                RenderSettings.fogEndDistance = AreaFogDistance.y;
                RenderSettings.fog = true;
            }
        }
    }

    /// <summary>
    /// Can be called again after the scene changes. Clearing first means a level without a
    /// "WaterPlane" tag leaves no stale plane, so area fog applies.
    /// </summary>
    public void CheckForWaterPlane()
    {
        TargetWaterPlane = null;
        GameObject Ga = GameObject.FindGameObjectWithTag("WaterPlane");
        if(Ga != null)
        {
            TargetWaterPlane = Ga.transform;
        }
    }


}
