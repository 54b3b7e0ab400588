/*
 * Moves a UI image as a short-lived particle. It drifts upward while slowing down, flies toward
 * Target once it is older than half a second, fades out, and deactivates itself when nearly
 * transparent. Reset must run before it is shown, because it sets the RectTransform that Update
 * and Disable use.
 */
using UnityEngine;
using UnityEngine.UI;

public class Particle : MonoBehaviour
{
    public Image img;
    [HideInInspector]
    public RectTransform Tr;
    Color col;

    /// <summary>
    /// Multiplied by 100 for UI units.
    /// </summary>
    public float Speed = 2.0f;
    public Transform Target;
    private float expltim;

    float GravityFloat;

    float SpeedFloat;

    bool FirstSdone;

    private void Awake()
    {
        FirstSetup();
    }

    /// <summary>
    /// FirstSdone makes this run once; Reset calls it again only if img is still missing.
    /// </summary>
    private void FirstSetup()
    {
        if (FirstSdone == false)
        {
            FirstSdone = true;
            img = GetComponent<Image>();
            SpeedFloat = Speed;
        }
    }

    public void Reset()
    {
        if (img == null)
            FirstSetup();

        Tr = GetComponent<RectTransform>();
        col = img.color;
        col.a = 1.0f;
        img.color = col;
        expltim = 0;

        GravityFloat = 0;

        SpeedFloat = Speed;
    }

    public void Disable()
    {
        Tr.eulerAngles = Vector3.zero;
        gameObject.SetActive(false);
    }

    void Update()
    {
        expltim += Time.deltaTime;
        // With a Target, after 0.5 s the particle heads straight to it at Speed*100 units per
        // second.
        if (expltim > 0.5f && Target != null)
        {
            Tr.position = Vector3.MoveTowards(Tr.position, Target.position, Speed * 100 * Time.deltaTime);
        }
        else
        {
            // Upward speed drops by 1 per second but never below Speed/20; with Speed 2 it bottoms
            // out at 0.1, which is 10 units per second.
            SpeedFloat -= Time.deltaTime;
            if (SpeedFloat < Speed / 20)
            {
                SpeedFloat = Speed / 20;
            }
            Tr.Translate(Vector3.up * (SpeedFloat * 100) * Time.deltaTime);
            if (Target == null)
            {
                // Without a Target, gravity grows by 25 per second and is subtracted every frame,
                // pulling the particle down faster over time.
                GravityFloat += Time.deltaTime * 25;
                Tr.position = new Vector3(Tr.position.x, Tr.position.y - GravityFloat, Tr.position.z);
            }
        }

        col = img.color;
        // Alpha falls by 0.5 per second, so from 1 the particle disables after about 1.9 s.
        col.a -= Time.deltaTime / 2;
        img.color = col;

        if (col.a < 0.05f)
        {
            Disable();
        }
    }
}
