/*
 * Moves an object back and forth between its starting position and that position plus
 * TargetPosition, in local or world space.
 */
using UnityEngine;

public class PingPongMovement : MonoBehaviour
{
    public float Speed = 1.0f;
    public bool  UseLocal = true;
    public Vector3 TargetPosition;
    public bool RandomizeSpeed;
    private Transform Tr;
    private Vector3 StartPosition;

    private void Start()
    {
        Tr = transform;
        if (UseLocal == true)
        {
            StartPosition = Tr.localPosition;
        }
        else
        {
            StartPosition = Tr.position;
        }

        if (RandomizeSpeed)
            Speed = Random.Range(Speed - (Speed / 2), Speed + (Speed / 2));
    }

    private void Update()
    {
        // PingPong runs 0 to 1 and back, one round trip every 2/Speed seconds. It uses Time.time,
        // so the phase depends on time since launch, not since Start.
        float Lerp = Mathf.PingPong(Time.time * Speed, 1.0f);

        if (UseLocal == true)
        {
            transform.localPosition = Vector3.Lerp(StartPosition, StartPosition + TargetPosition, Lerp);
        }
        else
        {
            transform.position = Vector3.Lerp(StartPosition, StartPosition + TargetPosition, Lerp);
        }
    }
}
