using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using taecg.tools.mobileFastShadow;

/// <summary>
/// Drives one level: checks parking in each zone in turn, hands control to the next vehicle, counts
/// hits against lives, and pays out coins and star ratings at the end.
/// </summary>
public class ParkingManager : MonoBehaviour
{
    public Material mat_Orange;                     //Reference materials for changing park zones mode
    public Material mat_Green;                      //Reference materials for changing park zones mode

    /// <summary>
    /// Distance in world units at which distance accuracy reaches 0; at 0 it is 1.
    /// </summary>
    private float minDistance = 0.5f;
    /// <summary>
    /// Absolute dot product at which angle accuracy reaches 0; 1 means exactly aligned.
    /// </summary>
    private float minDot = 0.85f;
    private float distanceAccuracy;
    private float angleAccuracy;


    public Transform cameraObj;                     //Get reference from current camera
    public Transform[] vehicles;                    //Jettable Vehicle parents with its children
    /// <summary>
    /// tempInt indexes both vehicles and the park zone children of this object, so vehicle n must
    /// be parked in child zone n.
    /// </summary>
    private int numberOfPark;
    private int tempInt;
    private bool parked;
    private bool driveAgain;

    public Transform shutter;                       //Transporter Shutter
    public bool transporterTruck;                   //Transporter Truck Type - True/False
    public int numCoin;                             //Default Coin Collecting Value For Each Stage

    private MySceneManager mySceneManager;          //Get Values From MySceneManager
    [HideInInspector]
    public int collectedCoin;                       //Collected Coins
    [HideInInspector]
    public int wallHitCount;                        //Hit wall counter
    private int carHitCount;                        //Hit other car counter
    [HideInInspector]
    public int currentBalanceValue;                 //Current balance value
    private int value;                              //Coin store value
    private string key = "StoreTotalValue";         //Store key

    [HideInInspector]
    public int nLife;                               //Life
    private int totalHit;                           //Total Hit = Hit car + Hit Wall;

    [HideInInspector]
    public bool readyForHit;                        //Hitting control variable
    /// <summary>
    /// Sized 5, so Awake supports at most five park zone children.
    /// </summary>
    private TargetIndicator[] targetIndicator = new TargetIndicator[5];
    private GameObject[] icons = new GameObject[5];
    private GameObject[] emptyObj = new GameObject[5];
    private MobileFastShadow followTargetObject;    //This is for getting MobileFastShadow Script

    [HideInInspector]
    public AudioSource engineStop;                  //This audiosource for jettable vehicle pause-engine sound 
    private AudioSource lifeLoseSound;              //Audiosource played every time a life is lost

    public bool goldenTruck;                        //This value true when buy golden truck => immortal
    private IAPManager iapValue;                    //Getting Golden Truck value from IAPManager
    private GameObject statusCanvas;                //Status Information Base => Use for hide/show panel option
    public GameObject targetCamera;                 //This is the rotation camera for parked vehicle
    /// <summary>
    /// Runs before any Start, so targetCamera exists before ArrowIndicator.Start and VehicleManager
    /// read it.
    /// </summary>
    private void Awake()
    {
        iapValue = GameObject.Find("IAP Listener").GetComponent<IAPManager>();  //Finding the iapValue in related canvas

        if (iapValue.goldenLive)                                                //If we bought golden truck turn the immortal option on => pass true value
        {
            goldenTruck = true;
        }
        else                                                                    //If we dont bought golden truck turn the immortal option off => pass false value
        {
            goldenTruck = false;
        }
        targetCamera = Instantiate(Resources.Load("VehicleIndicator")) as GameObject;       //Spawn the target camera (for dislaying parked vehicle)
        // tempInt is still 0 here, so the indicator starts on the first vehicle.
        targetCamera.transform.SetParent(vehicles[tempInt].transform, false);               //Setting Parent of current vehicle
        
        for (int i = 0; i < transform.childCount; i++)                                      //How many park zone do we have ?
        {

            targetIndicator[i] = transform.GetChild(i).gameObject.AddComponent<TargetIndicator>();  //Pass the number of park zone
            icons[i] = Instantiate(Resources.Load("ParkIndicator")) as GameObject;                  //Spawn the park icon(Orange park icon for display)

            emptyObj[i] = new GameObject();                                                         //Empty obj for ParkAngle adjustment
            emptyObj[i].transform.SetParent(targetIndicator[i].transform);                          //Setting the parent of icon-emptyObj(icon adjustment option based on emptyObj)
            icons[i].transform.SetParent(emptyObj[i].transform);                                    //The icons parent is emptyObj
            // Every zone indicator points at the same camera object, which GoToNextAction
            // re-parents to the active vehicle.
            targetIndicator[i].GetComponent<TargetIndicator>().target = targetCamera.transform;     //Setting the target camera of each parkarea => inside Target Indicator Script
            transform.GetChild(i).GetComponent<TargetIndicator>().iconLocation = icons[i].transform;  //The position of icon for displaying
           
        }
    }

