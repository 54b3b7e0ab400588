using UnityEngine;

/// <summary>
/// Flight mode: for the time given to SetTimer the body floats up to Fly_Height above where the
/// flight started and stays there; gravity returns when the time runs out.
/// </summary>
public class Fly : MonoBehaviour
{
    public Rigidbody Body;
    public float Fly_Height = 15f;
    public float Climb_Speed = 2f;

    float timer;
    float flightY;

    public void SetTimer(float seconds)
    {
        if (timer <= 0)
        {
            flightY = Body.transform.position.y + Fly_Height;
        }
        timer = seconds;
        Body.useGravity = false;
    }

    void Update()
    {
        if (timer <= 0)
        {
            return;
        }

        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            Body.useGravity = true;
            return;
        }

        // Vertical speed shrinks as the body nears flight height, so it eases in and hovers.
        Vector3 v = Body.velocity;
        v.y = (flightY - Body.transform.position.y) * Climb_Speed;
        Body.velocity = v;
    }
}
