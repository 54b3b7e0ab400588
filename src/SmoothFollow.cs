using UnityEngine;

/// <summary>
/// Camera follow used while riding a slide; GameManager turns it on instead of CameraMovement when
/// a slide starts and off again when it finishes.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public static SmoothFollow Instance;

    public Transform target;
    public float distance = 6f;
    public float height = 3f;
    public float damping = 5f;

    private void Awake()
    {
        Instance = this;
        // Off until a slide starts.
        enabled = false;
    }

    private void LateUpdate()
    {
        if (target == null)
            return;

        // Behind the target along its forward axis and above it, eased so the carriage's turns do
        // not jerk the camera.
        Vector3 wantedPosition = target.position - target.forward * distance + Vector3.up * height;
        transform.position = Vector3.Lerp(transform.position, wantedPosition, damping * Time.deltaTime);
        transform.LookAt(target);
    }
}