    public void Start()
    {
        vehicles[tempInt].GetComponent<RCC_CarControllerV3>().engineRunning = true;                 //Starter vehicle-initial engine are on
        driveAgain = true;                                                                          //DriveAgain means next car is driving

        wallHitCount = 0;
        carHitCount = 0;
        collectedCoin = 0;

        mySceneManager = FindObjectOfType<MySceneManager>();                                        //Get the values from MySceneManager
        followTargetObject = FindObjectOfType<MobileFastShadow>();                                  //Getting Fast shadow options for changing vehicle shadow while in the game
        // A missing key reads as 0, so a first play starts from a zero balance.
        currentBalanceValue = PlayerPrefs.GetInt(key);                                              //Refreshing the current balance on every parks

        var audioSource = GetComponents<AudioSource>();                                             //Getting audiosources (engineStop-lifeLoseSound)
        // Needs at least two AudioSources on this object, in this order, or the indexing throws.
        engineStop = audioSource[0];                                                                // Two different audiosources for engine stop and life lose sound, first the engine stop sound
        lifeLoseSound = audioSource[1];                                                             //Then the life lose sound
        readyForHit = true;                                                                         //Initial bool for hitting
        // Holds the lives at level start; HitDelay recomputes it from the hit counts.
        nLife = mySceneManager.lives;
        statusCanvas = GameObject.Find("StatusCanvas");


    }

