using UnityEngine;

/// <summary>
/// Turns the sun once around its x axis every Day_Length seconds while the cycle runs.
/// </summary>
public class DayNightHandler : MonoBehaviour
{
    public Transform Sun;
    public float Day_Length = 240f;

    bool cycle = true;
    Quaternion dayRotation;

    void Start()
    {
        dayRotation = Sun.rotation;
    }

    void Update()
    {
        if (cycle)
        {
            Sun.Rotate(360f / Day_Length * Time.deltaTime, 0f, 0f);
        }
    }

    /// <summary>
    /// Stops the cycle and puts the sun back where the day started.
    /// </summary>
    public void TurnOffCycle()
    {
        cycle = false;
        Sun.rotation = dayRotation;
    }
}
