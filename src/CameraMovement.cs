/*
 * A third-person follow camera with touch orbiting, a short fly-to view of a marker and an opening
 * fly-through of waypoints. Update tracks which finger drives orbiting and runs the fly-to and
 * waypoint moves. FixedUpdate does the follow-and-orbit step and skips itself whenever either of
 * those is active. The waypoint run cancels any fly-to; control returns when QuickShowTarget is
 * cleared or SkipStartAnimation is called. A separate JumpRotation transform is tilted while the
 * player is airborne.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {

    public static CameraMovement Instance;

    public Transform Target;
    public Transform JumpRotation;
    public Vector3 LookAtOffSet;
    /// <summary>
    /// Pitch in degrees that JumpRotation eases toward while the player is in the air.
    /// </summary>
    Vector3 JR = new Vector3(15, 0, 0);
    Transform Tr;
    Vector3 BehindTarget;
    Vector3 WantedPosition;
    /// <summary>
    /// Carried over between steps; its previous value picks the follow radius in FixedUpdate.
    /// </summary>
    public float distanceToWanted;
    public float distanceToTarget;
    public float Height = 5f;
    public float FollowSpeed = 3f;
    public float OrbitSpeed = 30f;
    public float MinDistance = 1f;
    public float Distance = 7f;
    /// <summary>
    /// Speed factor for swinging behind the target: 3 when the camera is within 2.5 units,
    /// otherwise 1.
    /// </summary>
    private float CameraToCloseMultiplier = 1f;
    public bool MouseDown;
    /// <summary>
    /// The finger that drives orbiting, or -1 when none does.
    /// </summary>
    int LastFingerId = -1;

    void Awake ()
    {
        Instance = this;
        Tr = transform;		
	}

    float X;
    float Y;
    [HideInInspector] public Transform QuickShowTarget;
    float QuickShowTimer;
    [HideInInspector] public Transform[] CameraWaypoints;
    public bool StartAnimation;
    int StartAnimationInt;

    void Update()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                // The orbit finger is released only when its touch ends; other touches never clear
                // it.
                if (Input.touches[i].fingerId == LastFingerId)
                {
                    if (Input.touches[i].phase == TouchPhase.Ended)
                    {
                        LastFingerId = -1;
                    }
                }


                if (Input.touches[i].phase == TouchPhase.Began)
                {
                    // Touch y is measured from the screen bottom, so only touches starting in the
                    // upper 60% count. Example: on a 1000-pixel-high screen, the touch must start
                    // above 400. The break keeps the first such touch.
                    if (Input.touches[i].position.y > Screen.height / 2.5f)
                    {
                        LastFingerId = Input.touches[i].fingerId;
                        break;
                    }
                }
            }
        }

        if (QuickShowTarget == null && !StartAnimation)
        {
            // Off the ground and not swimming, JumpRotation eases toward local (0, 0, 1) and a
            // 15-degree pitch; otherwise it eases back to zero. Multiplying by deltaTime * 2
            // closes a fraction of the gap each frame.
            if (!PlayerController.Instance.Grounded && !PlayerController.Instance.Swimming)
            {
                JumpRotation.localPosition = Vector3.Lerp(JumpRotation.localPosition, new Vector3(0, 0, 1), Time.deltaTime * 2);
                JumpRotation.localEulerAngles = new Vector3(Mathf.LerpAngle(JumpRotation.localEulerAngles.x, JR.x, Time.deltaTime * 2), 0, 0);

            }
            else
            {
                JumpRotation.localPosition = Vector3.Lerp(JumpRotation.localPosition, new Vector3(0, 0, 0), Time.deltaTime * 2);
                JumpRotation.localEulerAngles = new Vector3(Mathf.LerpAngle(JumpRotation.localEulerAngles.x, 0, Time.deltaTime * 2), 0, 0);
            }
        }

        


        if (QuickShowTarget != null)
        {
            // Moves toward the marker at 6 units per second, independent of the follow logic.
            Tr.position = Vector3.MoveTowards(Tr.position, QuickShowTarget.position, Time.deltaTime * 6);
            float DistanceToMarker = Vector3.Distance(Tr.position, QuickShowTarget.position);

            RaycastHit Hit;
            Vector3 Targetpoint = QuickShowTarget.position;
            // Beyond 10 units, the camera turns toward where the marker's forward ray hits within
            // 100 units, or toward the marker itself if nothing is hit. Closer in, it blends to
            // the marker's own rotation.
            if (DistanceToMarker > 10)
            {
                if (Physics.Raycast(QuickShowTarget.position, QuickShowTarget.forward, out Hit, 100))
                {
                    Targetpoint = Hit.point;
                }
                Quaternion Rot = Quaternion.LookRotation(Targetpoint - Tr.position);
                Tr.rotation = Quaternion.Slerp(Tr.rotation, Rot, Time.deltaTime * 2);
            }
            else
            {
                Tr.eulerAngles = new Vector3(Mathf.LerpAngle(Tr.eulerAngles.x, QuickShowTarget.eulerAngles.x, Time.deltaTime * 1), 
                    Mathf.LerpAngle(Tr.eulerAngles.y, QuickShowTarget.eulerAngles.y, Time.deltaTime * 1), Mathf.LerpAngle(Tr.eulerAngles.z, QuickShowTarget.eulerAngles.z, Time.deltaTime * 1));
            }
            // The timer accumulates only while within 0.75 units and isn't reset on drifting out.
            // After more than 1.5 s there, the fly-to ends and FixedUpdate takes over.
            if(DistanceToMarker < .75f)
            {
                QuickShowTimer += Time.deltaTime;
                if(QuickShowTimer > 1.5f)
                {
                    QuickShowTimer = 0;
                    QuickShowTarget = null;
                }
            }
        }


        if (StartAnimation)
        {
            if (CameraWaypoints != null)
            {
                if (CameraWaypoints.Length > 0)
                {
                    // The waypoint run takes priority, so any fly-to in progress is dropped.
                    if (QuickShowTarget != null)
                    {
                        QuickShowTarget = null;
                        QuickShowTimer = 0;
                    }

                    Vector3 WaypointRotation = CameraWaypoints[StartAnimationInt].eulerAngles;
                    Vector3 WaypointPosition = CameraWaypoints[StartAnimationInt].position;
                    // While on the first waypoint, the camera snaps to its pose. The distance then
                    // is 0, so the index moves on in the same frame; waypoint 0 acts as the
                    // starting pose.
                    if (StartAnimationInt == 0)
                    {
                        Tr.position = WaypointPosition;
                        Tr.eulerAngles = WaypointRotation;
                    }


                    Tr.position = Vector3.MoveTowards(Tr.position, WaypointPosition, Time.deltaTime * 10);
                    float DistanceToMarker = Vector3.Distance(Tr.position, WaypointPosition);

                    RaycastHit Hit;
                    Vector3 Targetpoint = WaypointPosition;
                    // Same turning scheme as the fly-to, with a 20-unit switch distance and 10
                    // units per second of travel.
                    if (DistanceToMarker > 20)
                    {
                        if (Physics.Raycast(WaypointPosition, CameraWaypoints[StartAnimationInt].forward, out Hit, 100))
                        {
                            Targetpoint = Hit.point;
                        }
                        Quaternion Rot = Quaternion.LookRotation(Targetpoint - Tr.position);
                        Tr.rotation = Quaternion.Slerp(Tr.rotation, Rot, Time.deltaTime * 2);
                    }
                    else
                    {
                        Tr.eulerAngles = new Vector3(Mathf.LerpAngle(Tr.eulerAngles.x, WaypointRotation.x, Time.deltaTime * 1),
                            Mathf.LerpAngle(Tr.eulerAngles.y, WaypointRotation.y, Time.deltaTime * 1), Mathf.LerpAngle(Tr.eulerAngles.z, WaypointRotation.z, Time.deltaTime * 1));
                    }
                    if (DistanceToMarker < .75f)
                    {
                        StartAnimationInt++;
                        // After the last waypoint, the run ends and SkipStartAnimation resets the
                        // state.
                        if (StartAnimationInt >= CameraWaypoints.Length)
                        {
                            SkipStartAnimation();
                        }
                    }
                }
                else
                {
                    SkipStartAnimation();
                }
            }
            else
            {
                SkipStartAnimation();
            }
        }
    }

    

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so these lerps advance per
    /// physics step.
    /// </summary>
    void FixedUpdate()
    {
        if (QuickShowTarget != null || StartAnimation)
            return;

        distanceToTarget = Vector3.Distance(Tr.position, Target.position);
        WantedPosition = Tr.position;
        // Chooses the radius from the previous step's gap. Example with Distance 7: a previous gap
        // over 5 aims 7 units from the target along the current direction; otherwise it aims
        // MinDistance away.
        if (distanceToWanted > Distance - 2)
        {
            WantedPosition = Target.position + (Tr.position - Target.position).normalized * Distance;
        }
        else
        {
            WantedPosition = Target.position + (Tr.position - Target.position).normalized * MinDistance;
        }
        distanceToWanted = Vector3.Distance(WantedPosition, Tr.position);

        if(distanceToTarget < 2.5f)
        {
            CameraToCloseMultiplier = 3;
        }
        else
        {
            CameraToCloseMultiplier = 1;
        }

        // First pull: horizontal position toward the wanted point and height toward Height above
        // the target, at FollowSpeed.
        Tr.position = Vector3.Lerp(Tr.position, new Vector3(WantedPosition.x, Target.position.y + Height, WantedPosition.z), FollowSpeed * Time.deltaTime);

        BehindTarget = Target.position + (-Target.forward) * Distance;
        // Second pull: only the horizontal position eases toward a point Distance behind the
        // target's facing, three times faster when close.
        Tr.position = Vector3.Lerp(Tr.position, new Vector3(BehindTarget.x, Tr.position.y, BehindTarget.z), Time.deltaTime * CameraToCloseMultiplier);
       
        if (Input.touchCount > 0)
        {
            for(int i = 0; i < Input.touchCount; i++)
            {
                if (Input.touches[i].fingerId == LastFingerId)
                {
                    Vector2 screenpos = Input.touches[i].position;
                    // The orbit finger must still be in the upper region for this step to orbit.
                    if (screenpos.y > Screen.height / 2.5f)
                    {                        
                        X = 0;
                        // Drag in pixels, scaled by OrbitSpeed and the step, gives degrees.
                        // Horizontal drag yaws around the target; vertical drag pitches, inverted.
                        X += Input.touches[i].deltaPosition.x * OrbitSpeed * Time.deltaTime;
                        Tr.RotateAround(Target.position, Tr.up, X);

                        Y = 0;
                        Y -= Input.touches[i].deltaPosition.y * OrbitSpeed * Time.deltaTime;
                        Tr.RotateAround(Target.position, Tr.right, Y);
                     
                        // Gives the player the camera's yaw, keeping its own pitch and roll, so
                        // the player faces where the camera looks.
                        PlayerController.Instance.Tr.eulerAngles = new Vector3(PlayerController.Instance.Tr.eulerAngles.x, Tr.eulerAngles.y, PlayerController.Instance.Tr.eulerAngles.z);
                    }
                }
            }
        }


        // Runs last, so the final rotation always aims at the target plus LookAtOffSet; orbiting
        // only changes the camera's position.
        Tr.LookAt(Target.position + LookAtOffSet);
    }

    /// <summary>
    /// The parameter hides the Target field, so the follow target stays the same and only the
    /// fly-to marker is set.
    /// </summary>
    public void QuickShow(Transform Target)
    {
        QuickShowTimer = 0;
        QuickShowTarget = Target;
    }

    public void SkipStartAnimation()
    {
        Debug.Log("SkipStartAnimation");
        // Resetting the index and clearing the waypoints means a later run starts from its first
        // waypoint.
        StartAnimationInt = 0;
        StartAnimation = false;
        CameraWaypoints = null;
    }
}