    /// <summary>
    /// Called while a vehicle is in a zone trigger. It colours the zone and, when the vehicle is
    /// aligned and almost stopped, parks it.
    /// </summary>
    public void GetTrigger(Collider col)                                                            //Checks whether the vehicle is parked correctly in the current park zone
    {
        var startingPos = col.transform.position;                                                   //This position is important for calculate parked-truck = middle position

        var startingDir = transform.GetChild(tempInt).transform.position - startingPos;             //We have to get the direction to calculate actual distance and correct/incorrect parking
        float distVec = startingDir.magnitude;                                                      //This the actual distance, thats why we will use the magnitude

        float dotProd = Vector3.Dot(col.transform.forward, transform.GetChild(tempInt).transform.forward);  //Getting the dotprod value for controlling that we parked truck perpendicular way or not
        // Either direction counts, so a vehicle parked facing backwards scores the same as one
        // facing forwards.
        dotProd = Mathf.Abs(dotProd);                                                               //Parking in either direction counts
                                                                                                    
        // Clamped to 0..1. For example, 0.25 units off gives 0.5, and 0.5 or more gives 0.
        distanceAccuracy = Mathf.InverseLerp(minDistance, 0, distVec);                              //This value for distanceAccuracy, if we increase the the distanceAccuracy, game will be more easy
        // Clamped to 0..1. For example, a dot of 0.97 gives 0.8. Passing 0.95 needs a dot above
        // about 0.9925.
        angleAccuracy = Mathf.InverseLerp(minDot, 1, dotProd);                                      //This value for angleAccuracy, if we decrease the angleAccuracy, game will be more easy

        #region Handling DistanceAccuracy & AngleAccuracy with Transporter Truck Condition

            // Transporter levels also require distance accuracy above 0.2, meaning less than 0.4
            // units from the zone centre.
            if (transporterTruck == true)                                                           //If we have a transporter trucktype selected we check distance and angle
            {
                transform.GetChild(tempInt).GetComponent<Renderer>().material = mat_Green;          //Active green material option for changing park mode (it means our trucktype is correctly parked)     

                if (distanceAccuracy > 0.2f && angleAccuracy > 0.95f)                               //Slight changes adapted to radiuses The Distancing/angle Accuracy
                {
                    // driveAgain stays false from GoToNextAction until ChangeVehicle, so one stop
                    // cannot park twice.
                    if (driveAgain && vehicles[tempInt].GetComponent<RCC_CarControllerV3>().speed < 0.1f)
                    {
                        GoToNextAction();
                    }

                }
                else
                {
                    transform.GetChild(tempInt).GetComponent<Renderer>().material = mat_Orange;     //Active orange material option for changing park mode (it means our trucktype is not correctly parked)     
                }
            }
        #endregion

        else if (angleAccuracy > 0.95f)                                                             //Slight changes adapted to radiuses The Angle Accuracy
        {
            transform.GetChild(tempInt).GetComponent<Renderer>().material = mat_Green;              //Active green material option for changing park mode (it means our trucktype is correctly parked)  
            if (driveAgain && vehicles[tempInt].GetComponent<RCC_CarControllerV3>().speed < 0.05f) // looks parkedAlready and avoid double calling
            {
                GoToNextAction();//Looking from centre line
            }
                
        }
        else
        {
            transform.GetChild(tempInt).GetComponent<Renderer>().material = mat_Orange;             //Active orange material option for changing park mode (it means our trucktype is not correctly parked)  
        }

    }
    /// <summary>
    /// Locks the parked vehicle, then either activates the next zone and vehicle or ends the level.
    /// </summary>
    private void GoToNextAction()                                                                   //Here we switching vehicle and do respective order
    {
        //For do respective order we turn off the parked zone and disable the active vehicle
        transform.GetChild(tempInt).gameObject.SetActive(false);                                                
        if (transform.parent.GetComponent<VehicleManager>())
        {
            transform.parent.GetComponent<VehicleManager>().parentSlider.GetChild(tempInt).transform.gameObject.SetActive(false);
        }
        driveAgain = false;
        // After the increment, tempInt-1 is the vehicle that just parked.
        tempInt++;
        vehicles[tempInt-1].GetComponent<RCC_CarControllerV3>().brakeInput = 1;
        vehicles[tempInt-1].GetComponent<RCC_CarControllerV3>().canControl = false;
        vehicles[tempInt-1].GetComponent<RCC_CarControllerV3>().engineRunning = false;
        vehicles[tempInt-1].GetComponent<RCC_CarControllerV3>().gasInput = 0;

        engineStop.Play();
        //Turn on the next vehicle-parkzone based on the vehicle order 
        if (vehicles.Length > tempInt && transform.childCount > 1)                                  // condition: is there another jettable vehicle for next and last park area bigger than 1 ?
        {
            transform.GetChild(tempInt).gameObject.SetActive(true);                                                 //Active the next park area
            if (transform.parent.GetComponent<VehicleManager>())
            {
                transform.parent.GetComponent<VehicleManager>().parentSlider.GetChild(tempInt).transform.gameObject.SetActive(true);
            }
            targetCamera.transform.SetParent(vehicles[tempInt].transform, false);                               //Setting the parent of Stop indicator object

            // StartVehicle (1 s) runs before ChangeVehicle (1.2 s), so the camera moves before
            // control returns. Invoke uses scaled time, so a pause stretches these delays.
            Invoke("StartVehicle", 1);                                                                          //A little bit delay for sliding jettablevehicle
            Invoke("ChangeVehicle", 1.2f);                                                                      //A little bit delay for regulating the jettable vehicle (checking transportertruck..)

        }
        else
        {
            //If all vehicle is finished and done the park area - Finish the Scene
            GoToNextScene();
        }

    }

