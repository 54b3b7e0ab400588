/*
 * Drives a physics-based player. Update turns the joystick and cross-platform axes into a
 * camera-relative heading and a ramped CurrentSpeed. It also probes the ground with raycasts and
 * runs the grounded, sliding, air-jump and swimming states. FixedUpdate then applies that speed
 * and the swim target height to the Rigidbody. Jump acts on the JumpReady and AirJumpReady flags
 * that Update arms on timers or near the water surface. Trigger callbacks collect coins, open
 * attraction pop-ups, record the chosen slide and switch into the water state, and the static
 * Instance set in Awake lets other scripts reach the player.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerController : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so it can be used by other scripts' Start methods; if several players
    /// exist, the last one to wake is kept.
    /// </summary>
    public static PlayerController Instance;

    public float MaxSpeed = 3f;
    public float Acceleration = 1f;
    public float RotationSpeed = 3f;
    public float JumpForce = 1f;
    public bool CanSlide = false;
    public float SlideAngle = 40f;
    public float buoyancy = 5f;
    public bool CanMove = true;

    /// <summary>
    /// Looked up again with FindObjectOfType each time an attraction trigger is entered.
    /// </summary>
    private AttractionManager AM;

    public bool Grounded = false;
    public bool JumpReady = false;
    public bool AirJumpReady = false;
    public bool Sliding = false;
    public bool Swimming = false;
    public bool Carrying = false;
    public bool IsInWater = false;
    public bool GroundBelow = false;
    public bool GroundAbove = false;


    /// <summary>
    /// Armed by every ground hit while not swimming and cleared by an air jump, entering water or
    /// leaving the jump band at the surface, so only one air jump is possible per ground contact.
    /// </summary>
    private bool CanAirJump = false;
    private float GroundAngle;
    /// <summary>
    /// Seconds spent airborne since CanAirJump was armed; AirJumpReady turns on once it passes 0.5.
    /// </summary>
    private float AirJumpTimer = 0f;
    /// <summary>
    /// Height on the previous frame, compared in Update to tell whether the player is descending a
    /// slope.
    /// </summary>
    private float OldHeight = 0f;
    private float CurrentSpeed = 0f;
    /// <summary>
    /// World y of the highest vertex of the entered water mesh, used as the swim ceiling.
    /// </summary>
    private float SwimmingSurfaceHeight = 0f;
    /// <summary>
    /// Target y that FixedUpdate eases the body toward while swimming.
    /// </summary>
    private float SwimmingHeight = 0f;
    /// <summary>
    /// Counts grounded time while no jump is ready; after 0.25 seconds JumpReady is set again.
    /// </summary>
    private float JumpTimer = 0f;

    [HideInInspector]
    public Transform Tr;
    private Transform CarryingObjectTransform;
    [HideInInspector]
    public Rigidbody Rb;
    private CapsuleCollider MainCollider;
    /// <summary>
    /// Held steering flags set by SetRaceLeft and SetRaceRight and read by the racing branch of
    /// Update.
    /// </summary>
    private bool RaceLeftDown;
    private bool RaceRightDown;

    public PhysicMaterial PM_Movement;
    public PhysicMaterial PM_Sliding;
    /// <summary>
    /// Horizontal, camera-relative direction of the stick, rebuilt each frame in Update.
    /// </summary>
    private Vector3 _moveDir = Vector3.zero;

    public JoystickChief MovementJoystick;
    public Animator CharacterAnimator;
    public Transform LowestPoint;
    public ParticleSystem BreathingBubbles;
    public GameObject SlideObjects;

    private void Awake() {
        Instance = this;
    }

    void Start() {
        Tr = transform;
        Rb = GetComponent<Rigidbody>();
        MainCollider = GetComponent<CapsuleCollider>();

        SlideObjects.SetActive(false);

        // Starts on the movement material and seeds OldHeight so the first descent check compares
        // against the real position instead of zero.
        MainCollider.material = PM_Movement;
        OldHeight = Tr.position.y;
    }

    /// <summary>
    /// Ignored entirely when CanSlide is false; otherwise the flag and the collider material are
    /// switched together.
    /// </summary>
    public void SetSliding(bool SET) {
        if (!CanSlide)
            return;


        Sliding = SET;

        if (SET) {
            MainCollider.material = PM_Sliding;
        } else {
            MainCollider.material = PM_Movement;
        }
    }

    public void TryInteract() {

    }
    public void Dance() {
        CharacterAnimator.SetTrigger("DanceNow");
        GetComponent<AudioSource>().Play();
    }
    public void Jump() {
        if (!CanMove)
            return;

        // The tutorial is advanced whenever movement is allowed, even if no jump follows.
        TutorialHandler.Instance.NextTutorialStage(TutorialHandler.TutorialStates.Jump);

        if (JumpReady) {
            JumpReady = false;
            Rb.useGravity = true;

            // Vertical speed is zeroed first, so every jump gives the same lift no matter how fast
            // the body was falling; with JumpForce 1 the upward speed becomes 2.
            Rb.velocity = new Vector3(Rb.velocity.x, 0f, Rb.velocity.z);
            Rb.AddForce(Vector3.up * JumpForce * 2f, ForceMode.VelocityChange);
            CharacterAnimator.SetTrigger("Jump");

            ParticleHandler.Instance.SpawnParticles(ParticleHandler.PS.JumpAndLand, LowestPoint.position);
            AudioManager.Instance.PlayRandomSingleShot(AudioManager.Instance.Audio_Jump);
        } else if (!Grounded && !Swimming && AirJumpReady && !JumpReady) {
            AirJumpReady = false;
            CanAirJump = false;

            Rb.useGravity = true;

            Rb.velocity = new Vector3(Rb.velocity.x, 0f, Rb.velocity.z);
            Rb.AddForce(Vector3.up * JumpForce * 2f, ForceMode.VelocityChange);
            CharacterAnimator.SetTrigger("Jump");

            ParticleHandler.Instance.SpawnParticles(ParticleHandler.PS.JumpAndLand, LowestPoint.position);
            AudioManager.Instance.PlayRandomSingleShot(AudioManager.Instance.Audio_Jump);
        }
    }

    void Update() {
        // Any movement of at least 0.1 on the animator's Movement value stops the sound started by
        // Dance.
        if(CharacterAnimator.GetFloat("Movement") >= 0.1f) {
            GetComponent<AudioSource>().Stop();
        }

        float MoveX = CrossPlatformInputManager.GetAxis("Horizontal");
        float MoveZ = CrossPlatformInputManager.GetAxis("Vertical");
        float MoveSW = CrossPlatformInputManager.GetAxis("SwimmingHeight");

        Vector3 inputDir = new Vector3(MoveX, 0f, MoveZ);
        // Sideways input is reshaped to sign × (0.001·1500^|x| + |x|/2): full input 1 gives 1.5 +
        // 0.5 = 2, half input gives about 0.039 + 0.25 = 0.29, and zero is left at zero, so small
        // sideways tilts stay gentle while full tilts turn sharply.
        float av_x = 0.001f * Mathf.Pow(1500f, Mathf.Abs(MoveX));
        if(MoveX > 0) {
            inputDir = new Vector3(av_x+MoveX/2, 0, MoveZ);
        } else if(MoveX < 0) {
            inputDir = new Vector3(-(av_x + Mathf.Abs(MoveX / 2)), 0, MoveZ);
        }
        // Input is rotated into camera space so forward follows the view; y is dropped to keep the
        // heading horizontal.
        _moveDir = Camera.main.transform.TransformDirection(inputDir);
        _moveDir.y = 0;

        if (MovementJoystick.Power > 0f && CanMove) {
            CameraMovement.Instance.MouseDown = false;

            // Atan2(-x, z) with a rotation about the downward axis gives the yaw facing _moveDir;
            // for example (1,0,0) gives -90° about -Y, i.e. facing +X.
            float rotAtan2 = Mathf.Atan2(-_moveDir.x, _moveDir.z);
            rotAtan2 *= Mathf.Rad2Deg;

            Quaternion newDir = Quaternion.AngleAxis(rotAtan2, new Vector3(0f, -1f, 0f));

            // Turning is capped at RotationSpeed × 100 degrees per second, 300 with the default.
            Tr.rotation = Quaternion.RotateTowards(Tr.rotation, newDir, RotationSpeed * 100f * Time.deltaTime);

         

            // Speed grows by Acceleration every frame rather than per second; the cap below keeps
            // it in range.
            if (!Sliding) {
                if (Grounded || !Grounded || Swimming)
                    CurrentSpeed = CurrentSpeed + Acceleration;
            }

            TutorialHandler.Instance.NextTutorialStage(TutorialHandler.TutorialStates.Joystick);

        } else {
            // With no input, or while movement is disabled, speed drains by the same step each
            // frame.
            CurrentSpeed = CurrentSpeed - Acceleration;
        }

        // A slide starts on ground steeper than SlideAngle when the body is nearly stopped (under
        // 3) or has dropped since last frame.
        if (GroundAngle > SlideAngle && CanSlide && !Swimming) {
            if(Rb.velocity.magnitude < 3f || Tr.position.y < OldHeight) {            
                if (!Sliding)
                    SetSliding(true);
            }
        }
        
        // Speed is capped at MaxSpeed × stick power, e.g. 3 × 0.5 = 1.5; the MaxSpeed branch only
        // matters if power exceeds 1.
        if (MovementJoystick.Power != 0f) {
            if (CurrentSpeed > (MaxSpeed * MovementJoystick.Power))
                CurrentSpeed = MaxSpeed * MovementJoystick.Power;
            else if (CurrentSpeed > MaxSpeed)
                CurrentSpeed = MaxSpeed;
        }

        if (CurrentSpeed <= 0f) {
            CurrentSpeed = 0f;
        }

        RaycastHit hit;
        // The ray reaches 0.3 beyond the capsule's half-height, which is 0.3 below its bottom when
        // the transform sits at the capsule's centre.
        if (Physics.Raycast(Tr.position, -Vector3.up, out hit, (MainCollider.height / 2f) + .3f)) {
            // While swimming a hit below only sets GroundBelow, so the seabed neither grounds the
            // player nor re-arms the air jump.
            if (!Swimming) {
                Grounded = true;

                CanAirJump = true;
                AirJumpReady = false;
                AirJumpTimer = 0f;

                if (MainCollider.material != PM_Movement)
                    MainCollider.material = PM_Movement;
            }

            GroundBelow = true;

            // 0 degrees is flat ground and 90 is a wall.
            GroundAngle = Vector3.Angle(Vector3.up, hit.normal);

            // Sliding ends only below 0.6 × SlideAngle (24° with the default 40), so slopes
            // between 24° and 40° keep whichever state is current.
            if (GroundAngle < (SlideAngle * 0.6f) && Sliding) {
                SetSliding(false);
            }
        } else {
            // In the air the collider uses the sliding material, and the air-jump timer runs only
            // if a ground hit armed it.
            Grounded = false;
            GroundBelow = false;

            if (MainCollider.material != PM_Sliding)
                MainCollider.material = PM_Sliding;

            if (CanAirJump) {
                AirJumpTimer += Time.deltaTime;
                if (AirJumpTimer > 0.5f)
                    AirJumpReady = true;
            }
        }


        // The flag is cleared directly rather than through SetSliding, so the material set for the
        // airborne case stays in place.
        if (!Grounded) {
            Sliding = false;
        }

        // Being in a water trigger only counts as swimming while the water plane is at or above
        // the player's pivot.
        if (IsInWater) {
            if (CameraEffects.Instance.TargetWaterPlane.position.y >= Tr.position.y) {
                if (!Swimming) {
                    SetSliding(false);
                    Grounded = false;
                    Swimming = true;
                    JumpReady = false;
                    CanAirJump = false;
                    CurrentSpeed = 0f;

                    // On entry the body stops and the swim target sinks by a third of the impact
                    // speed, capped to 1 above 6 units per second: falling at 4.5 gives a 1.5 dip
                    // and falling at 9 gives a 1 dip.
                    float lastVelocity = Rb.velocity.y;
                    Rb.velocity = Vector3.zero;
                    if (Mathf.Abs(lastVelocity / 3f) > 2f) {
                        SwimmingHeight = Rb.position.y - 1f;
                    } else {
                        SwimmingHeight = Rb.position.y - Mathf.Abs(lastVelocity / 3f);
                    }
                }

                Swimming = true;
                // Gravity is switched off so FixedUpdate's easing toward SwimmingHeight alone sets
                // the height.
                Rb.useGravity = false;
            } else {
                Swimming = false;
                Rb.useGravity = true;
            }
        } else {
            Swimming = false;
            if(BreathingBubbles.isPlaying) {
                BreathingBubbles.Stop();
            }
        }

        if (Swimming) {
            // An upward probe of the same length detects a ceiling, which blocks the target from
            // rising.
            if (Physics.Raycast(Tr.position, Vector3.up, out hit, (MainCollider.height / 2f) + .3f)) {
                GroundAbove = true;
            } else {
                GroundAbove = false;
            }


            // MoveSW is overwritten with 1, so the axis read earlier has no effect here and, with
            // no ceiling, the target rises 5 units per second.
            MoveSW = 1f;

            float Jumpdir = MoveSW;
            if (GroundAbove && Jumpdir > 0f)
                Jumpdir = 0f;

            SwimmingHeight = SwimmingHeight + Jumpdir * Time.deltaTime * 5f;

            if (GroundBelow && Jumpdir < 0f)
                SwimmingHeight = SwimmingHeight - Jumpdir * Time.deltaTime * 5f;

            // The target never goes above 0.1 under the surface.
            if (SwimmingHeight > (SwimmingSurfaceHeight - 0.1f))
                SwimmingHeight = SwimmingSurfaceHeight - 0.1f;

            // Without a ceiling the target is also eased toward the surface by deltaTime/20 of the
            // gap each frame.
            if (!GroundAbove)
                SwimmingHeight = Mathf.Lerp(SwimmingHeight, SwimmingSurfaceHeight, Time.deltaTime/20);

            // Breathing bubbles show only while the target is more than 1 below the surface.
            if (SwimmingHeight < SwimmingSurfaceHeight - 1f) {
                if(!BreathingBubbles.isPlaying) {
                    BreathingBubbles.Play();
                }
            } else {
                if(BreathingBubbles.isPlaying) {
                    BreathingBubbles.Stop();
                }
            }


            // A jump out of the water is allowed only within 0.25 of the surface; deeper down the
            // air jump is disarmed too.
            if (Mathf.Abs(Tr.position.y - SwimmingSurfaceHeight) < 0.25f) {
                JumpReady = true;
            } else {
                JumpReady = false;
                CanAirJump = false;
            }

            if (MainCollider.material != PM_Movement)
                MainCollider.material = PM_Movement;

        }

        // Stored after all checks so the next frame's slide test compares against this frame's
        // height.
        OldHeight = Tr.position.y;

        // Movement is the fraction of MaxSpeed reached, which the audio check at the top of Update
        // also reads.
        CharacterAnimator.SetFloat("Movement", (CurrentSpeed / MaxSpeed));
        CharacterAnimator.SetBool("Grounded", Grounded);
        CharacterAnimator.SetBool("Swimming", Swimming);
        CharacterAnimator.SetBool("Sliding", Sliding);

        // JumpTimer keeps its count across frames; a jump is re-armed after 0.25 seconds of
        // accumulated grounded time.
        if (!JumpReady && Grounded) {
            JumpTimer += Time.deltaTime;
            if(JumpTimer > 0.25f) {
                JumpTimer = 0f;
                JumpReady = true;
            }
        }
        

        // During a race the player moves along local z at 2 units per second, clamped to ±1.25;
        // right lowers z, left raises it, and with neither held z eases back to 0.
        if (GameManager.Instance.CurrentSlide != null && GameManager.Instance.IsRacing) {
            float rotLerpSpeed = Time.deltaTime * 2f;

            if (RaceRightDown) {
                Tr.localPosition = new Vector3(Tr.localPosition.x, Tr.localPosition.y, Tr.localPosition.z - rotLerpSpeed);
                if (Tr.localPosition.z < -1.25f)
                    Tr.localPosition = new Vector3(Tr.localPosition.x, Tr.localPosition.y, -1.25f);
            } else if (RaceLeftDown) {
                Tr.localPosition = new Vector3(Tr.localPosition.x, Tr.localPosition.y, Tr.localPosition.z + rotLerpSpeed);
                if (Tr.localPosition.z > 1.25f)
                    Tr.localPosition = new Vector3(Tr.localPosition.x, Tr.localPosition.y, 1.25f);
            } else {
                Tr.localPosition = new Vector3(Tr.localPosition.x, Tr.localPosition.y, Mathf.Lerp(Tr.localPosition.z, 0f, rotLerpSpeed));
            }
        }
    }

    void FixedUpdate() {
        if (GameManager.Instance.Paused || !CanMove)
            return;

        // The step uses CurrentSpeed, already capped at MaxSpeed × power, times power again: with
        // MaxSpeed 3 and power 0.5 the body moves 0.75 units per second.
        Rb.MovePosition(Rb.position + (Tr.forward * (CurrentSpeed * MovementJoystick.Power) * Time.deltaTime));

        // Swimming drops horizontal drift and pulls the body toward SwimmingHeight by deltaTime ×
        // buoyancy of the gap each step.
        if (Swimming) {
            Rb.velocity = new Vector3(0f, Rb.velocity.y, 0f);
            Rb.MovePosition(Vector3.Lerp(Rb.position, new Vector3(Rb.position.x, SwimmingHeight, Rb.position.z), Time.deltaTime*buoyancy));
        }
    }

    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Coin")) {
            other.gameObject.SetActive(false);

            Vector3 pos = Camera.main.WorldToScreenPoint(Tr.position);
            // The UI burst starts at the player's screen position; integer Random.Range gives 5 to
            // 14 particles.
            UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, Random.Range(5, 15), new Vector2(pos.x, pos.y), GameManager.Instance.UI_Gold);
            GameManager.Instance.AddGold(1);
            AudioManager.Instance.PlayCoinSound(2);
        }

        if (other.CompareTag("WipeoutTrigger")) {
            // Each attraction trigger finds the AttractionManager again and only opens its pop-up.
            AM = FindObjectOfType<AttractionManager>();

            AM.wipeoutPopUp.SetActive(true);
        }

        if (other.CompareTag("FerrisWheelTrigger")) {
            AM = FindObjectOfType<AttractionManager>();

            AM.ferrysWheelPopUp.SetActive(true);
        }

        if (other.CompareTag("TrainTrigger")) {
            AM = FindObjectOfType<AttractionManager>();

            AM.trainPopUp.SetActive(true);
        }

        if (other.CompareTag("EnterSlide")) {
            UIHandler.Instance.ShowUI(UIHandler.Instance.UI_EnterSlide);
            UIHandler.Instance.ShowInfoText("Enter Slide!");


            // The slide choice and race flag are stored on GameManager for use once the slide is
            // entered.
            GameManager.Instance.SelectedSlide = other.GetComponent<EnterSlide>().TargetSlide;
            GameManager.Instance.IsRacing = other.GetComponent<EnterSlide>().IsRacingSlide;
        }

        if (other.CompareTag("Water") || other.CompareTag("WaterPlane")) {
            Debug.Log("Enter Water");
            ParticleHandler.Instance.SpawnParticles(ParticleHandler.PS.WaterSplash, LowestPoint.position);

            // The splash sound plays only on first entry, while particles spawn on every water
            // trigger.
            if(!IsInWater)
                AudioManager.Instance.PlayRandomSingleShot(AudioManager.Instance.Audio_WaterSplash);

            GameManager.Instance.FinishSlide();

            // A race ends at the water by teleporting to WaterSpawn; otherwise the swim state
            // begins with the surface height taken from the entered mesh.
            if (GameManager.Instance.IsRacing) {
                GameManager.Instance.IsRacing = false;
                Tr.position = GameManager.Instance.WaterSpawn.position;
            } else {
                IsInWater = true;
                SwimmingSurfaceHeight = getHeighestVertice(other.transform);
            }
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.CompareTag("EnterSlide")) {
            UIHandler.Instance.HideUI(UIHandler.Instance.UI_EnterSlide);
            UIHandler.Instance.ShowInfoText(string.Empty);
        }


        // Only the Water tag clears IsInWater and restores gravity on exit.
        if (other.CompareTag("Water")) {
            IsInWater = false;
            if (Rb != null)
                Rb.useGravity = true;

            Debug.Log("Use gravity false");

        }
    }

    /// <summary>
    /// Feedback is tiered by impact speed: 5.5, for example, plays the sound and spawns particles
    /// but does not shake the camera.
    /// </summary>
    private void OnCollisionEnter(Collision collision) {
        if (collision.relativeVelocity.magnitude > 3f) {
            AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_GroundImpact);
        }

        if (collision.relativeVelocity.magnitude > 5f) {
            ParticleHandler.Instance.SpawnParticles(ParticleHandler.PS.JumpAndLand, LowestPoint.position);
        }

        if(collision.relativeVelocity.magnitude > 6f) {
            EZCameraShake.CameraShaker.Instance.Shake(EZCameraShake.CameraShakePresets.Bump);
        }
    }

    /// <summary>
    /// Returns the world y of the mesh vertex lying furthest along world up, so rotated or scaled
    /// water meshes still give their true top.
    /// </summary>
    private float getHeighestVertice(Transform Tra) {
        // World up is expressed in the mesh's local space, and the plane through the local origin
        // measures each vertex's signed height along it.
        Vector3 normal_os = Tra.InverseTransformDirection(Vector3.up).normalized;
        Plane plane_os = new Plane(normal_os, Vector3.zero);
        Vector3[] vertices = Tra.GetComponent<MeshFilter>().sharedMesh.vertices;
        Vector3 closestPoint = Vector3.zero;
        // Starting at negative infinity makes the first vertex win; an empty mesh leaves the local
        // origin, so the transform's own y is returned.
        float closestDistance = Mathf.NegativeInfinity;

        for (int i = 0; i < vertices.Length; i++) {
            float distance = plane_os.GetDistanceToPoint(vertices[i]);

            if (distance > closestDistance) {
                closestDistance = distance;
                closestPoint = vertices[i]; // Heighest point actualy
            }
        }

        // The chosen local vertex is taken back to world space before its y is read.
        closestPoint = Tra.TransformPoint(closestPoint);
        return closestPoint.y;
    }


    /// <summary>
    /// Returns movement and state flags to their starting values and makes the body non-kinematic
    /// again, so physics drives it once more.
    /// </summary>
    public void ResetPlayer() {
        CharacterAnimator.SetTrigger("Reset");
        Grounded = false;
        JumpReady = false;
        AirJumpReady = false;
        Sliding = false;
        Swimming = false;
        Carrying = false;

        CanMove = true;
        CanAirJump = false;
        GroundBelow = false;
        GroundAbove = false;

        AirJumpTimer = 0f;
        OldHeight = 0f;
        CurrentSpeed = 0f;
        SwimmingSurfaceHeight = 0f;
        SwimmingHeight = 0f;

        Rb.isKinematic = false;
    }

    /// <summary>
    /// Only stores the held state; Update applies it while racing.
    /// </summary>
    public void SetRaceLeft(bool SET) {
        RaceLeftDown = SET;
    }

    public void SetRaceRight(bool SET) {
        RaceRightDown = SET;
    }
}
