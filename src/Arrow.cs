using UnityEngine;

/// <summary>
/// The guide arrow carried by the player. It turns through the ArrowLookat on itself or a child,
/// toward the slide GetRandomSlide picked.
/// </summary>
public class Arrow : MonoBehaviour
{
    public Transform[] Slide_Targets;
    // Distance to the picked slide target at which the player counts as at the top.
    public float Reach_Distance = 3f;

    public bool In_Pool;
    public bool At_Top;

    Transform target;

    void Update()
    {
        // PlayerManager clears At_Top once the player drops below its height threshold.
        if (!In_Pool && !At_Top && target != null && Vector3.Distance(transform.position, target.position) < Reach_Distance)
        {
            At_Top = true;
        }
    }

    public void GetRandomSlide()
    {
        target = Slide_Targets[Random.Range(0, Slide_Targets.Length)];
        GetComponentInChildren<ArrowLookat>().Target = target;
    }
}