    void StartVehicle()                                                                                     //This method only competent with engine options
    {
        // Both the call and the field are set so the camera follows the new vehicle.
        cameraObj.GetComponent<RCC_Camera>().SetPlayerCar(vehicles[tempInt].gameObject);                    //Setting the camera again based on current vehicle
        cameraObj.GetComponent<RCC_Camera>().playerCar = vehicles[tempInt].transform;                       //Setting the camera again based on current vehicle
        vehicles[tempInt].GetComponent<RCC_CameraConfig>().SetCameraSettings();                             //Setting the camera values again based on current vehicle

        Vector3 newRotation;                                                                                //For correct camera rotation we check it->It means camera going to left or right in different vehicle locations 
        // The camera offset side is chosen from the world x position, with 35 as the split.
        if (vehicles[tempInt].transform.position.x < 35)
        {
            newRotation = vehicles[tempInt].transform.position + new Vector3(3, 3, 0);                      //If the vehicle position smaller 35 => camerapos x = +3
        }
        else
        {
            newRotation = vehicles[tempInt].transform.position + new Vector3(-2, 3, 0);                     //else => camerapos x = -2
        }
        cameraObj.GetComponent<RCC_Camera>().transform.position = newRotation;                              //Setting up the camera rotation based on current vehicle posx


        //Change vehicle for shadow displaying better way..
        followTargetObject.FollowTarget = vehicles[tempInt].transform.gameObject;
    }
    /// <summary>
    /// Gives control to the current vehicle and reopens parking checks by setting driveAgain.
    /// </summary>
    void ChangeVehicle()                                                                                    //This method only competent with engine options
    {
        vehicles[tempInt].GetComponent<RCC_CarControllerV3>().canControl = true;                            //Startpark engine
        vehicles[tempInt].GetComponent<RCC_CarControllerV3>().engineRunning = true;
        driveAgain = true;                                                                                  
        if (transporterTruck)                                                                               //Transporter Truck Condition If we have a transporter truck we have another checking for cars
        {
            if (vehicles[tempInt].GetComponent<TransportCar>())                                             //Is the next car a transport car or not
            {
                StartCoroutine("OpenShutter");                                                              //If yes, we starting back shutter slider animation
            }
            if (vehicles[tempInt].GetComponent<TransporterTruck>())                                         //Is the next truck Transporter truck or not
            {
                // The truck that follows a transport car turns that car into passive cargo: heavy,
                // without gravity, and untagged so it no longer triggers.
                if (vehicles[tempInt-1].GetComponent<TransportCar>())                                       //If yes, Check the previous vehicle Is it a transport car or not
                {
                    vehicles[tempInt - 1].GetComponent<Rigidbody>().mass = 50;                              // We set the mass of the transport car => Transporter truck will be parked behind it
                    vehicles[tempInt - 1].GetComponent<Rigidbody>().useGravity = false;                     // We turn off gravity option from the transport car
                    vehicles[tempInt - 1].GetChild(1).tag = "Untagged";                                     // We untag the transport car child -ignoring collidertrigger-
                }
                StartCoroutine("CloseShutter");                                                             //If yes, we starting close shutter slider animation
            }
        }


    }
    /// <summary>
    /// Shows the results panel, adds penalties for extra lives used, then scores the level.
    /// </summary>
    public void GoToNextScene()                                                                             //If all objective is done, we have to decide the next scene options
    {
        mySceneManager.nextPanel.SetActive(true);                                                           //Opening NextMenu
        statusCanvas.SetActive(false);                                                                      //Closing Infostatus bar

        // The flags can add up. Every extra life used adds wall hits, which lowers the score in
        // StoreCoinValue.
        if (mySceneManager.threeMoreLives)                                                                  //If three extra lives were used, add a penalty
        {
            wallHitCount += 2;
        }
        if (mySceneManager.extraTwoLives)                                                                   //If two extra lives were used, add a penalty
        {
            wallHitCount += 3;
        }
        if (mySceneManager.extraOneLife)                                                                    //If one extra life was used, add a penalty
        {
            wallHitCount += 4;
        }

        StoreCoinValue();                                                                                   //Storing the final coin value
    }



