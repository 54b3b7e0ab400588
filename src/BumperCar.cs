/*
 * Lets a walking player pay 20 cash or watch a rewarded video to drive a bumper car. A
 * Player-tagged collider inside the car's trigger shows the enter prompt. Entering hides the
 * walking player and shadows, enables physics and the car controller, and switches the UI panels.
 * Exiting places the player next to the car, then resets the car to the pose recorded in Awake.
 */
using UnityEngine;


public class BumperCar : MonoBehaviour
{
   
    public GameObject Character;
    
    public GameObject EnterBumperCarUI;
    

    public GameObject WalikingPanel;
    

    public GameObject DrivingPanel;


    public Transform CameraTarget;
    public Transform CameraTarget2;


    [SerializeField]
    private PlayerManager PlayerManager;

    public UnityStandardAssets.Cameras.AutoCam cam;


    Rigidbody rb;
    private Vector3 startPos;
    private Quaternion startRot;
    public Vector3 playerSpawnOffset;
    public float playerSpawnDistance = 50.0f;
    RCC_CarControllerV3 controller;
    bool inCar;
    
    public GameObject player, shadows,cam2;

    /// <summary>
    /// The car starts parked: kinematic, with its controller off. The start pose is recorded here
    /// for ExitBumperCar. The back-button subscription is removed again in OnDestroy.
    /// </summary>
    void Awake ()
    {
        Character.SetActive(false);
        rb = GetComponent<Rigidbody>();
        rb.isKinematic = true;
        startPos = transform.position;
        startRot = transform.rotation;
        controller = GetComponent<RCC_CarControllerV3>();
        controller.enabled = false;

        this.PlayerManager.OnBackButtonPressed += new System.Action(OnBackButtonPressed);
    }

    void OnDestroy()
    {
        this.PlayerManager.OnBackButtonPressed -= OnBackButtonPressed;
    }
    
   
    /// <summary>
    /// Reads the same "Cash" key as BoatPanel.Player_Cash, but without its default of 40, so an
    /// unset key counts as 0 here.
    /// </summary>
    public void EnterBumperCarCash()
    {
        if (PlayerPrefs.GetInt("Cash") >= 20)
        {
            FirebaseManager.Instance.SpendCash("enter_bumpercar", 20);

            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") - 20);

            

            EnterBumperCar();
        }
        else
        {
            // When cash is short, the coin shop opens and cam2 is turned off now and again at the
            // end of the frame.
            cam2.SetActive(false);
            FindObjectOfType<UIHandler>().ShowCoinShop();
            StartCoroutine(DisableCam2NextFrame());
        }
    }
    System.Collections.IEnumerator DisableCam2NextFrame()
    {
        yield return new WaitForEndOfFrame();
        cam2.SetActive(false);

    }
    void onfail()
    {

    }
    public void EnterBumperCarVideoReward()
    {
        // EnterBumperCar runs only when the video succeeds. The failure callback does nothing.
        VideoAdHandler.Instance.ShowRewardVideo(EnterBumperCar, onfail, null);
        FirebaseManager.Instance.RewVid("enterbumpercar");
    }

    void EnterBumperCar()
    {
        if (FindObjectOfType<mp_AchievementController>() != null)
        {
            FindObjectOfType<mp_AchievementController>().BumperCarRide();
        }

        Debug.Log("e");

        Character.SetActive(true);
        EnterBumperCarUI.SetActive(false);
        WalikingPanel.SetActive(false);
        DrivingPanel.SetActive(true);
        rb.isKinematic = false;
        controller.enabled = true;

        Debug.Log("e2");


        player.SetActive(false);
        shadows.SetActive(false);
    }

    public void ExitBumperCar()
    {
        Character.SetActive(false);
        // The player is placed at the car's current position plus the offset, before the car jumps
        // back to its start pose.
        player.transform.position = transform.position + playerSpawnOffset;
        shadows.transform.position = transform.position + playerSpawnOffset;
        WalikingPanel.SetActive(true);
        DrivingPanel.SetActive(false);

        player.SetActive(true);
        player.GetComponent<PlayerController>().CanMove = true;
        shadows.SetActive(true);


        transform.position = startPos;
        transform.rotation = startRot;
        rb.isKinematic = true;
        controller.enabled = false;
    }

    void Update()
    {
        // Pressing Q calls EnterBumperCar directly, with no cash or video step.
        if (Input.GetKeyDown(KeyCode.Q))
            EnterBumperCar();
    }

    public void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            EnterBumperCarUI.SetActive(true);
        }
    }

    public void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player")
        {
            EnterBumperCarUI.SetActive(false);
        }
    }

    private void OnBackButtonPressed()
    {
        EnterBumperCarUI.SetActive(false);
    }

    /// <summary>
    /// Switches between the two camera setups on each call. inCar is changed only here and starts
    /// false, so the first call targets CameraTarget2 with very high follow speeds.
    /// </summary>
    public void SetCamTarget()
    {
        if (inCar)
        {
            cam.SetTarget(CameraTarget);
            cam.GetComponent<Rigidbody>().isKinematic = true;
            cam.SetSpeed(10.0f, 50.0f, 1.04f);
        }
        else
        {
            cam.SetTarget(CameraTarget2);
            cam.GetComponent<Rigidbody>().isKinematic = false;
            cam.SetSpeed(1000.0f, 1000.0f, 1000.0f);
        }

        inCar = !inCar;
    }
}
