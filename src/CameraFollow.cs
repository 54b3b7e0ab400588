using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public GameObject player;
    public bool done = false;

    private Vector3 offset;


    // Use this for initialization
    void Start () {
        // The distance to the player is fixed at Start and kept while following.
        offset = transform.position - player.transform.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Following stops once the camera is below -42.4, so the camera stays there while the
        // player keeps falling.
        if(transform.position.y >= -42.4f)
            transform.position = player.transform.position + offset;
    }
}