    public void CheckDockCompleted()                                                                        //Logistic trailer parking check
    {
        // Only an exact match with numCoin shows child 0.
        if (collectedCoin == numCoin)                                                                       //Message for parking text "Well Done"
        {
            transform.GetChild(0).gameObject.SetActive(true);                  
        }
    }
    /// <summary>
    /// Counts a hit by tag and, after 0.3 s, charges lives. A golden truck is never counted.
    /// </summary>
    public void GetCollision(Collision collision)                                                           //Getting Hit Order
    {
        if (goldenTruck == false)                                                                           //If we dont have a golden truck
        {

            if (collision.collider.tag == "AI")                                                             //Collide cars
            {

                carHitCount++;
                if (collision.gameObject != null)
                {
                    // The AI car that was hit is removed, so the same car cannot be counted twice.
                    Destroy(collision.gameObject);
                }
            }
            else if (collision.collider.tag == "Wall")                                                      //Collide walls
            {

                wallHitCount++;
            }
            else if (collision.collider.tag == "Rod" || collision.collider.tag == "PackTray" || collision.collider.tag == "SemiTray" || collision.collider.tag == "CarTray")    //Collide events for transporter-trucks-gates-platforms
            {
                wallHitCount++;
            }
            else                                                                                            //Other tags cost no life
            {
                readyForHit = true;
                return;
            }
            vehicles[tempInt].GetComponent<RCC_CarControllerV3>().brakeInput = 1;                           //Brakeinput for handling opening the vehicle brakelights -active-
            vehicles[tempInt].GetComponent<RCC_CarControllerV3>().steerInput = vehicles[tempInt].GetComponent<RCC_CarControllerV3>().steerInput;

            Invoke("HitDelay", 0.3f);                                                                       //A little bit delay handicap

        }
        else
        {
            readyForHit = true;                                                                             //Golden truck is immortal
        }

    }
    /// <summary>
    /// Recomputes lives from the total hit count rather than subtracting one per call.
    /// </summary>
    public void HitDelay()
    {

        totalHit = carHitCount + wallHitCount;                                                              //totalhit = car hits + wall hits
        // For example, 3 lives and 1 hit give nLife 2, which hides the icon at index 2.
        nLife = mySceneManager.lives - totalHit;
        Invoke("NewHitTrigger", 0.5f);                                                                      //After a hit we are immortal for a while
        // A negative nLife skips both branches, so no icon index goes out of range.
        if (nLife == 0)                                                                                     //No lives left => end the level and hide the last life icon
        {
            Invoke("EndTheScene", 0.7f);
            mySceneManager.livesParent.GetChild(nLife).gameObject.SetActive(false);
        }
        else if (nLife > 0)                                                                                 //Lives left => hide the lost life icon
        {
            mySceneManager.livesParent.GetChild(nLife).gameObject.SetActive(false);
        }
        lifeLoseSound.Play();
    }
    void NewHitTrigger()                                                                                    
    {
        readyForHit = true;                                                                                 //Hitting is possible again
    }
    public void PauseTheScene()                                                                             //Opening pause menu and control the related buttons in the panel
    {

        vehicles[tempInt].GetComponent<RCC_CarControllerV3>().brakeInput = 1;                               //Calling the brakeinput for pausing the vehicle movement
        // The game keeps running at 1% speed instead of stopping, so pending Invokes still fire,
        // only much later.
        Time.timeScale = 0.01f;                                                                             //Stopped the game
        mySceneManager.pausePanel.SetActive(true);                                                          //Opened pause panel
        statusCanvas.SetActive(false);                                                                      //Closed canvas
        AudioListener.pause = true;                                                                         //Stopped all sound effects
    }
    public void ResumeTheScene()                                                                            //Press to -opening vehicle again->resume button to continue
    {
        mySceneManager.pausePanel.SetActive(false);                                                         //Closed pause menu
        statusCanvas.SetActive(true);                                                                       //Opened canvas
        Time.timeScale = 1;                                                                                 //Resumed the time
        mySceneManager.pausePanel.transform.GetChild(4).gameObject.SetActive(false);
        // Only checks vehicles[0] to decide whether the Callero toggle child exists.
        if (vehicles[0].GetComponent<CalleroThreeWheel>())                                                    //Steering mode toggle needed for callero game
        {
            mySceneManager.pausePanel.transform.GetChild(5).gameObject.SetActive(false);
        }

        AudioListener.pause =  false;                                                                       //Turn off the pausemode
    }

