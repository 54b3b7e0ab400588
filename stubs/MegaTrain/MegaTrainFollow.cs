// Stands in for MegaShapes' MegaTrainFollow, which runs a train of carriages along a spline. Here
// the path is a straight line from the object's position along its forward (tilt the object for a
// downhill slide): each frame distance grows by speed * deltaTime, the first carriage sits at
// distance and each next one a carriage length further back.
using System;
using UnityEngine;

[Serializable]
public class MegaCarriage
{
    public GameObject carriage;
    public float length = 1f;
}

public class MegaTrainFollow : MonoBehaviour
{
    public float speed = 1f;
    public float distance;
    public MegaCarriage[] carriages = new MegaCarriage[0];

    void Update()
    {
        distance += speed * Time.deltaTime;
        float d = distance;
        foreach (MegaCarriage c in carriages)
        {
            if (c.carriage != null)
                c.carriage.transform.SetPositionAndRotation(transform.position + transform.forward * d, transform.rotation);
            d -= c.length;
        }
    }
}
