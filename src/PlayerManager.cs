/*
 * Drives the player in a Unity amusement and water park scene and keeps the park's unlocks and
 * cash in PlayerPrefs. Trigger enter and exit events are the main input: they show or hide ride
 * buttons, run the timed elevator sequence, switch between swimming and walking speed, and offer
 * tubes and slide tracks that are locked, bought or selected. A slide ride needs three things to
 * happen in order: a tube is picked (Selected_Tube_*), the player stands on an unlocked track
 * trigger (Current_Track), and then On_Slide_Button sends the track's cart down. Return_Tube later
 * puts the cart and track back. Cash and reward-video callbacks change the shared "Cash" key, and
 * each paid ride's enter method has a matching exit method that undoes its UI and camera changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Cameras;
using UnityEngine.Events;
using ZenFulcrum.Track;
using Firebase;
using System;

public class PlayerManager : MonoBehaviour
{

	/// <summary>
	/// Stored cash balance, read from and written to the "Cash" PlayerPrefs key on every access, so
	/// every instance and the static methods below see the same value.
	/// </summary>
	public static int Player_Cash
	{
		get
		{
			//Return 40 as a default value, in case "Cash" has not been created yet.
			return PlayerPrefs.GetInt("Cash", 40);
		}

		set
		{
			PlayerPrefs.SetInt("Cash", value);
		}
	}


    public GameObject coin;
	/// <summary>
	/// Raised when a slide run starts and when the player is back in the water or the scene starts,
	/// so other components can switch slide-only state on and off.
	/// </summary>
	public static System.Action OnEnterSlide;
	public static System.Action OnExitSlide;

	public Transform ArrowPosPlayer, ArrowPosCar;
	/// <summary>
	/// Parent of the last elevator trigger touched; the Invoke chain started from OnTriggerEnter
	/// reads it seconds later, so it must not be reassigned mid-sequence.
	/// </summary>
	private GameObject Station;
	private GameObject UpperEnd;
	private GameObject elevator_trigger;
	[SerializeField] private Button Slide_Button;
	/// <summary>
	/// Track trigger the player last entered; On_Slide_Button and Return_Tube both use its children
	/// by index, so the track prefab's child order must stay fixed.
	/// </summary>
	private GameObject Current_Track;
	[SerializeField] private GameObject Game_Play_Controller;
	[SerializeField] private GameObject Camera;
	[SerializeField] private GameObject Water_Splash;
	private Image blackScreen;
	public Transform CameraTarget;
	public AutoCam cam;
    public GameObject RideSelectButton, RideSelectMenu;
	ThirdPersonCharacter tpc;
    public GameObject PlayerRendererToggle;
	public Collider PlayerColliderToggle;
	public Rigidbody PlayerToggleRigidbody;
	public Fly flyScript;
	public GameObject flyPanel;

    // VEHICLES
    public GameObject TrainCam, FerrisWheelCam, TeacupCam, SwingRide1Cam, SwingRide2Cam, WipeoutCam, RollercoasterCam;
    public SkinnedMeshRenderer PlayerRenderer;
    public GameObject EnterTrainButton, ExitTrainButton, Joystick;
    public GameObject EnterFerrisWheelButton, ExitFerrisWheelButton;
    public GameObject EnterTeacupButton, ExitTeacupButton;
    public GameObject EnterSwingRide1Button, ExitSwingRide1Button;
    public GameObject EnterSwingRide2Button, ExitSwingRide2Button;
    public GameObject EnterWipeoutButton, ExitWipeoutButton;
    public GameObject EnterRollercoasterButton, ExitRollercoasterButton;
    public GameObject TrainSpeedSlider, TeacupSlider, FerrisWheelSlider, SwingRide1Slider, SwingRide2Slider, WhipeoutSlider, RollercoasterSlider;
    public DayNightHandler dayNightHandler;
    public Animation WipeoutAnimation;
    public Camera PlayerCamera;


	private GameObject Slide;
	public bool Has_Tube;
    public GameObject RewardVideoBoatUnlock, IAPSlimeBoat, iap, Watch_Video_Panel;
	public GameObject RideSpecialSlidesPanel;
	BoxCollider _collider;
	[SerializeField] private Canvas canvas;
	[SerializeField] public GameObject Arrow;

	[SerializeField] private Slider Cam_Slider;


	public Image Info_Image, Tube_Image;

	[SerializeField] private Text Info_Text, Cash_Text, Cash2_Text, Cash3_Text;
	[SerializeField] private Button Buy_Button, Slelect_SLide_Btn, Unlock_Slide_Btn;
    public GameObject NoCashFreeReward;
    public GameObject NoCashOpenShop;



	/// <summary>
	/// Tube colours: the 1 set goes on a slide's child 0 and the 2 set on child 1, chosen by tube
	/// name in On_Slide_Button; tempMat holds the colour of the tube currently being offered.
	/// </summary>
	[SerializeField] private Material R1, Y1, B1, R2, Y2, B2;
	[SerializeField] private Material tempMat;

    
	private Material Current_Mat;
	/// <summary>
	/// Tag and name of the tube trigger the player is standing in; the tag is the PlayerPrefs
	/// unlock key and the name doubles as the cash price.
	/// </summary>
	private string Current_Tube_Name, Current_Tube_Tag,Current_Slide;
	/// <summary>
	/// Copied from the Current_Tube_* values only when a tube is selected or unlocked, so walking
	/// past other tubes later does not change the tube used for the slide.
	/// </summary>
	private string Selected_Tube_tag, Selected_Tube_name;  
    public GameObject DailySpinCanvas, DailySpinCamera;
    public Canvas UICanvas;
    private float dist;
    /// <summary>
    /// Passed to the character's move speed multiplier when the player enters water; the walk value
    /// is restored only once the player has left every water volume.
    /// </summary>
    float SwimSpeedMultiplier = 2f;
	float WalkSpeedMultiplier = 1f;

	//---------------------------------------------
	List<Collider> waterCollisions = new List<Collider>();
	/// <summary>
	/// Counts overlapping train trigger volumes the same way water volumes are counted, so the
	/// enter button shows on the first overlap and hides only when the last one is left.
	/// </summary>
	List<Transform> trainColliders = new List<Transform>();

	/// <summary>
	/// Price read from a cash-locked tube's name on entry, e.g. a tube named "150" gives 150.
	/// </summary>
	int Current_Price;

	/// <summary>
	/// Counts finished tutorial rides; Update shows the special sale once when it reaches 5 or a
	/// multiple of 10, after counterActivated has been set by Return_Tube.
	/// </summary>
	int slideCounter = 0;
	bool counterActivated;

	public GameObject specialSale;


	/// <summary>
	/// Raised after each unlock or purchase, and once in Start, so listeners can refresh what they
	/// show as owned.
	/// </summary>
	public static System.Action OnPurchaseItem;

	// Height below which the arrow guide is reset
	public Transform HeightThreshold;

	// Reference to the arrow guide
	Arrow arrowComponent;

	/// <summary>
	/// Invoked after the ride enter buttons are hidden, so other screens can close themselves on
	/// back input.
	/// </summary>
	public System.Action OnBackButtonPressed;

	/// <summary>
	/// Hides the enter buttons for train, ferris wheel, both swing rides and wipeout plus the
	/// special slides panel, then forwards the event; Update calls it on the Escape key.
	/// </summary>
	public void BackButtonPressed()
	{
		EnterTrainButton.SetActive(false);
        EnterFerrisWheelButton.SetActive(false);
        EnterSwingRide1Button.SetActive(false);
        EnterSwingRide2Button.SetActive(false);
        EnterWipeoutButton.SetActive(false);
		RideSpecialSlidesPanel.SetActive(false);

		if (OnBackButtonPressed != null)
		{
			OnBackButtonPressed();
		}
	}


    /// <summary>
    /// Seeds the cash key before anything reads it with no default, subscribes to cash updates, and
    /// caches the black screen and arrow component used later by the ad and arrow logic.
    /// </summary>
    private void Awake()
    {
        if (!PlayerPrefs.HasKey("Cash"))
        {
            PlayerPrefs.SetInt("Cash", 40);
        }

		EventManager.OnCashUpdated += EventManager_OnCashUpdated;
		// Needs exactly one active object tagged "BlackScreen" with an Image, or Awake throws and
		// the later fields stay unset.
		blackScreen = GameObject.FindGameObjectWithTag("BlackScreen").GetComponent<Image>();
        blackScreen.enabled = false;

        tpc = GetComponent<ThirdPersonCharacter>();
		arrowComponent = Arrow.GetComponent<Arrow>();

		// Marks the slide gameplay as entered from this park scene.
		SlideGameplayManager.LoadedFromWaterPark = true;
    }

	/// <summary>
	/// Unsubscribes so the static event keeps no reference to a destroyed player.
	/// </summary>
	private void OnDestroy()
	{
		EventManager.OnCashUpdated -= EventManager_OnCashUpdated;
	}

    // Use this for initialization
    void Start()
    {
        // On the first run only, unlocks the yellow tube and tracks 1, 2 and 4; Track3 and any
        // other tracks keep the default 0 and must be bought for 100 in On_UnlockSlide_Btn.
        if (PlayerPrefs.GetInt("FirstTime", 0) == 0)
        {
            PlayerPrefs.SetInt("FirstTime", 1);
            PlayerPrefs.SetInt("YellowTube", 1);
            PlayerPrefs.SetInt("Track1", 1);
            PlayerPrefs.SetInt("Track2", 1);
            PlayerPrefs.SetInt("Track4", 1);
        }
     
               
        // The yellow tube is forced unlocked on every start, so its unlock never depends on the
        // first-run flag.
        PlayerPrefs.SetInt("YellowTube", 1);
        Set_Cash_Text();
        Has_Tube = false;

        // Fired once at start so listeners show the saved unlocks and the non-slide state.
        OnPurchaseItem?.Invoke();
		OnExitSlide?.Invoke();

		SlideGameplayManager.OpenSlideSelectionMenu = false;
		LoadingScreen.Instance.HideLoadingScreen();
    }
	/// <summary>
	/// Dispatches on the other collider's name first and then on its tag, in a single else-if
	/// chain, so the first matching branch is the only one that runs for a given collider.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (other.name == "Station")
		{
			
            SoundManager.Instance.Play_Elevator_Sound();

			// The station object must carry an Animation with a "Door_Open" clip.
			other.gameObject.GetComponent<Animation>().Play("Door_Open");
			Show_Info_Anim("Enter in elevator to go up.");

		}

		else if (other.name == "TrainTrigger")
		{
			trainColliders.Add(other.transform);

			// Only the first overlapping train volume shows the button; later ones just add to the
			// count.
			if(trainColliders.Count == 1)
			{
				EnterTrainButton.SetActive(true);
			}
		}


		else if (other.name == "SpecialSlidesTrigger")
		{
			RideSpecialSlidesPanel.SetActive(true);
		}

        else if (other.name == "FerrisWheelTrigger")
		{
            EnterFerrisWheelButton.SetActive(true);
		}

        else if (other.name == "TeacupTrigger")
		{
            EnterTeacupButton.SetActive(true);
		}

        else if (other.name == "SwingRide1Trigger")
        {
            EnterSwingRide1Button.SetActive(true);
        }

        else if (other.name == "SwingRide2Trigger")
        {
            EnterSwingRide2Button.SetActive(true);
        }

        else if (other.name == "WipeoutTrigger")
        {
            EnterWipeoutButton.SetActive(true);
        }

        else if (other.name == "RollercoasterTrigger")
        {
            EnterRollercoasterButton.SetActive(true);
        }


		else if (other.name == "Elevator_System")
		{
			// Starts the elevator ride: screen fades, the arrow hides, the camera follows the
			// elevator's CamTarget and both colliders are disabled so the sequence cannot restart;
			// the steps then run through Invoke at +2.25s, +6s and +2s, about 10.25s in all.
			Game_Play_Controller.GetComponent<GamePlayController>().fade_in_panel.SetActive(true);
            Arrow.SetActive(false);
			elevator_trigger = other.gameObject;
			FindObjectOfType<AutoCam>().SetTarget(elevator_trigger.transform.Find("CamTarget").transform);
			// Child 2 of the player is hidden for the ride and shown again by
			// Elevator_Up_Enable_Player; the player's child order must keep that index.
			transform.GetChild(2).gameObject.SetActive(false);
			Station = other.gameObject.transform.parent.gameObject;
			elevator_trigger.GetComponent<BoxCollider>().enabled = false;
			Station.GetComponent<BoxCollider>().enabled = false;

			Show_Info_Anim("Going up...");
			Invoke("Elevator_Move_Up", 2.25f);

		}
		else if (other.name == "UpperEnd")
		{
			// Top end of the elevator: closes the doors, turns this trigger off and re-enables the
			// station and elevator triggers for the next trip, then sends the elevator down after
			// 2s.
			Station = other.gameObject.transform.parent.gameObject;
            SoundManager.Instance.Play_Elevator_Sound();

			Station.GetComponent<Animation>().Play("Door_Close");
			other.gameObject.GetComponent<BoxCollider>().enabled = false;
			Station.GetComponent<BoxCollider>().enabled = true;
			// Relies on elevator_trigger having been set by an earlier Elevator_System entry in
			// this session.
			elevator_trigger.GetComponent<BoxCollider>().enabled = true;
			// On_Slide_Button re-enables this collider, so the top trigger fires again after every
			// slide run.
			UpperEnd = other.gameObject;
			Show_Info_Anim("Select your favorite swim ring or boat.");
			Invoke("DoorsClose_Go_Down", 2f);

		}
		else if (other.gameObject.tag == "Dead")
		{
        }
        else if (other.gameObject.tag == "SlideTrack")
        {
            SoundManager.Instance.Play_Elevator_Sound();

            // Each track's object name is its PlayerPrefs unlock key; 1 means unlocked, anything
            // else is treated as locked.
            if (PlayerPrefs.GetInt(other.name, 0) == 1)
            {
                // Unlocked track: the slide button appears only when a tube has been selected,
                // otherwise the player is told to fetch one first.
                if (Has_Tube)
                {
                    Current_Track = other.gameObject;
                    Show_Info_Anim("Press the Button to Slide.");
                    Slide_Button.gameObject.SetActive(true);
                }
                else
                {
                    Show_Info_Anim("Select a sliding tube to slide.");
                }


            }
            else
            {
                // Locked track: its name is kept so On_UnlockSlide_Btn can write the unlock key,
                // and the video panel is opened with the double reward flag set.
                Current_Track = other.gameObject;
                Current_Slide = other.name;
                Show_Info_Anim("Unlock this Slide for 100.");
                Unlock_Slide_Btn.gameObject.SetActive(true);
                Game_Play_Controller.GetComponent<GamePlayController>().double_level_reward = true;
                Game_Play_Controller.GetComponent<GamePlayController>().Show_Vdeo_Panel();

            }



        }
        else if (other.tag == "SwimRing")
        {
        }
        else if (other.tag == "Water")
        {
            RideSelectButton.SetActive(false);
            RideSelectMenu.SetActive(false);

            waterCollisions.Add(other);
            // Enter and exit events from overlapping water volumes pair up, so only the first
            // entry ends the slide state and switches to swim speed.
            if (waterCollisions.Count == 1)
            {
                OnExitSlide?.Invoke();
                tpc.m_MoveSpeedMultiplier = SwimSpeedMultiplier;
            }
            
            Arrow.SetActive(true);
            // Puts the guide arrow into pool mode and points it at a random slide.
            Arrow.GetComponent<Arrow>().In_Pool = true;
            Arrow.GetComponent<Arrow>().GetRandomSlide();

            SoundManager.Instance.Play_Swim_Sound();
            Game_Play_Controller.GetComponent<GamePlayController>().player_controls.SetActive(true);
            // Resets the camera slider to 0 and reapplies it, so the zoom chosen during a slide
            // does not carry into swimming.
            Game_Play_Controller.GetComponent<GamePlayController>().slider.value = 0;
            Game_Play_Controller.GetComponent<GamePlayController>().camSlider();
            // Four seconds after landing the player is told to follow the arrow out.
            Invoke("Call_Water_Exit", 4f);
            gameObject.isStatic = false;
            // Detaches the camera, which On_Slide_Button parented to the slide cart, and points it
            // back at the player.
            Camera.transform.SetParent(null);
            FindObjectOfType<AutoCam>().SetTarget(transform.Find("CamTarget").transform);



        }
        else if (other.tag == "RedTube")
        {
            // Tube offer: isClose marks that the player is still at a tube, and tempMat is set
            // before the lock check so an unlock later can copy it into Current_Mat.
            isClose = true;
            SoundManager.Instance.Play_Elevator_Sound();
            Current_Tube_Tag = other.tag;
            Current_Tube_Name = other.name;
            tempMat = R1;
            // Lock state is keyed by tag, so all tubes sharing a tag unlock together.
            if (Check_Lock_State(other.tag))
            {
                Current_Mat = R1;
                Show_Info_Anim("Press SELECT button to choose this.");
                Slelect_SLide_Btn.gameObject.SetActive(true);

            }
            else
            {
                // Red and blue tubes in the 1 set are unlocked by a reward video (WatchAdForBoat)
                // rather than cash.
                RewardVideoBoatUnlock.SetActive(true);
				Game_Play_Controller.GetComponent<GamePlayController>().Hide_Vdeo_Panel();



            }
        }
        else if (other.tag == "RedTube2")
        {
            isClose = true;
            SoundManager.Instance.Play_Elevator_Sound();
            Current_Tube_Tag = other.tag;
            Current_Tube_Name = other.name;
            tempMat = R2;
            if (Check_Lock_State(other.tag))
            {
                Current_Mat = R2;
                Show_Info_Anim("Press SELECT button to choose this.");
                Slelect_SLide_Btn.gameObject.SetActive(true);

            }
            else
            {
                Buy_Button.gameObject.SetActive(true);
                Game_Play_Controller.GetComponent<GamePlayController>().Show_Vdeo_Panel();
                string tube_name = "Unlock this for " + other.name;
                Show_Info_Anim(tube_name);
                // Tubes sold for cash must be named with a whole number; int.Parse throws on any
                // other name.
                Current_Price = int.Parse(other.name);


            }
        }
        else if (other.tag == "YellowTube")
        {
            isClose = true;
            SoundManager.Instance.Play_Elevator_Sound();
            Current_Tube_Tag = other.tag;
            Current_Tube_Name = other.name;
            tempMat = Y1;
            if (Check_Lock_State(other.tag))
            {
                Current_Mat = Y1;
                Show_Info_Anim("Press SELECT button to choose this.");
                Slelect_SLide_Btn.gameObject.SetActive(true);

            }
            else
            {
                Buy_Button.gameObject.SetActive(true);
                Game_Play_Controller.GetComponent<GamePlayController>().Show_Vdeo_Panel();
                string tube_name = "Unlock this for " + other.name;
                Show_Info_Anim(tube_name);
                Current_Price = int.Parse(other.name);


            }
        }
        else if (other.tag == "SlimeBoat")
        {
            isClose = true;
            SoundManager.Instance.Play_Elevator_Sound();
            Current_Tube_Tag = other.tag;
            Current_Tube_Name = other.name;
            // The slime boat takes no material; it is unlocked only through the purchase panel.
            if (Check_Lock_State(other.tag))
            {
                Show_Info_Anim("Press SELECT button to choose this.");
                Slelect_SLide_Btn.gameObject.SetActive(true);

            }
            else
            {
                IAPSlimeBoat.SetActive(true);
				Game_Play_Controller.GetComponent<GamePlayController>().Hide_Vdeo_Panel();

            }
        }

        else if (other.tag == "YellowTube2")
        {
            isClose = true;
            SoundManager.Instance.Play_Elevator_Sound();
            Current_Tube_Tag = other.tag;
            Current_Tube_Name = other.name;
            tempMat = Y2;
            if (Check_Lock_State(other.tag))
            {
                Current_Mat = Y2;
                Show_Info_Anim("Press SELECT button to choose this.");
                Slelect_SLide_Btn.gameObject.SetActive(true);

            }
            else
            {
                Buy_Button.gameObject.SetActive(true);
                Game_Play_Controller.GetComponent<GamePlayController>().Show_Vdeo_Panel();
                string tube_name = "Unlock this for " + other.name;
                Show_Info_Anim(tube_name);
                Current_Price = int.Parse(other.name);


            }
        }
        else if (other.tag == "BlueTube")
        {
            isClose = true;
            SoundManager.Instance.Play_Elevator_Sound();
            Current_Tube_Tag = other.tag;
            Current_Tube_Name = other.name;
            tempMat = B1;
            if (Check_Lock_State(other.tag))
            {
                Current_Mat = B1;
                Show_Info_Anim("Press SELECT button to choose this.");
                Slelect_SLide_Btn.gameObject.SetActive(true);

            }
            else
            {
                RewardVideoBoatUnlock.SetActive(true);
				Game_Play_Controller.GetComponent<GamePlayController>().Hide_Vdeo_Panel();

            }
        }
        else if (other.tag == "BlueTube2")
        {
            isClose = true;
            SoundManager.Instance.Play_Elevator_Sound();
            Current_Tube_Tag = other.tag;
            Current_Tube_Name = other.name;
            tempMat = B2;
            if (Check_Lock_State(other.tag))
            {
                Current_Mat = B2;
                Show_Info_Anim("Press SELECT button to choose this.");
                Slelect_SLide_Btn.gameObject.SetActive(true);

            }
            else
            {
                Buy_Button.gameObject.SetActive(true);
                Game_Play_Controller.GetComponent<GamePlayController>().Show_Vdeo_Panel();
                string tube_name = "Unlock this for " + other.name;
                Show_Info_Anim(tube_name);
                Current_Price = int.Parse(other.name);


            }
        }
        else if (other.name == "exit")
        {
            // Leaving through the exit turns off the arrow's pool mode and stops sounds.
            SoundManager.Instance.ButtonClickSound();
            Arrow.GetComponent<Arrow>().In_Pool = false;
            SoundManager.Instance.Turn_Off();
        }
    }


	/// <summary>
	/// True while the player stands in a tube trigger; purchase callbacks use it to decide whether
	/// the select button should show.
	/// </summary>
	bool isClose;
	/// <summary>
	/// Each frame: clears the arrow's top flag once the player drops below HeightThreshold, shows
	/// the special sale when due, and maps Escape to the back handler.
	/// </summary>
	private void Update()
	{
		//Reset arrow 
		if (arrowComponent.At_Top == true)
		{

			Vector3 pos = transform.position;
			if (pos.y < HeightThreshold.position.y)
			{
				arrowComponent.At_Top = false;
			}
		}


		//Special sale increment
		if (slideCounter == 5 || slideCounter % 10 == 0)
		{
			// counterActivated limits this to one showing per counted ride, e.g. counter 5 shows
			// once, then stays quiet until 10.
			if (counterActivated)
			{
				specialSale.SetActive(true);
				counterActivated = false;
			}
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BackButtonPressed();
		}
	}


	/// <summary>
	/// Reward video unlock for the currently offered tube; success runs OnVideoBoatUnlocked and
	/// failure only hides the loading screen.
	/// </summary>
	public void WatchAdForBoat()
	{
		VideoAdHandler.Instance.ShowRewardVideo(OnVideoBoatUnlocked, RewardVideoFail, null);
    
	}


	/// <summary>
	/// Unlocks and selects the offered tube in one step, so the player can go straight to a track
	/// without pressing select.
	/// </summary>
	public void OnVideoBoatUnlocked()
	{
		SoundManager.Instance.ButtonClickSound();
        RewardVideoBoatUnlock.SetActive(false);
        // Uses Current_Tube_Tag as it is when the video finishes, so the tube last entered before
        // the callback is the one unlocked.
        PlayerPrefs.SetInt(Current_Tube_Tag, 1);
        Selected_Tube_tag = Current_Tube_Tag;
        Selected_Tube_name = Current_Tube_Name;
        Has_Tube = true;
        Tube_Image.gameObject.SetActive(true);
        arrowComponent.At_Top = false;
        Arrow.SetActive(false);
        Show_Info_Anim("Boat Unlocked. Now go to ride.");
        // tempMat still holds the colour set when this tube was entered.
        Current_Mat = tempMat;
        Slelect_SLide_Btn.gameObject.SetActive(false);
		OnPurchaseItem?.Invoke();

        // Analytics are only logged when the network is reachable.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GoogleAnalyticsV4.instance.LogScreen(Current_Tube_Tag + " tube unlocked");
        }

	}

    /// <summary>
    /// Purchase completion for the slime boat: writes its unlock key and makes it the selected
    /// tube, but leaves Has_Tube as it was, so the player must still press select.
    /// </summary>
    public void IAPSlimeBoatPurchase()
    {
        SoundManager.Instance.ButtonClickSound();
        IAPSlimeBoat.SetActive(false);
        PlayerPrefs.SetInt("SlimeBoat", 1);
        Selected_Tube_tag = "SlimeBoat";
        Selected_Tube_name = "SlimeBoat";
        
		// The select button is shown only if the player is still standing at a tube.
		if (isClose)
		{
			Show_Info_Anim("Boat Unlocked. Select this boat to Slide.");
			Slelect_SLide_Btn.gameObject.SetActive(true);
		}
	   

		OnPurchaseItem?.Invoke();

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GoogleAnalyticsV4.instance.LogScreen(Current_Tube_Tag + " tube unlocked");
        }

    }
	/// <summary>
	/// After an unlock-all purchase, refreshes the prompt if the player is at a tube and notifies
	/// listeners; it writes no unlock keys itself.
	/// </summary>
	public void IAPPurchaseAll()
	{
		
		if (isClose)
		{
			Show_Info_Anim("Boat Unlocked. Select this boat to Slide.");
			Slelect_SLide_Btn.gameObject.SetActive(true);
		}
		OnPurchaseItem?.Invoke();
    }



    /// <summary>
    /// Mirrors OnTriggerEnter, hiding what the entry showed; the tube branches also clear isClose.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.name == "Station")
        {
            SoundManager.Instance.Play_Elevator_Sound();
            other.gameObject.GetComponent<Animation>().Play("Door_Close");

        }

        else if(other.name == "TrainTrigger")
		{
			trainColliders.Remove(other.transform);

			// Hides the button only once every overlapping train volume has been left.
			if (trainColliders.Count <= 0)
			{
				EnterTrainButton.SetActive(false);
			}
		}

        else if (other.name == "SpecialSlidesTrigger")
        {
            RideSpecialSlidesPanel.SetActive(false);
        }

        else if (other.name == "FerrisWheelTrigger")
		{
            EnterFerrisWheelButton.SetActive(false);
		}

        else if (other.name == "TeacupTrigger")
		{
            EnterTeacupButton.SetActive(false);
		}

        else if (other.name == "SwingRide1Trigger")
        {
            EnterSwingRide1Button.SetActive(false);
        }

        else if (other.name == "SwingRide2Trigger")
        {
            EnterSwingRide2Button.SetActive(false);
        }

        else if (other.name == "WipeoutTrigger")
        {
            EnterWipeoutButton.SetActive(false);
        }

        else if (other.name == "RollercoasterTrigger")
        {
            EnterRollercoasterButton.SetActive(false);
        }

        else if (other.gameObject.tag == "SlideTrack")
        {
            

			
            // Leaving a track hides both the slide and unlock buttons, whichever of them was
            // shown.
            Slide_Button.gameObject.SetActive(false);
            Unlock_Slide_Btn.gameObject.SetActive(false);


        }

        else if (other.tag == "RedTube")
        {
            isClose = false;
            Slelect_SLide_Btn.gameObject.SetActive(false);
            RewardVideoBoatUnlock.gameObject.SetActive(false);

        }
        else if (other.tag == "RedTube2")
        {
            isClose = false;
            Slelect_SLide_Btn.gameObject.SetActive(false);
            Buy_Button.gameObject.SetActive(false);

        }
        else if (other.tag == "YellowTube")
        {
            isClose = false;
            Slelect_SLide_Btn.gameObject.SetActive(false);
            Buy_Button.gameObject.SetActive(false);

        }
        else if (other.tag == "YellowTube2")
        {
            isClose = false;
            Slelect_SLide_Btn.gameObject.SetActive(false);
            Buy_Button.gameObject.SetActive(false);

        }
        else if (other.tag == "BlueTube")
        {
            isClose = false;
            Slelect_SLide_Btn.gameObject.SetActive(false);
            RewardVideoBoatUnlock.gameObject.SetActive(false);

        }
        else if (other.tag == "SlimeBoat")
        {
            isClose = false;
            Slelect_SLide_Btn.gameObject.SetActive(false);
            IAPSlimeBoat.SetActive(false);

        }
        else if (other.tag == "BlueTube2")
        {
            isClose = false;
            Slelect_SLide_Btn.gameObject.SetActive(false);
            Buy_Button.gameObject.SetActive(false);

        }
        else if (other.gameObject.tag == "Water")
		{
			waterCollisions.Remove(other);
			// Walk speed and the ride menu button come back only when no water volume overlaps any
			// more, e.g. two overlapping pools give counts 2, 1, 0.
			if(waterCollisions.Count == 0)
			{
				tpc.m_MoveSpeedMultiplier = WalkSpeedMultiplier;

                RideSelectButton.SetActive(true);
			}
		}
    }

	/// <summary>
	/// Step two of the elevator ride, 2.25s after entry: moves the elevator up and schedules the
	/// doors to open 6s later.
	/// </summary>
	void Elevator_Move_Up()
	{
		Station.transform.Find("Elevator_System").GetComponent<ElevatorSystem>().Move_Up();
		gameObject.GetComponent<Animator>().SetBool("OnGround", true);
		Invoke("ElevatorUp_Open_Doors", 6f);
	}

	/// <summary>
	/// Step three: opens the top doors and schedules the player's release 2s later.
	/// </summary>
	void ElevatorUp_Open_Doors()
	{
		gameObject.GetComponent<Animator>().SetBool("OnGround", true);

        SoundManager.Instance.Play_Elevator_Sound();
        Station.GetComponent<Animation>().Play("Door_Open");
		Invoke("Elevator_Up_Enable_Player", 2f);
	}

	/// <summary>
	/// Last step: puts the player at the station's PlayerPosition facing PlayerLook, then gives
	/// back the camera, child 2 and the screen.
	/// </summary>
	void Elevator_Up_Enable_Player()
	{
		transform.position = Station.transform.Find("PlayerPosition").transform.position;
		transform.LookAt(Station.transform.Find("PlayerLook").transform);
		FindObjectOfType<AutoCam>().SetTarget(transform.Find("CamTarget").transform);
		transform.GetChild(2).gameObject.SetActive(true);
		Game_Play_Controller.GetComponent<GamePlayController>().fade_in_panel.SetActive(false);
	}


	/// <summary>
	/// Called 2s after the top trigger so the doors finish closing before the elevator goes down.
	/// </summary>
	void DoorsClose_Go_Down()
	{
		Station.transform.Find("Elevator_System").GetComponent<ElevatorSystem>().Move_Down();
	}


	/// <summary>
	/// Starts a slide run; it needs Current_Track from a track trigger, UpperEnd from a previous
	/// top-elevator visit and a selected tube.
	/// </summary>
	public void On_Slide_Button()
	{
		OnEnterSlide?.Invoke();


		RideSelectButton.SetActive(false);
		RideSelectMenu.SetActive(false);
		// Maps track names to analytics attraction labels; names not listed log nothing.
		switch (Current_Track.name)
		{
			case "Track1":
				FirebaseManager.Instance.Attractions("slide_blue");
				break;
			case "Track2":
				FirebaseManager.Instance.Attractions("slide_yellow");
				break;
			case "Track3":
				FirebaseManager.Instance.Attractions("slide_purple");
				break;
			case "Track4":
				FirebaseManager.Instance.Attractions("slide_orange");
				break;
			case "Track5":
				FirebaseManager.Instance.Attractions("slide_pink");
				break;
			case "Track6":
				FirebaseManager.Instance.Attractions("slide_red");
				break;
			case "Track7":
				FirebaseManager.Instance.Attractions("slide_darkpurple");
				break;

		}
		// The track's child 0 is the cart and child 3 is hidden during the run; Return_Tube shows
		// child 3 again and respawns it.
		Slide = Current_Track.transform.GetChild(0).gameObject;
		Current_Track.transform.GetChild(3).gameObject.SetActive(false);
        SoundManager.Instance.ButtonClickSound();

        SoundManager.Instance.PlaySlideSound();
        Debug.Log(Selected_Tube_name + "        " + Selected_Tube_tag);
        // Cart children by tube: 0 is the ring, 1 the set-2 ring, 2 the "150" tube and 3 the slime
        // boat.
        if (Selected_Tube_name == "SlimeBoat")
        {
            Slide.transform.GetChild(3).gameObject.SetActive(true);

        }
        else
        {
            // Tags containing "2" pick by name: "150" shows child 2, "130" and "120" colour child
            // 1 with R2 or B2; any other name in this set shows nothing.
            if (Selected_Tube_tag.Contains("2"))
            {
                if (Selected_Tube_name == "150")
                {
                    Slide.transform.GetChild(2).gameObject.SetActive(true);

                }
                else if(Selected_Tube_name== "130")
                {
                    
                    Slide.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().material =R2;
                    
                    Slide.transform.GetChild(1).gameObject.SetActive(true);
                }
				else if (Selected_Tube_name == "120")
				{
					Slide.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().material = B2;

					Slide.transform.GetChild(1).gameObject.SetActive(true);
				}

			}

			else
            {

                // Ring tubes "0", "80" and "100" colour child 0 yellow, red or blue; child 0 is
                // shown for every tube in this set, even when no name matches.
                if (Selected_Tube_name == "0")
                {

                    Slide.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().material = Y1;
                }
                else if (Selected_Tube_name == "80")
                {
                    Slide.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().material = R1;

                }
                else if (Selected_Tube_name == "100")
                {
                    Slide.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().material = B1;

                }

                Slide.transform.GetChild(0).gameObject.SetActive(true);
            }
        }

        Show_Info_Anim("Enjoy the slide.");

		// A cart with no track yet is attached to its parent's child 1.
		if(Slide.GetComponent<TrackCart>().CurrentTrack == null)
		{
			Slide.GetComponent<TrackCart>().CurrentTrack = Slide.transform.parent.GetChild(1).gameObject.GetComponent<Track>();
		}
		Slide.SetActive(true);

        FindObjectOfType<AutoCam>().SetTarget(Slide.transform.Find("CamTarget"));
		// The camera rides as a child of the cart until water entry detaches it.
		Camera.transform.SetParent(Slide.transform);
        Slide_Button.gameObject.SetActive(false);
        // Re-arms the top elevator trigger that was disabled when the player arrived.
        UpperEnd.GetComponent<BoxCollider>().enabled = true;
        Cam_Slider.gameObject.SetActive(true);
        SoundManager.Instance.Play_Wind_Sound(true);


		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			GoogleAnalyticsV4.instance.LogScreen(Selected_Tube_tag + " used to slide on " + Slide.transform.parent.name);
		}

	}

	/// <summary>
	/// Spawns a splash at the player's position every second until the coroutine is stopped.
	/// </summary>
	IEnumerator Water_Splashes()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
			Instantiate(Water_Splash, transform.position, Quaternion.identity);

		}
	}


	/// <summary>
	/// Touching a "Dead" object ends the game and passes that object's name along.
	/// </summary>
	private void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "Dead")
		{
			Game_Play_Controller.GetComponent<GamePlayController>().Game_Over(col.gameObject.name);
		}
	}

	/// <summary>
	/// An unset key reads as 0, so anything never unlocked counts as locked.
	/// </summary>
	bool Check_Lock_State(string str)
	{
		if (PlayerPrefs.GetInt(str) == 1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Buys the offered tube with cash: the button hides first, then the price is checked and
	/// either the unlock runs or the shop opens.
	/// </summary>
	public void On_Buy_Button()
	{
		SoundManager.Instance.ButtonClickSound();
		Buy_Button.gameObject.SetActive(false);
		// Price is parsed again from the tube name, e.g. cash 120 and tube "100" leaves 20 and
		// writes the tube's tag as unlocked.
		int tube_price = int.Parse(Current_Tube_Name);
		if (Player_Cash >= tube_price)
		{
			FirebaseManager.Instance.SpendCash("attraction_slide", tube_price);

			Player_Cash -= tube_price;
			PlayerPrefs.SetInt(Current_Tube_Tag, 1);
			Selected_Tube_tag = Current_Tube_Tag;
			Selected_Tube_name = Current_Tube_Name;
			Show_Info_Anim("Buy successful. Select this tube to Slide.");
			Current_Mat = tempMat;
			Slelect_SLide_Btn.gameObject.SetActive(true);
			Set_Cash_Text();
			OnPurchaseItem?.Invoke();

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GoogleAnalyticsV4.instance.LogScreen(Current_Tube_Tag + " tube unlocked");
            }
        }

		else
		{
            // Not enough cash, e.g. 40 against "80": the shop opens and nothing changes.
            OpenShop();
		}

	}

    public void OpenShop()
    {
        iap.SetActive(true);
    }

	public void Set_Cash_Text()
	{
		canvas.GetComponent<Animation>().Play("cash_anim");
		// Reads the key with no default, which relies on Awake having created "Cash".
		Cash_Text.text = PlayerPrefs.GetInt("Cash").ToString();
		Cash2_Text.text = PlayerPrefs.GetInt("Cash").ToString();
		Cash3_Text.text = PlayerPrefs.GetInt("Cash").ToString();

	}

	/// <summary>
	/// Stops a running info animation first so Play restarts it from the start for the new text;
	/// each call also plays a click sound.
	/// </summary>
	public void Show_Info_Anim(string detail)
	{
		SoundManager.Instance.ButtonClickSound();
		if (canvas.GetComponent<Animation>().IsPlaying("info_anim"))
		{
			canvas.GetComponent<Animation>().Stop("info_anim");
		}
		canvas.GetComponent<Animation>().Play("info_anim");

		Info_Text.text = detail;
	}

	/// <summary>
	/// Ends a slide run: both branches park the cart on its parent's last child, restore and
	/// respawn the track's child 3, hide all four tube meshes and the camera slider, and report the
	/// ride complete; the tutorial branch also counts the ride.
	/// </summary>
	public void Return_Tube()
	{
        if (Application.loadedLevelName == "Tutorial")
        {
            SoundManager.Instance.Play_Wind_Sound(false);
            Tube_Image.gameObject.SetActive(false);
            counterActivated = true;
            slideCounter++;
            // The cash text is refreshed after 4 seconds.
            Invoke("Set_Cash_Text", 4f);


            Has_Tube = false;
            // Index of the cart parent's last child, e.g. 5 children give index 4, used as the
            // cart's rest position.
            int a = Slide.transform.parent.childCount - 1;
            Slide.transform.position = Slide.transform.parent.GetChild(a).position;
            var pedSlider = Current_Track.transform.GetChild(3).gameObject.GetComponent<PedestrianSlider>();
            pedSlider.gameObject.SetActive(true);
            pedSlider.Respawn();
            Tube_Image.gameObject.SetActive(false);
            Slide.transform.GetChild(0).gameObject.SetActive(false);
            Slide.transform.GetChild(1).gameObject.SetActive(false);
            Slide.transform.GetChild(2).gameObject.SetActive(false);
            Slide.transform.GetChild(3).gameObject.SetActive(false);
            Cam_Slider.gameObject.SetActive(false);
            Slide.SetActive(false);

            Game_Play_Controller.GetComponent<GamePlayController>().Complete_Ride();
        }
        else
        {

            Show_Info_Anim("Well done. Pick up the coins!");
            // Switching the coin object off and on again makes its enable logic run even if it was
            // already active.
            coin.SetActive(true);
            coin.SetActive(false);
            coin.SetActive(true);

            Has_Tube = false;
            int a = Slide.transform.parent.childCount - 1;
            Slide.transform.position = Slide.transform.parent.GetChild(a).position;
            var pedSlider = Current_Track.transform.GetChild(3).gameObject.GetComponent<PedestrianSlider>();
            pedSlider.gameObject.SetActive(true);
            pedSlider.Respawn();
            Tube_Image.gameObject.SetActive(false);
            Slide.transform.GetChild(0).gameObject.SetActive(false);
            Slide.transform.GetChild(1).gameObject.SetActive(false);
            Slide.transform.GetChild(2).gameObject.SetActive(false);
            Slide.transform.GetChild(3).gameObject.SetActive(false);
            Cam_Slider.gameObject.SetActive(false);
            Slide.SetActive(false);

            Game_Play_Controller.GetComponent<GamePlayController>().Complete_Ride();
        }
		

	}
	public void SlideIsDone2()
	{
		// Shows the panel offering a video after a slide.
		Watch_Video_Panel.SetActive(true);
	}
	/// <summary>
	/// Pays 1 cash for a finished slide and refreshes the shown balance 4 seconds later.
	/// </summary>
	public void SlideIsDone()
	{
		FirebaseManager.Instance.EarnCash("slide_finished_coin", 1, "free");
		Player_Cash++;
		SoundManager.Instance.Play_Wind_Sound(false);
		Tube_Image.gameObject.SetActive(false);
		Invoke("Set_Cash_Text", 4f);
	}

    /// <summary>
    /// Tutorial selection: same state changes as Select_Tube but with a tutorial prompt and no ad.
    /// </summary>
    public void Select_TubeTut()
    {
            SoundManager.Instance.ButtonClickSound();
            Selected_Tube_tag = Current_Tube_Tag;
        Selected_Tube_name = Current_Tube_Name;
        Has_Tube = true;
        Slelect_SLide_Btn.gameObject.SetActive(false);
        Tube_Image.gameObject.SetActive(true);
        arrowComponent.At_Top = false;
        Arrow.SetActive(false);

            Show_Info_Anim("Move to the blue slide!");
        
    }
	/// <summary>
	/// Makes the offered tube the one used for the next slide, hides the select button and arrow,
	/// and outside the tutorial runs the interstitial sequence.
	/// </summary>
	public void Select_Tube()
	{

		if (Application.loadedLevelName=="Tutorial")
		{
			Select_TubeTut();
		}
		else
		{
			SoundManager.Instance.ButtonClickSound();
			Selected_Tube_tag = Current_Tube_Tag;
			Selected_Tube_name = Current_Tube_Name;
			Has_Tube = true;
			Slelect_SLide_Btn.gameObject.SetActive(false);
			Tube_Image.gameObject.SetActive(true);
			arrowComponent.At_Top = false;
			Arrow.SetActive(false);

			Show_Info_Anim("Now go to ride.");
			Ad_Call();
		}
    }

	/// <summary>
	/// Ends the ad sequence one second after it is started by hiding the loading panel and black
	/// screen.
	/// </summary>
	IEnumerator Close_Loading()
	{
		yield return new WaitForSeconds(1f);
		Game_Play_Controller.GetComponent<GamePlayController>().Loading_Panel.SetActive(false);
		blackScreen.enabled = false;
	}


	/// <summary>
	/// Unlocks the current track for a fixed 100 cash, e.g. 130 leaves 30; with less the shop
	/// opens.
	/// </summary>
	public void On_UnlockSlide_Btn()
	{
		SoundManager.Instance.ButtonClickSound();
		Unlock_Slide_Btn.gameObject.SetActive(false);
		if (Player_Cash >= 100)
		{
			PlayerPrefs.SetInt(Current_Slide, 1);
			Show_Info_Anim("Slide unlocked successfully.");
			Player_Cash -= 100;
			FirebaseManager.Instance.SpendCash("slide_unlock " + Current_Slide, 100);
			Set_Cash_Text();
			// With a tube already selected, the slide button appears at once.
			if (Has_Tube)
			{
				Slide_Button.gameObject.SetActive(true);

			}
			OnPurchaseItem?.Invoke();

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GoogleAnalyticsV4.instance.LogScreen(Current_Slide + " slide track unlocked");
            }

		}
		else
		{
            OpenShop();
		}
	}

	/// <summary>
	/// Shows the loading panel and fill animation, then starts LoadAd, which clears them again.
	/// </summary>
	void Ad_Call()
	{
		Game_Play_Controller.GetComponent<GamePlayController>().Loading_Panel.SetActive(true);
		canvas.GetComponent<Animation>().Play("loading_fill");
		StartCoroutine(LoadAd());
	}

	/// <summary>
	/// Waits 2 seconds, covers the screen, waits one frame, then shows an interstitial when online
	/// and ads are not turned off.
	/// </summary>
	IEnumerator LoadAd()
	{
		yield return new WaitForSeconds(2);
		blackScreen.enabled = true;
		yield return null;

		try
		{
			if (Application.internetReachability != NetworkReachability.NotReachable && PlayerPrefs.GetInt("isAdsoff", 0) == 0)
			{
				CG_MediationHandler.Instance.ShowInterstitial();

			}
			// Both the normal and the exception path start Close_Loading, so the loading panel is
			// cleared whether or not the ad call throws.
			StartCoroutine(Close_Loading());
		}
		catch
		{
			StartCoroutine(Close_Loading());
		}

	}





	

	void Call_Water_Exit()
	{
		Show_Info_Anim("Follow the arrow to exit pool.");
	}
	/// <summary>
	/// Static cache for the object named "Loading", filled on first use by the static callbacks.
	/// </summary>
	static GameObject loadingScreen;

	private static void FindLoadingScreen()
	{
		loadingScreen = GameObject.Find("Loading");
	}

	
	/// <summary>
	/// Reward for the free cash video: adds 20 straight to the stored key, hides the loading screen
	/// and updates whichever menu or gameplay controller exists in the scene.
	/// </summary>
	public static void RewardVideoSuccess()
	{
		Debug.Log("The ad was successfully shown.");
		int cash = PlayerPrefs.GetInt("Cash");
		cash += 20;
		FirebaseManager.Instance.EarnCash("free_cash", 20, "rewarded_video");
		PlayerPrefs.SetInt("Cash", cash);

		if (loadingScreen == null)
		{
			FindLoadingScreen();
		}

		if (loadingScreen != null)
		{
			loadingScreen.SetActive(false);
		}

		// Each controller is looked up and updated only when one exists in the loaded scene.
		if (FindObjectOfType<MenuHandler>() != null)
		{
			FindObjectOfType<MenuHandler>().Set_Player_Cash(false);
		}

		if (FindObjectOfType<GamePlayController>() != null)
		{
			FindObjectOfType<GamePlayController>().video_watched();
		}
	}

	/// <summary>
	/// Adds purchased cash to the stored balance, e.g. 40 plus 500 gives 540; the earn event is
	/// logged only when a gameplay controller is found.
	/// </summary>
	public static void IAPCashPurchaseSuccess(int cashAmmount)
	{
		Debug.Log("On IAP Purchase, adding " + cashAmmount + " cash.");
		int cash = Player_Cash;
		cash += cashAmmount;
		PlayerPrefs.SetInt("Cash", cash);

		if (loadingScreen == null)
		{
			FindLoadingScreen();
		}

		if (loadingScreen != null)
		{
			loadingScreen.SetActive(false);
		}

		if (FindObjectOfType<MenuHandler>() != null)
		{
			FindObjectOfType<MenuHandler>().Set_Player_Cash(false);
		}

		if (FindObjectOfType<GamePlayController>() != null)
		{
			FirebaseManager.Instance.EarnCash("iap_cash_purchase", cashAmmount, "in_app_purchase");
			FindObjectOfType<GamePlayController>().IAP_Complete();
		}
	}

	/// <summary>
	/// Failure or skip only hides the loading screen; no cash changes.
	/// </summary>
	public static void RewardVideoFail()
	{
		Debug.LogError("The ad was skipped/failed");
		if (loadingScreen == null)
		{
			FindLoadingScreen();
		}
		if (loadingScreen != null)
		{
			loadingScreen.SetActive(false);
		}
	}

	public void FreeCashButton()
	{
		VideoAdHandler.Instance.ShowRewardVideo(RewardVideoSuccess, RewardVideoFail,null);
	}



    /// <summary>
    /// Starts the train ride: the ride camera replaces the player camera, the player model and
    /// controls hide, and the static flag stays true until OnExitTrainButton clears it.
    /// </summary>
    void OnEnterTrainButton()
    {
        FirebaseManager.Instance.Attractions("train");

		SoundManager.Instance.ButtonClickSound();
		TrainCam.SetActive(true);
        PlayerRendererToggle.SetActive(false);
        EnterTrainButton.SetActive(false);
        ExitTrainButton.SetActive(true);
		TrainSpeedSlider.SetActive(true);
        PlayerCamera.enabled = false;
        Arrow.SetActive(false);
        Joystick.SetActive(false);
        SoundManager.Instance.Play_Train_Sound();
        RideSelectButton.SetActive(false);
        RideSelectMenu.SetActive(false);
        OnRollercoaster5 = true;
    }

    /// <summary>
    /// Undoes every change made by OnEnterTrainButton and turns the ride sound off.
    /// </summary>
    public void OnExitTrainButton()
    {
        TrainCam.SetActive(false);
        PlayerRendererToggle.SetActive(true);
        ExitTrainButton.SetActive(false);
        TrainSpeedSlider.SetActive(false);
        PlayerCamera.enabled = true;
        Arrow.SetActive(true);
        Joystick.SetActive(true);
        SoundManager.Instance.Turn_Off();
        SoundManager.Instance.ButtonClickSound();
        RideSelectButton.SetActive(true);
        OnRollercoaster5 = false;
    }
    

    /// <summary>
    /// Starts the rollercoaster with its own sound object and restarts its slider animation from
    /// the beginning.
    /// </summary>
    void OnEnterRollercoasterButton()
    {
        FirebaseManager.Instance.Attractions("rollercoaster");

        SoundManager.Instance.ButtonClickSound();
        RollercoasterCam.SetActive(true);
        OnRollercoaster = true;
		RollercoasterSound.SetActive(true);
		PlayerRendererToggle.SetActive(false);
        EnterRollercoasterButton.SetActive(false);
        ExitRollercoasterButton.SetActive(true);
        RollercoasterSlider.SetActive(true);
		RollercoasterSlider.GetComponent<RollercoasterSlider>().SetAnimationToStart();
		PlayerCamera.enabled = false;
        Arrow.SetActive(false);
        Joystick.SetActive(false);
        RideSelectButton.SetActive(false);
        RideSelectMenu.SetActive(false);
    }

    public void OnExitRollercoasterButton()
    {
        RollercoasterCam.SetActive(false);
        OnRollercoaster = false;
		RollercoasterSound.SetActive(false);
		PlayerRendererToggle.SetActive(true);
        ExitRollercoasterButton.SetActive(false);
        RollercoasterSlider.SetActive(false);
        PlayerCamera.enabled = true;
        Arrow.SetActive(true);
        Joystick.SetActive(true);
        RideSelectButton.SetActive(true);
    }


    /// <summary>
    /// Each enter method from here on sets its own static flag, which the matching exit method
    /// clears.
    /// </summary>
    void OnEnterFerrisWheelButton()
    {
        FirebaseManager.Instance.Attractions("ferris_wheel");

        SoundManager.Instance.ButtonClickSound();
        FerrisWheelCam.SetActive(true);
        PlayerRendererToggle.SetActive(false);
        EnterFerrisWheelButton.SetActive(false);
        FerrisWheelSlider.SetActive(true);
        ExitFerrisWheelButton.SetActive(true);
        PlayerCamera.enabled = false;
        Arrow.SetActive(false);
        Joystick.SetActive(false);
        RideSelectButton.SetActive(false);
        RideSelectMenu.SetActive(false);
        OnRollercoaster1 = true;
    }

    public void OnExitFerrisWheelButton()
    {
        FerrisWheelCam.SetActive(false);
        PlayerRendererToggle.SetActive(true);
        ExitFerrisWheelButton.SetActive(false);
        PlayerCamera.enabled = true;
        FerrisWheelSlider.SetActive(false);
        Arrow.SetActive(true);
        Joystick.SetActive(true);
        SoundManager.Instance.Turn_Off();
        SoundManager.Instance.ButtonClickSound();
        RideSelectButton.SetActive(true);
        OnRollercoaster1 = false;
    }

    void OnEnterTeacupButton()
    {
        FirebaseManager.Instance.Attractions("teacup");

        SoundManager.Instance.ButtonClickSound();
        TeacupCam.SetActive(true);
        PlayerRendererToggle.SetActive(false);
        EnterTeacupButton.SetActive(false);
        ExitTeacupButton.SetActive(true);
        TeacupSlider.SetActive(true);
        PlayerCamera.enabled = false;
        Arrow.SetActive(false);
        Joystick.SetActive(false);
        RideSelectButton.SetActive(false);
        RideSelectMenu.SetActive(false);
        OnRollercoaster4 = true;
    }

    /// <summary>
    /// Granted by the flight video: closes the fly panel, starts a 60 second timer and sets time
    /// scale back to 1.
    /// </summary>
    void OnFlightButton()
    {
		SoundManager.Instance.ButtonClickSound();
        flyPanel.SetActive(false);
        flyScript.SetTimer(60f);
        Time.timeScale = 1;
    }

    public void OnExitTeacupButton()
    {
        TeacupCam.SetActive(false);
        PlayerRendererToggle.SetActive(true);
        ExitTeacupButton.SetActive(false);
        PlayerCamera.enabled = true;
        Arrow.SetActive(true);
        TeacupSlider.SetActive(false);
        Joystick.SetActive(true);
        SoundManager.Instance.Turn_Off();
        SoundManager.Instance.ButtonClickSound();
        RideSelectButton.SetActive(true);
        OnRollercoaster4 = false;

    }

    void OnEnterSwingRide1Button()
    {
        FirebaseManager.Instance.Attractions("swing_ride1");

        SoundManager.Instance.ButtonClickSound();
        SwingRide1Cam.SetActive(true);
        PlayerRendererToggle.SetActive(false);
        SwingRide1Slider.SetActive(true);
        EnterSwingRide1Button.SetActive(false);
        ExitSwingRide1Button.SetActive(true);
        PlayerCamera.enabled = false;
        Arrow.SetActive(false);
        Joystick.SetActive(false);
        RideSelectButton.SetActive(false);
        RideSelectMenu.SetActive(false);
        OnRollercoaster2 = true;
    }

    public void OnExitSwingRide1Button()
    {
        SwingRide1Cam.SetActive(false);
        PlayerRendererToggle.SetActive(true);
        ExitSwingRide1Button.SetActive(false);
        SwingRide1Slider.SetActive(false);
        PlayerCamera.enabled = true;
        Arrow.SetActive(true);
        Joystick.SetActive(true);
        SoundManager.Instance.Turn_Off();
        SoundManager.Instance.ButtonClickSound();
        RideSelectButton.SetActive(true);
        OnRollercoaster2 = false;
    }

    void OnEnterSwingRide2Button()
    {
        FirebaseManager.Instance.Attractions("swing_ride2");

        SoundManager.Instance.ButtonClickSound();
        SwingRide2Cam.SetActive(true);
        PlayerRendererToggle.SetActive(false);
        EnterSwingRide2Button.SetActive(false);
        SwingRide2Slider.SetActive(true);
        ExitSwingRide2Button.SetActive(true);
        PlayerCamera.enabled = false;
        Arrow.SetActive(false);
        Joystick.SetActive(false);
        RideSelectButton.SetActive(false);
        RideSelectMenu.SetActive(false);
        OnRollercoaster3 = true;
    }

    void OnEnterWipeoutButton()
    {
        FirebaseManager.Instance.Attractions("wipeout");

        SoundManager.Instance.ButtonClickSound();
        WipeoutCam.SetActive(true);
        PlayerRendererToggle.SetActive(false);
        EnterWipeoutButton.SetActive(false);
        WhipeoutSlider.SetActive(true);
        ExitWipeoutButton.SetActive(true);
        PlayerCamera.enabled = false;
        Arrow.SetActive(false);
        Joystick.SetActive(false);
        // Rewinds before playing so the wipeout animation starts from the beginning on each ride.
        WipeoutAnimation.Rewind();
        WipeoutAnimation.Play();
        RideSelectButton.SetActive(false);
        RideSelectMenu.SetActive(false);
        OnRollercoaster6 = true;
    }

    public void OnExitSwingRide2Button()
    {
        SwingRide2Cam.SetActive(false);
        PlayerRendererToggle.SetActive(true);
        ExitSwingRide2Button.SetActive(false);
        SwingRide2Slider.SetActive(false);
        PlayerCamera.enabled = true;
        Arrow.SetActive(true);
        Joystick.SetActive(true);
        SoundManager.Instance.Turn_Off();
        SoundManager.Instance.ButtonClickSound();
        RideSelectButton.SetActive(true);
        OnRollercoaster3 = false;
    }

    public void OnExitWipeoutButton()
    {
        WipeoutCam.SetActive(false);
        PlayerRendererToggle.SetActive(true);
        ExitWipeoutButton.SetActive(false);
        WhipeoutSlider.SetActive(false);
        PlayerCamera.enabled = true;
        Arrow.SetActive(true);
        Joystick.SetActive(true);
        SoundManager.Instance.Turn_Off();
        SoundManager.Instance.ButtonClickSound();
        WipeoutAnimation.Rewind();
        RideSelectButton.SetActive(true);
        OnRollercoaster6 = false;
    }

    /// <summary>
    /// Each paid ride costs 25: with enough cash it is charged, shown and the ride starts;
    /// otherwise the shop opens.
    /// </summary>
    public void TrainCash()
    {
        if (Player_Cash >= 25)
        {
			Player_Cash -= 25;
			FirebaseManager.Instance.SpendCash("attraction_train",25);
            Set_Cash_Text();
            OnEnterTrainButton();
        }
        else
        {
            OpenShop();
        }
    }

	/// <summary>
	/// Empty failure callback; a failed or skipped train video does nothing.
	/// </summary>
	private void onfa()
	{
	}

	/// <summary>
	/// Video route to the train; the ride starts only from the success callback.
	/// </summary>
	public void TrainVideo()
    {
		VideoAdHandler.Instance.ShowRewardVideo(OnEnterTrainButton, onfa,null);
		FirebaseManager.Instance.RewVid("train");

	}

    public void FerrisWheelCash()
    {
        if (Player_Cash >= 25)
        {
            Player_Cash -= 25;
            Set_Cash_Text();
            OnEnterFerrisWheelButton();
			FirebaseManager.Instance.SpendCash("attraction_ferriswheel", 25);
		}
		else
        {
            OpenShop();
        }
    }

	/// <summary>
	/// Shared empty failure callback for the other ride videos.
	/// </summary>
	void onfail()
	{

	}

	public void FerrisWheelVideo()
    {
		VideoAdHandler.Instance.ShowRewardVideo(OnEnterFerrisWheelButton, onfail,null);
		FirebaseManager.Instance.RewVid("ferris_wheel");
	}

	//TeaCup
	public void TeacupCash()
    {
        if (Player_Cash >= 25)
        {
            FirebaseManager.Instance.SpendCash("attraction_teacup", 25);
            Player_Cash -= 25;
			Set_Cash_Text();
            OnEnterTeacupButton();
		}
		else
        {
			OpenShop();

		}
    }

	public void TeacupVideo()
    {
		VideoAdHandler.Instance.ShowRewardVideo(OnEnterTeacupButton, onfail,null);
		FirebaseManager.Instance.RewVid("theacup");
	}

	//Flight
	public void FlightVideo()
	{
		VideoAdHandler.Instance.ShowRewardVideo(OnFlightButton, onfail, null);
		FirebaseManager.Instance.RewVid("fly");
	}

	//SwingRide1

	public void SwingRide1Cash()
    {
        if (Player_Cash >= 25)
        {
			FirebaseManager.Instance.SpendCash("attraction_SwingRide1", 25);
			Player_Cash -= 25;
			Set_Cash_Text();
            OnEnterSwingRide1Button();
		}
		else
        {
            OpenShop();

		}
    }

	public void SwingRide1Video()
    {
		VideoAdHandler.Instance.ShowRewardVideo(OnEnterSwingRide1Button, onfail,null);
		FirebaseManager.Instance.RewVid("swing_ride1");
	}

	//SwingRide2
	public void SwingRide2Cash()
    {
        if (Player_Cash >= 25)
        {
            Player_Cash -= 25;
            FirebaseManager.Instance.SpendCash("attraction_SwingRide2", 25);
			Set_Cash_Text();
            OnEnterSwingRide2Button();
		}
		else
        {
            OpenShop();

		}
    }

	public void SwingRide2Video()
    {
		VideoAdHandler.Instance.ShowRewardVideo(OnEnterSwingRide2Button,onfail,null);
		FirebaseManager.Instance.RewVid("swing_ride2");
	}

	//Wipeout

	public void WipeoutCash()
    {
        if (Player_Cash >= 25)
        {
            FirebaseManager.Instance.SpendCash("attraction_wipeout", 25);
			Player_Cash -= 25;
			Set_Cash_Text();
            OnEnterWipeoutButton();
		}
		else
        {
            OpenShop();

		}
    }

	public void WipeoutVideo()
    {
		VideoAdHandler.Instance.ShowRewardVideo(OnEnterWipeoutButton, onfail,null);
		FirebaseManager.Instance.RewVid("wipeout");
	}

	//TimeCycle Toggle-----------------------

	public void TimeCycleCash()
    {
        // Pays 25 to turn off the day-night cycle.
        if (Player_Cash >= 25)
        {
			FirebaseManager.Instance.SpendCash("attraction_timecycle", 25);
			Player_Cash -= 25;
			Set_Cash_Text();
            OnTimecycleButton();
		}			
		else
        {
            OpenShop();

		}
    }

	public void TimeCycleVideo()
    {
		VideoAdHandler.Instance.ShowRewardVideo(OnTimecycleButton, onfail,null);
		FirebaseManager.Instance.RewVid("time_cycle");
	}

    void OnTimecycleButton()
    {

        dayNightHandler.TurnOffCycle();

    }

	//Rollercoaster

	public static bool OnRollercoaster;

	/// <summary>
	/// Ride flags: 1 ferris wheel, 2 swing ride 1, 3 swing ride 2, 4 teacup, 5 train, 6 wipeout;
	/// the unnumbered one is the rollercoaster.
	/// </summary>
	public static bool OnRollercoaster1;

	public static bool OnRollercoaster2;

	public static bool OnRollercoaster3;

	public static bool OnRollercoaster4; 
	
	public static bool OnRollercoaster5; 
	
	public static bool OnRollercoaster6;

	public GameObject RollercoasterSound;

	public void RollercoasterCash()
	{
		if (Player_Cash >= 25)
		{
			FirebaseManager.Instance.SpendCash("attraction_rollercoaster", 25);
			Player_Cash -= 25;
			Set_Cash_Text();
			OnEnterRollercoasterButton();
		}
		else
		{
			OpenShop();

		}
	}



	public void RollercoasterVideo()
	{
		VideoAdHandler.Instance.ShowRewardVideo(OnEnterRollercoasterButton, onfail,null);
		FirebaseManager.Instance.RewVid("rollercoaster");
	}

    /// <summary>
    /// Shows the daily spin and swaps which raycaster is active, so only the spin canvas takes
    /// input while it is open.
    /// </summary>
    public void EnableDailySpin()
    {
        UICanvas.enabled = false;
        DailySpinCanvas.SetActive(true);
        DailySpinCamera.SetActive(true);
        dailyspinRaycaster.enabled = true;

        canvasRaycaster.enabled = false;

    }
    /// <summary>
    /// Exactly one of these is enabled at a time; EnableDailySpin and CloseDailySpin swap them.
    /// </summary>
    public GraphicRaycaster dailyspinRaycaster, canvasRaycaster;
    public void CloseDailySpin()
    {
        UICanvas.enabled = true;
        DailySpinCanvas.SetActive(false);
        DailySpinCamera.SetActive(false);
        dailyspinRaycaster.enabled = false;
        canvasRaycaster.enabled = true;
    }

	#region Event handlers
	/// <summary>
	/// Refreshes the cash texts whenever the shared cash event fires.
	/// </summary>
	private void EventManager_OnCashUpdated()
	{
		Set_Cash_Text();
	}
	#endregion

	public void SetPlayerCam()
	{
		cam.SetTarget(CameraTarget);
	}

	/// <summary>
	/// Passing false hides and freezes the player (collider off, kinematic) and moves the arrow to
	/// the car anchor; passing true restores the player and the player anchor.
	/// </summary>
	public void TogglePlayer(bool toggle)
	{
		PlayerColliderToggle.enabled = toggle;
		PlayerRendererToggle.SetActive(toggle);
		PlayerToggleRigidbody.isKinematic = !toggle;

		Arrow.transform.SetParent(!toggle ? ArrowPosCar : ArrowPosPlayer);
		Arrow.transform.position = !toggle ? ArrowPosCar.position : ArrowPosPlayer.position;
	}

	public void PlacePlayer(Vector3 _position, float rotation)
	{
		transform.position = _position;
		// Only the yaw is replaced; the x and z angles stay as they were.
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, rotation, transform.eulerAngles.z);
	}

	#region Arrow event handlers

	public void SetArrowSlidePlatform()
	{
	}

	public void SetArrowGround()
	{
	}
	#endregion

	/// <summary>
	/// Adds to the stored balance and refreshes the texts; a negative amount lowers it.
	/// </summary>
	public void IncreasePlayerCash(int amount)
	{
		Player_Cash += amount;
		Set_Cash_Text();
	}

}