    /// <summary>
    /// Stops the vehicle and opens the end panel when lives run out.
    /// </summary>
    public void EndTheScene()                                                                               //Opened ending scene for restart or continue the game
    {
        vehicles[tempInt].GetComponent<RCC_CarControllerV3>().handbrakeInput = 1;                           //Apply the handbrake
        vehicles[tempInt].GetComponent<RCC_CarControllerV3>().brakeInput = 1;                               //Apply the brake
        vehicles[tempInt].GetComponent<RCC_CarControllerV3>().enabled = false;                              //Disable the car controller
        Time.timeScale = 0.01f;                                                                             //Stopped all physics system
        mySceneManager.endPanel.SetActive(true);                                                            //Open the end panel
        mySceneManager.endPanel.GetComponent<Animator>().enabled = true;                                    //Start the end panel animation
        statusCanvas.SetActive(false);                                                                      //Closing current status canvas

    }
    /// <summary>
    /// Restores 3 lives and resumes play. The hit counts are reset so that nLife = lives - hits
    /// starts again.
    /// </summary>
    public void TempLivesActive()                                                                           //Restores three temporary lives
    {
        mySceneManager.lives = 3;                                                                           //Set three lives
        for (int i = 0; i < mySceneManager.lives; i++)                                                      //Show the life icons in the hit menu
        {
            mySceneManager.livesParent.GetChild(i).gameObject.SetActive(true);
        }
        ResumeTempLives();                                                                                  //Resume the game with full lives
    }
    public void TempLifeOneActive()                                                                         //Restores one temporary life
    {
        mySceneManager.lives = 1;
        mySceneManager.livesParent.GetChild(0).gameObject.SetActive(true);
        ResumeTempLifeOne();
    }
    public void TempLivesTwoActive()                                                                         //Restores two temporary lives
    {
        mySceneManager.lives = 2;
        for (int i = 0; i < mySceneManager.lives; i++)
        {
            mySceneManager.livesParent.GetChild(i).gameObject.SetActive(true);
        }
        ResumeTempLivesTwo();
    }

    /// <summary>
    /// Hit counters must be reset here, otherwise old hits would subtract from the restored lives
    /// at once.
    /// </summary>
    void ResumeTempLives()                                                                                  //Resume again after using temporary lives
    {
        mySceneManager.confirmPanel.SetActive(false);                                                       //Close all confirm panels
        mySceneManager.endPanel.SetActive(false);                                                           //Close the end scene
        statusCanvas.SetActive(true);
        vehicles[tempInt].GetComponent<RCC_CarControllerV3>().enabled = true;                               //Run vehicle again
        carHitCount = 0;                                                                                    //Reset hit cars
        wallHitCount = 0;                                                                                   //Reset hit walls
        mySceneManager.threeMoreLives = true;                                                               //Mark three extra lives as used
        Time.timeScale = 1;                                                                                 //Resume game
        vehicles[tempInt].GetComponent<RCC_CarControllerV3>().handbrakeInput = 1;                           //Relax handicap
        vehicles[tempInt].GetComponent<RCC_CarControllerV3>().brakeInput = 1;                               //Relax handicap
        // Hits are ignored for 3 seconds after resuming.
        readyForHit = false;
        Invoke("HitFalse", 3);                                                                              //Call after a while
    }

