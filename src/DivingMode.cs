/*
 * Bounces this rigidbody off any object whose name contains "plank", pushing along its up
 * direction with forceDing plus an offset. Pressing Y adjusts the offset based on distance from
 * plank. Start sets forceDing to 300 whatever the inspector holds.
 */
using UnityEngine;

public class DivingMode : MonoBehaviour
{
    Rigidbody rb;
    public float forceDing;
    float offset;
    public GameObject plank;
    public GameObject plank2;
    public GameObject cam;
    bool done;
    public GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        forceDing = 300;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Y))
        {
            Jump();
        }
        if (done)
        {
            if (transform.position.y <= 53)
            {
                FindObjectOfType<CameraFollow>().done = true;
            }
        }
    }

    void Jump()
    {
        float power = 1;
        float ding = Vector3.Distance(plank.transform.position, transform.position);
        // Example: 0.4 units from the plank gives power 0.6 and adds 90 to offset; 2 units away
        // gives power -1 and subtracts 150.
        power -= ding;
        offset += power * 150;

    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name.Contains("plank"))
        {
            Debug.Log(forceDing + offset);
            if (forceDing + offset >= 400)
            {
                FallOff();
            }
            // A total at or below 200 resets both parts, so that bounce pushes with 300.
            if (forceDing + offset <= 200)
            {
                offset = 0;
                forceDing = 300;
            }
            rb.AddForce(transform.up * (forceDing + offset));
        }
    }

    void FallOff()
    {
        
    }
}
