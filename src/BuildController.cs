/*
 * Runs a slide editor: a list of track pieces grows from a start piece as the placement methods
 * append prefabs loaded from Resources, each placed at the last piece's position plus offsets
 * along this object's axes, picked by a four-way heading. Handle links each new Track into the
 * chain, and Bulldoze pops the last piece and undoes its turn. In building mode, Update steers the
 * camera and shows only the buttons valid after the last piece; Play spawns a rider on the track
 * and BuildingMode removes riders. Color picks preview on one material and apply to another after
 * a rewarded video.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using ZenFulcrum.Track;

public class BuildController : MonoBehaviour
{

    /// <summary>
    /// Start makes this the first entry of lastTrack; because Bulldoze only acts when two or more
    /// entries exist, this piece is never removed there.
    /// </summary>
    public GameObject startTrack;
    /// <summary>
    /// Moved onto the last piece every building-mode frame; once its height is -37 or lower,
    /// SetCamera bulldozes that piece.
    /// </summary>
    public GameObject Builder;

    public GameObject camera1;
    /// <summary>
    /// The building camera: SetCamera reactivates it and eases its rotation toward the last piece,
    /// which also brings it back after Play has turned every camera off.
    /// </summary>
    public GameObject camera2;

    Vector3 temp;
    Vector3 endOfRide;
    /// <summary>
    /// Extra degrees added to the Y rotation of most spawned pieces; some heading cases use a fixed
    /// angle without it.
    /// </summary>
    public float offset;
    bool z;
    bool backwards = false;
    /// <summary>
    /// Where Play spawns the rider, and the transform handed to its PedestrianSlider.
    /// </summary>
    public GameObject spawnPos;
    /// <summary>
    /// Its Track component is the starting track given to the spawned cart and slider.
    /// </summary>
    public GameObject first;

    /// <summary>
    /// Placed pieces in build order: index 0 is startTrack and the last entry is the open end that
    /// every placement, button choice and camera target reads from. The methods index Count - 1
    /// without a check, so the list must never be empty.
    /// </summary>
    public List<GameObject> lastTrack = new List<GameObject>();

    bool x = true;
    bool forward = true;
    /// <summary>
    /// Direction for the next piece, kept in 1..4: 1 builds along this object's forward, 2 along
    /// right, 3 along -forward and 4 along -right. Only SwitchXZ changes it, wrapping in both
    /// directions.
    /// </summary>
    int heading = 1;

    [Header("Controll button's")]
    public GameObject Player;
    public GameObject SlideUp;
    public GameObject SlideStraight;
    public GameObject SlideLeft;
    public GameObject SlideRight;
    public GameObject SlideDown;
    public GameObject SlideDownStraight;
    public GameObject SlideBulldozer;
    public GameObject colorBtn;
    public GameObject SlidePlay;


    [Header("Canvas")]
    public GameObject Finish;
    public GameObject Saving;
    public GameObject Sliding;
    public GameObject ColorPanel;
    public GameObject colorCam;

    /// <summary>
    /// The material that receives the chosen color once a rewarded video succeeds.
    /// </summary>
    public Material slideColor;
    /// <summary>
    /// The preview material that ExampleColor recolors as soon as a color is picked.
    /// </summary>
    public Material slideColor1;

    // Timer
    public float timer = 0;
    /// <summary>
    /// Set by Play; while true, Update adds each frame's deltaTime to timer, so timer holds the
    /// seconds since the last Play.
    /// </summary>
    public bool timerOn = false;

    /// <summary>
    /// Color index 0..5 set by SelectColor(int); any other value leaves both materials unchanged.
    /// </summary>
    int colorInt;

    /// <summary>
    /// Gates the per-frame camera and button refresh in Update; Play clears it and BuildingMode
    /// sets it.
    /// </summary>
    bool buildingMode = true;




    /// <summary>
    /// Seeds the chain with the start piece and sets heading to 1 (forward) before any placement
    /// can run.
    /// </summary>
    void Start()
    {
        lastTrack.Add(startTrack);
        heading = 1;     
        CloseAllButtons();
        
    }

    /// <summary>
    /// Appends pipe to the chain and links it both ways: the old last piece's Track gets NextTrack
    /// set to pipe's Track, then pipe's Track gets PrevTrack set to the old last piece's Track. The
    /// Add must sit between the two steps, because the second reads the new piece at Count - 1 and
    /// its predecessor at Count - 2. Both pieces need a Track on themselves or a child.
    /// </summary>
    private void Handle(GameObject pipe)
    {
        lastTrack[lastTrack.Count - 1].GetComponentInChildren<Track>().NextTrack = pipe.GetComponentInChildren<Track>();
        lastTrack.Add(pipe);
        lastTrack[lastTrack.Count - 1].GetComponentInChildren<Track>().PrevTrack = lastTrack[lastTrack.Count - 2].GetComponentInChildren<Track>();
    }



    /// <summary>
    /// Advances the timer, then in building mode recomputes camera and buttons each frame; the P
    /// key also starts a run through Play.
    /// </summary>
    void Update()
    {
        if (timerOn)
            timer = timer + Time.deltaTime;

        if (buildingMode)
        {
            // SetCamera runs before HandleButtons, so a piece bulldozed for sitting too low is
            // already off the list when the buttons are chosen from the last piece.
            SetCamera();
            HandleButtons();
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            Play();
        }
    }

    public void MainMenu()
    {
        // Loads the scene by name through the legacy LoadLevel call.
        Application.LoadLevel("MainMenu");
    }
    /// <summary>
    /// Switches to play: stops the building refresh, restarts the timer, shows the Sliding canvas
    /// and hides the building buttons. It then turns off the active cameras and spawns the
    /// SlidingPedestrian prefab at spawnPos, wiring its TrackCart and PedestrianSlider to first's
    /// Track; the new object becomes Player. Each call spawns another rider.
    /// </summary>
    public void Play() // Play pedestrian on track :)
    {
        buildingMode = false;
        timer = 0;
        timerOn = true;
        Sliding.SetActive(true);
        CloseAllButtons();

        // Turns off every active camera, camera2 included; SetCamera, run from BuildingMode, turns
        // camera2 back on.
        foreach (Camera cam in FindObjectsOfType<Camera>())
        {
            cam.gameObject.SetActive(false);
        }

        GameObject tempCart = Instantiate(Resources.Load("SlidingPedestrian"), spawnPos.transform.position, Quaternion.identity) as GameObject;
        tempCart.GetComponent<TrackCart>().CurrentTrack = first.GetComponent<Track>();
        tempCart.GetComponent<PedestrianSlider>().TrackStart = first.GetComponent<Track>();
        tempCart.GetComponent<PedestrianSlider>().SpawnPos = spawnPos.transform;
        Player = tempCart;
        tempCart.SetActive(true);
        

    }

    /// <summary>
    /// Removes the last piece when at least two remain, so the start piece survives. A turn piece
    /// is recognised by its clone name and its heading change is reversed: StraightLeft stepped
    /// heading down, so it steps up again, and StraightRight the opposite. Example: heading 1,
    /// place StraightRight gives 2, bulldoze gives 1 again.
    /// </summary>
    public void Bulldoze()
    {
        Debug.Log(lastTrack.Count);

        if (lastTrack.Count >= 2) {

            switch (lastTrack[lastTrack.Count - 1].name)
            {
                case "StraightLeft(Clone)":
                    SwitchXZ(true);
                    break;
                case "StraightRight(Clone)":
                    SwitchXZ(false);
                    break;
            }
            // Destroy takes effect at the end of the frame while RemoveAt is immediate, so the
            // next placement already treats the previous piece as the end.
            Destroy(lastTrack[lastTrack.Count - 1]);
            lastTrack.RemoveAt(lastTrack.Count - 1);
        } 
    }

    /// <summary>
    /// Asks VideoAdHandler for a rewarded video with success and fail callbacks and shows the color
    /// camera; the color in colorInt is applied only if the success callback runs.
    /// </summary>
    public void SelectColor()
    {
        VideoAdHandler.Instance.ShowRewardVideo(RewardVideoSuccess, RewardVideoFail, null);

        colorCam.SetActive(true);       
    }

    /// <summary>
    /// Applies the previewed index to slideColor and passes a color-specific name to
    /// FirebaseManager.RewVid. The custom RGB values for indices 2 and 4 match those in
    /// ExampleColor, so the applied color equals the preview.
    /// </summary>
    void RewardVideoSuccess()
    {
        Debug.Log("Ad");

        switch (colorInt)
        {
            case 0:
                FirebaseManager.Instance.RewVid("slide_creator_red");
                slideColor.color = Color.red;
                break;
            case 1:
                FirebaseManager.Instance.RewVid("slide_creator_blue");
                slideColor.color = Color.blue;
                break;
            case 2:
                FirebaseManager.Instance.RewVid("slide_creator_pink");
                slideColor.color = new Color(1, 0, 0.6196f, 0.0000f);
                break;
            case 3:
                FirebaseManager.Instance.RewVid("slide_creator_green");
                slideColor.color = Color.green;
                break;
            case 4:
                FirebaseManager.Instance.RewVid("slide_creator_orange");
                slideColor.color = new Color(1, 0.5f, 0, 0.0000f);
                break;
            case 5:
                FirebaseManager.Instance.RewVid("slide_creator_yellow");
                slideColor.color = Color.yellow;
                break;
        }
    }

    /// <summary>
    /// On failure slideColor keeps its current color.
    /// </summary>
    void RewardVideoFail()
    {

    }

    /// <summary>
    /// Records the picked index and previews it on slideColor1 without an ad; slideColor changes
    /// only through the video success path of SelectColor().
    /// </summary>
    public void SelectColor(int color)
    {
        colorInt = color;
        colorCam.SetActive(true);
        ExampleColor();
    }

    /// <summary>
    /// Maps colorInt to the preview material with the same table that RewardVideoSuccess uses for
    /// slideColor.
    /// </summary>
    void ExampleColor()
    {
        switch (colorInt)
        {
            case 0:              
                slideColor1.color = Color.red;
                break;
            case 1:
                slideColor1.color = Color.blue;
                break;
            case 2:
                slideColor1.color = new Color(1, 0, 0.6196f, 0.0000f);
                break;
            case 3:
                slideColor1.color = Color.green;
                break;
            case 4:
                slideColor1.color = new Color(1, 0.5f, 0, 0.0000f);
                break;
            case 5:
                slideColor1.color = Color.yellow;
                break;
        }
    }

    /// <summary>
    /// Starts from everything hidden, then always shows the bulldoze, play and color buttons, plus
    /// the direction buttons allowed after the last piece. Names carry the (Clone) suffix that
    /// Instantiate adds, so bare prefab names never match. Any unlisted name, such as
    /// StraightLow(Clone), falls to default and shows only SlideDownStraight.
    /// </summary>
    void HandleButtons()
    {
        CloseAllButtons();

        SlideBulldozer.SetActive(true);

        SlidePlay.SetActive(true);

        colorBtn.SetActive(true);
        

        // Level specific
        switch (lastTrack[lastTrack.Count-1].name)
        {
            case "PipeTrack(Clone)": // Pipe specific
                SlideLeft.SetActive(true);
                SlideStraight.SetActive(true);
                SlideRight.SetActive(true);
                SlideDown.SetActive(true);                    
                break;
            // Both turn pieces offer only SlideStraight; SlideLeft and SlideRight are already off
            // from CloseAllButtons, so these false calls change nothing.
            case "StraightLeft(Clone)":
                SlideLeft.SetActive(false);
                SlideStraight.SetActive(true);
                SlideRight.SetActive(false);               
                break;
            case "StraightRight(Clone)":
                SlideLeft.SetActive(false);
                SlideStraight.SetActive(true);
                SlideRight.SetActive(false);          
                break;
            case "HighStraight(Clone)":
                SlideLeft.SetActive(false);
                SlideStraight.SetActive(true);
                SlideRight.SetActive(false);
                SlideDown.SetActive(true);
                break;
            default:
                SlideDownStraight.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Hides the building buttons, opens the color panel and refreshes the preview from the current
    /// colorInt. In building mode the next Update shows the buttons again, because HandleButtons
    /// runs every frame.
    /// </summary>
    public void ShowColorPanel()
    {
        CloseAllButtons();
        ColorPanel.SetActive(true);
        ExampleColor();
        colorCam.SetActive(true);
    }

    /// <summary>
    /// HandleButtons calls this first each frame and then re-enables only the controls that apply.
    /// </summary>
    public void CloseAllButtons()
    {
        SlideDown.SetActive(false);
        SlideLeft.SetActive(false);
        SlideStraight.SetActive(false);
        SlideUp.SetActive(false);
        SlideRight.SetActive(false);
        SlideDownStraight.SetActive(false);
        SlideBulldozer.SetActive(false);

        SlidePlay.SetActive(false);

        colorBtn.SetActive(false);
    }

    /// <summary>
    /// Shows every control at once; in building mode HandleButtons narrows the set again on the
    /// next Update.
    /// </summary>
    public void ShowAllButtons()
    {
        SlideDown.SetActive(true);
        SlideLeft.SetActive(true);
        SlideStraight.SetActive(true);
        SlideUp.SetActive(true);
        SlideRight.SetActive(true);
        SlideDownStraight.SetActive(true);
        SlideBulldozer.SetActive(true);
        SlidePlay.SetActive(true);
        colorBtn.SetActive(true);
    }

    /// <summary>
    /// Returns to editing: destroys every active PedestrianSlider object, hides the Sliding canvas
    /// and reactivates camera2 through SetCamera.
    /// </summary>
    public void BuildingMode()
    {
        buildingMode = true;

        // Remove all sliders
        foreach (PedestrianSlider ped in FindObjectsOfType<PedestrianSlider>())
        {
            Destroy(ped.gameObject);
        }

        Sliding.SetActive(false);
        ShowAllButtons();
        SetCamera();
    }

    /// <summary>
    /// Activates camera2, moves Builder onto the last piece, removes that piece if it sits too low,
    /// and eases the camera toward the current last piece.
    /// </summary>
    void SetCamera()
    {
        camera2.SetActive(true);

        if (camera2.activeSelf) {
            Builder.transform.position = lastTrack[lastTrack.Count-1].transform.position;

            // A piece at y -37 or below is removed through Bulldoze; because this runs every
            // building frame, a placement that low is undone on the next frame.
            if(Builder.transform.position.y <= -37)
            {
                Bulldoze();
            }

            // Look
            var rotate = Quaternion.LookRotation(lastTrack[lastTrack.Count - 1].transform.position - camera2.transform.position);
            // Slerp with t = deltaTime × 2 covers part of the remaining angle each frame: at 60
            // fps t ≈ 0.033, about 3%, so the camera eases in instead of snapping.
            camera2.transform.rotation = Quaternion.Slerp(camera2.transform.rotation, rotate, Time.deltaTime * 2f);
        }
       
    }

    /// <summary>
    /// Appends a PipeTrack after the last piece, with offsets picked by the last piece's type and
    /// the heading. Offsets run along this object's own up, forward and right, not the last
    /// piece's, and heading picks the axis: from a PipeTrack, heading 3 puts the new pipe 5 units
    /// along -forward. If the last name matches none of the four checks, nothing is placed.
    /// </summary>
    public void Place()
    {
        // Each branch returns, so one call adds at most one piece.
        if (lastTrack[lastTrack.Count-1].gameObject.name.Contains("HighStraight"))
        {

            switch (heading)
            {
                case 1:
                    // After a slope the pipe drops 1.8 units and sits 7.82 units along the heading
                    // axis.
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up*1.8f + transform.forward * 7.82f + transform.right * 0f;
                    GameObject pipe1 = Instantiate(Resources.Load("PipeTrack"), temp, Quaternion.Euler(0, 180 + offset, 0)) as GameObject;
                    Handle(pipe1);
                    break;
                case 2:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 1.8f + transform.right * 7.82f + transform.forward * 0;
                    GameObject pipe2 = Instantiate(Resources.Load("PipeTrack"), temp, Quaternion.Euler(0, 270 + offset, 0)) as GameObject;
                    Handle(pipe2);
                    break;
                case 3:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 1.8f + -transform.forward * 7.82f;
                    GameObject pipe3 = Instantiate(Resources.Load("PipeTrack"), temp, Quaternion.Euler(0, 0 + offset, 0)) as GameObject;
                    Handle(pipe3);
                    break;
                case 4:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 1.8f + -(transform.right * 7.82f);
                    GameObject pipe4 = Instantiate(Resources.Load("PipeTrack"), temp, Quaternion.Euler(0, 90 + offset, 0)) as GameObject;
                    Handle(pipe4);
                    break;
                default:
                    break;
            }
            return;
        }


        if (lastTrack[lastTrack.Count - 1].gameObject.name.Contains("PipeTrack"))
        {

            switch (heading)
            {
                case 1:
                    // Pipe after pipe: same height, 5 units along the heading axis.
                    temp = lastTrack[lastTrack.Count - 1].transform.position + transform.forward * 5;
                    GameObject pipe1 = Instantiate(Resources.Load("PipeTrack"), temp, Quaternion.Euler(0, 180 + offset, 0)) as GameObject;
                    Handle(pipe1);
                    break;
                case 2:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + transform.right * 5;
                    GameObject pipe2 = Instantiate(Resources.Load("PipeTrack"), temp, Quaternion.Euler(0, 270, 0)) as GameObject;
                    Handle(pipe2);
                    break;
                case 3:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.forward * 5;
                    GameObject pipe3 = Instantiate(Resources.Load("PipeTrack"), temp, Quaternion.Euler(0, 0 + offset, 0)) as GameObject;
                    Handle(pipe3);
                    break;
                case 4:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.right*5;
                    GameObject pipe4 = Instantiate(Resources.Load("PipeTrack"), temp, Quaternion.Euler(0, 90 + offset, 0)) as GameObject;
                    Handle(pipe4);
                    break;
                default:
                    break;
            }
            return;
        }


        // After a right turn the pipe drops 0.35 and shifts along both horizontal axes, 7.3 to
        // 7.75 units along the heading axis and 5.3 across it.
        if (lastTrack[lastTrack.Count - 1].gameObject.name.Contains("StraightRight"))
        {
            switch (heading)
            {
                case 1:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 0.35f + transform.forward * 7.3f + -transform.right *5.3f;
                    GameObject pipe1 = Instantiate(Resources.Load("PipeTrack"), temp, Quaternion.Euler(0, 180 + offset, 0)) as GameObject;
                    Handle(pipe1);
                    break;
                case 2:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 0.35f + transform.forward* 5.3f + transform.right * 7.75f;
                    GameObject pipe2 = Instantiate(Resources.Load("PipeTrack"), temp, Quaternion.Euler(0, 270, 0)) as GameObject;
                    Handle(pipe2);
                    break;
                case 3:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up *0.35f + -transform.forward * 7.3f + transform.right *5.3f;
                    GameObject pipe3 = Instantiate(Resources.Load("PipeTrack"), temp, Quaternion.Euler(0, 0 + offset, 0)) as GameObject;
                    Handle(pipe3);
                    break;
                case 4:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up *0.35f + -transform.forward * 5.3f + -transform.right*7.75f;
                    GameObject pipe4 = Instantiate(Resources.Load("PipeTrack"), temp, Quaternion.Euler(0, 90 + offset, 0)) as GameObject;
                    Handle(pipe4);
                    break;
                default:
                    break;
            }
            return;
        }
        // After a left turn the pipe rises 0.10, because the -up factor is negative, and shifts
        // 7.3 to 7.75 units along the heading axis and 5.5 across it.
        if (lastTrack[lastTrack.Count - 1].gameObject.name.Contains("StraightLeft"))
        {
            switch (heading)
            {
                case 1:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * -0.10f + transform.forward * 7.3f + transform.right * 5.5f;
                    GameObject pipe1 = Instantiate(Resources.Load("PipeTrack"), temp, Quaternion.Euler(0, 180 + offset, 0)) as GameObject;
                    Handle(pipe1);
                    break;
                case 2:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * -0.10f + -transform.forward * 5.5f + transform.right * 7.75f;
                    GameObject pipe2 = Instantiate(Resources.Load("PipeTrack"), temp, Quaternion.Euler(0, 270, 0)) as GameObject;
                    Handle(pipe2);
                    break;
                case 3:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + - transform.up * -0.10f + -transform.forward * 7.5f + -transform.right*5.5f;
                    GameObject pipe3 = Instantiate(Resources.Load("PipeTrack"), temp, Quaternion.Euler(0, 0 + offset, 0)) as GameObject;
                    Handle(pipe3);
                    break;
                case 4:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * -0.10f + transform.forward * 5.5f + -transform.right * 7.75f;
                    GameObject pipe4 = Instantiate(Resources.Load("PipeTrack"), temp, Quaternion.Euler(0, 90 + offset, 0)) as GameObject;
                    Handle(pipe4);
                    break;
                default:
                    break;
            }
            return;
        } 
    }

    /// <summary>
    /// Appends a HighStraight slope, tilted 39.205 degrees about X, after a StraightLow or a
    /// Starter piece; any other last piece adds nothing.
    /// </summary>
    public void PlaceHighStraight()
    {

        if (lastTrack[lastTrack.Count - 1].gameObject.name.Contains("StraightLow"))
        {
            switch (heading)
            {
                case 1:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 1.25f + transform.forward * 3.5f;
                    GameObject pipe1 = Instantiate(Resources.Load("HighStraight"), temp, Quaternion.Euler(39.205f, 0 + offset, 0)) as GameObject;
                    Handle(pipe1);
                    break;
                case 2:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 1.25f + transform.forward * 0f + transform.right * 3.5f;
                    GameObject pipe2 = Instantiate(Resources.Load("HighStraight"), temp, Quaternion.Euler(39.205f, 90, 0)) as GameObject;
                    Handle(pipe2);
                    break;
                case 3:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 1.25f + -transform.forward * 3.5f;
                    GameObject pipe3 = Instantiate(Resources.Load("HighStraight"), temp, Quaternion.Euler(39.205f, 180 + offset, 0)) as GameObject;
                    Handle(pipe3);
                    break;
                case 4:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 1.25f + transform.forward * 0 + -transform.right * 3.5f;
                    GameObject pipe4 = Instantiate(Resources.Load("HighStraight"), temp, Quaternion.Euler(39.205f, 270 + offset, 0)) as GameObject;
                    Handle(pipe4);
                    break;
                default:
                    break;
            }
            return;
        }

        // The Starter case uses +forward and the base rotation whatever the heading, and links the
        // piece the same way Handle does.
        if (lastTrack[lastTrack.Count - 1].gameObject.name.Contains("Starter"))
        {
            // temp is recomputed only while x is true; otherwise the position from the previous
            // placement is reused.
            if (x)
                temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 1.4f + transform.forward * 3.5f;

            GameObject pipe = Instantiate(Resources.Load("HighStraight"), temp, Quaternion.Euler(39.205f, 0 + offset, 0)) as GameObject;
            lastTrack[lastTrack.Count - 1].GetComponentInChildren<Track>().NextTrack = pipe.GetComponentInChildren<Track>();
            lastTrack.Add(pipe);
            lastTrack[lastTrack.Count - 1].GetComponentInChildren<Track>().PrevTrack = lastTrack[lastTrack.Count - 2].GetComponentInChildren<Track>();
        }
    }

    /// <summary>
    /// Appends a StraightLow after a PipeTrack (same height, 2 units along the heading axis) or
    /// after a slope (1.8 down, 5.2 along); its Y rotation is 0, 90, 180 or 270 degrees for
    /// headings 1 to 4.
    /// </summary>
    public void PlaceStraightLow()
    {
        if (lastTrack[lastTrack.Count - 1].gameObject.name.Contains("PipeTrack"))
        {
            switch (heading)
            {
                case 1:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 0 + transform.forward * 2; // Current + offset
                    GameObject pipe1 = Instantiate(Resources.Load("StraightLow"), temp, Quaternion.Euler(0, 0 + offset, 0)) as GameObject;
                    Handle(pipe1);
                    break;
                case 2:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 0 + transform.right * 2; // Current + offset
                    GameObject pipe2 = Instantiate(Resources.Load("StraightLow"), temp, Quaternion.Euler(0, 90, 0)) as GameObject;
                    Handle(pipe2);
                    break;
                case 3:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 0 + -transform.forward * 2; // Current + offset
                    GameObject pipe3 = Instantiate(Resources.Load("StraightLow"), temp, Quaternion.Euler(0, 180 + offset, 0)) as GameObject;
                    Handle(pipe3);
                    break;
                case 4:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 0 + -transform.right * 2; // Current + offset
                    GameObject pipe4 = Instantiate(Resources.Load("StraightLow"), temp, Quaternion.Euler(0, 270 + offset, 0)) as GameObject;
                    Handle(pipe4);
                    break;
                default:
                    break;
            }
            return;
        }

        // This check matches the full clone name, unlike the others, which match the bare prefab
        // name.
        if(lastTrack[lastTrack.Count - 1].gameObject.name.Contains("HighStraight(Clone)"))
        {
            switch (heading)
            {
                case 1:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 1.8f + transform.forward * 5.2f; // Current + offset
                    GameObject pipe1 = Instantiate(Resources.Load("StraightLow"), temp, Quaternion.Euler(0, 0 + offset, 0)) as GameObject;
                    Handle(pipe1);
                    break;
                case 2:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 1.8f + transform.right * 5.2f; // Current + offset
                    GameObject pipe2 = Instantiate(Resources.Load("StraightLow"), temp, Quaternion.Euler(0, 90, 0)) as GameObject;
                    Handle(pipe2);
                    break;
                case 3:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 1.8f + -transform.forward * 5.2f; // Current + offset
                    GameObject pipe3 = Instantiate(Resources.Load("StraightLow"), temp, Quaternion.Euler(0, 180 + offset, 0)) as GameObject;
                    Handle(pipe3);
                    break;
                case 4:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 1.8f + -transform.right * 5.2f; // Current + offset
                    GameObject pipe4 = Instantiate(Resources.Load("StraightLow"), temp, Quaternion.Euler(0, 270 + offset, 0)) as GameObject;
                    Handle(pipe4);
                    break;
                default:
                    break;
            }
            return;
        }
    }

    /// <summary>
    /// Works only after a PipeTrack: places the turn piece 2 units along the current heading, then
    /// steps heading up with SwitchXZ(), so the piece keeps the old orientation and the next
    /// placement uses the new axis. Example: heading 4 puts it at -right × 2 and heading wraps to
    /// 1.
    /// </summary>
    public void PlaceStraightRight()
    {
        if (lastTrack[lastTrack.Count - 1].gameObject.name.Contains("PipeTrack"))
        {
            switch (heading)
            {
                case 1:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up*0 + transform.forward * 2; // Current + offset
                    GameObject pipe1 = Instantiate(Resources.Load("StraightRight"), temp, Quaternion.Euler(0, 0 + offset, 0)) as GameObject;
                    SwitchXZ();
                    Handle(pipe1);
                    break;
                case 2:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 0 + transform.right * 2; // Current + offset
                    GameObject pipe2 = Instantiate(Resources.Load("StraightRight"), temp, Quaternion.Euler(0, 90, 0)) as GameObject;
                    SwitchXZ();
                    Handle(pipe2);
                    break;
                case 3:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 0 + -transform.forward * 2; // Current + offset
                    GameObject pipe3 = Instantiate(Resources.Load("StraightRight"), temp, Quaternion.Euler(0, 180 + offset, 0)) as GameObject;
                    SwitchXZ();
                    Handle(pipe3);
                    break;
                case 4:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 0 + -transform.right * 2; // Current + offset
                    GameObject pipe4 = Instantiate(Resources.Load("StraightRight"), temp, Quaternion.Euler(0, 270 + offset, 0)) as GameObject;
                    SwitchXZ();
                    Handle(pipe4);
                    break;
                default:
                    break;
            }
            return;
        }
    }

    /// <summary>
    /// Mirror of PlaceStraightRight that steps heading down, so heading 1 wraps to 4.
    /// </summary>
    public void PlaceStraightLeft()
    {
        if (lastTrack[lastTrack.Count - 1].gameObject.name.Contains("PipeTrack"))
        {
            switch (heading)
            {
                case 1:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 0 + transform.forward * 2; // Current + offset
                    GameObject pipe1 = Instantiate(Resources.Load("StraightLeft"), temp, Quaternion.Euler(0, 0 + offset, 0)) as GameObject;
                    SwitchXZ(false);
                    Handle(pipe1);
                    break;
                case 2:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 0 + transform.right * 2; // Current + offset
                    GameObject pipe2 = Instantiate(Resources.Load("StraightLeft"), temp, Quaternion.Euler(0, 90, 0)) as GameObject;
                    SwitchXZ(false);
                    Handle(pipe2);
                    break;
                case 3:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 0 + -transform.forward * 2; // Current + offset
                    GameObject pipe3 = Instantiate(Resources.Load("StraightLeft"), temp, Quaternion.Euler(0, 180 + offset, 0)) as GameObject;
                    SwitchXZ(false);
                    Handle(pipe3);
                    break;
                case 4:
                    temp = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * 0 + -transform.right * 2; // Current + offset
                    GameObject pipe4 = Instantiate(Resources.Load("StraightLeft"), temp, Quaternion.Euler(0, 270 + offset, 0)) as GameObject;
                    SwitchXZ(false);
                    Handle(pipe4);
                    break;
                default:
                    break;
            }
            return;
        }
    }

    /// <summary>
    /// Steps heading one place and wraps in 1..4: true counts up (4 to 5, reset to 1), false counts
    /// down (1 to 0, reset to 4). The default true is the call PlaceStraightRight uses.
    /// </summary>
    void SwitchXZ(bool right = true)
    {
        if (right)
        {
            heading++;
            if (heading >= 5)
            {
                heading = 1;
            }
        }
        else
        {
            heading--;
            if (heading == 0)
            {
                heading = 4;
            }
        }
    }

    /// <summary>
    /// Flips between the forward and backwards flags, keeping exactly one of them true.
    /// </summary>
    void SwitchNorthSouth()
    {
        if(backwards)
        {
            forward = true;
            backwards = false;
        }
        else
        {
            backwards = true;
            forward = false;
        }
    }

}