    void ResumeTempLivesTwo()                                                                                  //Resume again after using temporary lives
    {
        mySceneManager.confirmPanel.SetActive(false);                                                       //Close all confirm panels
        mySceneManager.endPanel.SetActive(false);                                                           //Close the end scene
        statusCanvas.SetActive(true);
        vehicles[tempInt].GetComponent<RCC_CarControllerV3>().enabled = true;                               //Run vehicle again
        carHitCount = 0;                                                                                    //Reset hit cars
        wallHitCount = 0;                                                                                   //Reset hit walls
        mySceneManager.extraTwoLives = true;                                                                //Mark two extra lives as used
        Time.timeScale = 1;                                                                                 //Resume game
        vehicles[tempInt].GetComponent<RCC_CarControllerV3>().handbrakeInput = 1;                           //Relax handicap
        vehicles[tempInt].GetComponent<RCC_CarControllerV3>().brakeInput = 1;                               //Relax handicap
        readyForHit = false;
        Invoke("HitFalse", 3);                                                                              //Call after a while
    }

    void ResumeTempLifeOne()                                                                                    //Resume again after using a temporary life
    {
        mySceneManager.confirmPanel.SetActive(false);                                                           //Close all confirm panels
        mySceneManager.endPanel.SetActive(false);                                                               //Close the end scene
        statusCanvas.SetActive(true);
        vehicles[tempInt].GetComponent<RCC_CarControllerV3>().enabled = true;                                   //Run vehicle again
        carHitCount = 0;                                                                                        //Reset hit cars
        wallHitCount = 0;                                                                                       //Reset hit walls
        mySceneManager.extraOneLife = true;                                                                     //Mark one extra life as used
        Time.timeScale = 1;                                                                                     //Resume game
        vehicles[tempInt].GetComponent<RCC_CarControllerV3>().handbrakeInput = 1;                               //Relax handicap
        vehicles[tempInt].GetComponent<RCC_CarControllerV3>().brakeInput = 1;                                   //Relax handicap
        readyForHit = false;
        Invoke("HitFalse", 3);                                                                                  //Call after a while
    }
    void HitFalse()
    {
        readyForHit = true;                                                                                     //Hitting is possible again
    }

