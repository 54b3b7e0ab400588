/*
 * Keeps this object under the Target, placed 0.1 above whatever surface a downward ray finds
 * within 30 units, or 1 below the Target when nothing is hit.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {

    public Transform Target;
    private Transform Tr;
    private int FrameSkip = 0;

    private Vector3 LastPos;
    private Transform Parent;

    void Start() {
        Tr = transform;

        Parent = Tr.parent;

        LastPos = new Vector3(Target.position.x, Tr.position.y, Target.position.z);
    }

    void Update() {
        if(Target != null) {

            FrameSkip++;

            // The counter reaches 1 on each increment, so the ray is cast every frame.
            if(FrameSkip >= 1) {
                FrameSkip = 0;

                if (Physics.Raycast(Target.position, -Vector3.up, out RaycastHit hit, 30f)) {
                    LastPos = new Vector3(Target.position.x, hit.point.y + 0.1f, Target.position.z);
                } else {
                    LastPos = new Vector3(Target.position.x, Target.position.y-1f, Target.position.z);
                }
            }

            // With a null Target the object stays where it was.
            Tr.position = LastPos;
        }
    }
}