    /// <summary>
    /// Scores the level, saves the balance, star rating and next-level unlock.
    /// </summary>
    void StoreCoinValue()                                                                 //Storing the coin value and refresh - control the level status - control the unlock status                                                 
    {
        int sceneIndex = SceneManager.GetActiveScene().buildIndex;                        //Get The sceneIndex
        // Each coin is worth 500.
        int coinValueTotal = collectedCoin * 500;                                         //Get The collected coin values
        int level_Primary = sceneIndex * 100;                                             //Get The standard level complete value -the higher the scene index, the higher the reward-
        // Example: scene 3 with 2 coins gives 300 + 1000 = 1300, and 1300 / 6.66 rounds to 195.
        int middle=Mathf.RoundToInt(((level_Primary + coinValueTotal) / 6.66f));
        // With 1 wall hit that is 195, and 1 car hit costs 195 + 5 = 200, so points = 1300 - 395 =
        // 905.
        int damagePoint = middle  *wallHitCount;                                             //Get The calculated wall damage penalty
        int damagePointTraffic = ((middle ) + 5) * carHitCount;                           //Get The calculated traffic damage penalty
        
        //00-Assigned all datas to the endpanel text
        #region Assigned all datas to the endpanel
        int points = (level_Primary + coinValueTotal) - (damagePoint + damagePointTraffic);   
                                                                                             
        mySceneManager.numLevelCompleteText.text = sceneIndex.ToString();                       //Level complete value increased based on every scene
        mySceneManager.objectiveRewardText.text = level_Primary.ToString();                     //Level complete value increased based on every level
        mySceneManager.coinsText.text = collectedCoin + " / " + numCoin;                        //Collected coin value
        mySceneManager.coinRewardText.text = coinValueTotal.ToString();                         //Level complete value increased +every coin value awarded
        mySceneManager.carDamagePenaltyText.text = damagePoint.ToString();                      //Level complete value decreased +every crash with wall
        mySceneManager.trafficDamagePenaltyText.text = damagePointTraffic.ToString();           //Level complete value decreased +every crash with cars
        mySceneManager.totalRewardText.text = points.ToString();                                //TotalRewardText In our case It is total rewards
        #endregion

        value = points;
        currentBalanceValue = PlayerPrefs.GetInt(key) + value;                                  //Refresh the coin value from the balance as saved now
        // Points can be negative with many hits, and then the saved balance goes down.
        PlayerPrefs.SetInt(key, currentBalanceValue);                                           //Save the new balance
        value = 0;                                                                              //Reset the coin store value
                                                                                                
        GameObject stars = GameObject.Find("Stars");                                            //Get The stars -rating-
        // Full coins and no hits give exactly this value. In the example with numCoin 2, that is
        // 1300, and 905 earns two stars.
        int almostMaxValue = numCoin * 500 + level_Primary;                                     //Maximum reachable points of the scene
        string currentActiveScene = SceneManager.GetActiveScene().name;                         //Scene name as the rating key
        
        // The half uses integer division. Points exactly equal to the half match no branch, so the
        // rating and sprite are left unchanged.
        if (points < (almostMaxValue / 2))                                                      //3 Stars rating control and unlock next scene
        {
            // A stored rating is never lowered; only a better result overwrites it.
            if (PlayerPrefs.GetInt(currentActiveScene) != 3 && PlayerPrefs.GetInt(currentActiveScene) != 2)
            {
                PlayerPrefs.SetInt(currentActiveScene, 1);                                      //One star
            }
            stars.GetComponent<Image>().sprite = mySceneManager.starSprites[0];                 //One star sprite
        }
        else if (points < almostMaxValue && points > (almostMaxValue / 2))
        {
            if (PlayerPrefs.GetInt(currentActiveScene) != 3)
            {
                PlayerPrefs.SetInt(currentActiveScene, 2);                                      //Two stars
            }
            stars.GetComponent<Image>().sprite = mySceneManager.starSprites[1];                 //Two stars sprite
        }
        else if (points == almostMaxValue)
        {
            if (PlayerPrefs.GetInt(currentActiveScene) != 3)
            {
                PlayerPrefs.SetInt(currentActiveScene, 3);                                      //Three stars
            }
            stars.GetComponent<Image>().sprite = mySceneManager.starSprites[2];                 //Three stars sprite
        }
        else
        {
        }

        //00-Stores Unlock the next scene
        #region Storing Unlocked Scene 
        if (SceneManager.GetActiveScene().buildIndex <= 36)                                             //Only level scenes unlock a next scene
        {
            // This local key hides the balance key field. StarRatingLabour-style lookups read
            // these keys by scene name.
            string key = SceneManager.GetActiveScene().name + "+1_Unlock";                              //Unlock key of the next scene

            if (SceneManager.GetActiveScene().buildIndex != 36)                                         //Last level has no next scene to unlock
            {
                PlayerPrefs.SetInt(key, 1);                                                             //Unlock the next level
            }
        }
        #endregion
    }

    /// <summary>
    /// Compares the quaternion x component, not an angle in degrees. The loop stops once it reaches
    /// 0 or less.
    /// </summary>
    IEnumerator OpenShutter()                                                               //Opening shutter 
    {
        while (shutter.transform.rotation.x > 0)
        {
            shutter.Rotate(-15 * Time.deltaTime, 0, 0);
            yield return null;
        }
    }
    /// <summary>
    /// The loop ends when the quaternion x component reaches 0.53755.
    /// </summary>
    IEnumerator CloseShutter()                                                              //Closing Shutter
    {
        while (shutter.transform.rotation.x < 0.53755f)
        {
            shutter.Rotate(30 * Time.deltaTime, 0, 0);
            yield return null;
        }
    }

}
