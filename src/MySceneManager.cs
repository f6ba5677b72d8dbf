/*
 * Runs the in-level UI of a parking game. Awake and Start set up the mobile steering, the level
 * label and the end-panel icon, then work out the starting lives from saved extra lives and from
 * whether a six-wheel vehicle is present, and record each vehicle's starting pose. During play,
 * CheckReadyToReset either puts vehicles back at those poses through ParkingManager or opens a
 * pause-panel child. The pause, restart and menu buttons show warning panels before they reload
 * the scene or go to a loading scene, handing it state through PlayerPrefs keys. Buying lives
 * spends the stored coin balance, and level events are logged as Facebook app events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
public class MySceneManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start; CheckReadyToReset, ResetVehicle and the pause and purchase handlers all
    /// call through it.
    /// </summary>
    ParkingManager parkManager;
    public GameObject nextPanel;
    public GameObject pausePanel;
    public GameObject endPanel;
    public GameObject mainButtons;
    public GameObject warningMenu;
    public GameObject warningRestart;
    public GameObject confirmPanel;
    public GameObject endSubPanel;
    public GameObject notEnoughCoins;
    public Text objectiveRewardText;
    public Text coinsText;
    public Text coinRewardText;
    public Text carDamagePenaltyText;
    public Text trafficDamagePenaltyText;
    public Text totalRewardText;
    public Text numLevelCompleteText;
    public Text currentLevel;
    public Text collectedCoinText;
    public Text numCoinText;
    public Text steerValueText;
    GameObject helpPanel;
    CalleroSixWheel callero;
    /// <summary>
    /// Set only in Start and copied into parkManager.nLife; later life changes live in
    /// ParkingManager.
    /// </summary>
    [HideInInspector] public int lives;
    [HideInInspector] public bool extraOneLife;
    [HideInInspector] public bool extraTwoLives;
    [HideInInspector] public bool extraThreeLives;
    [HideInInspector] public bool threeMoreLives;
    [HideInInspector] public bool goldenTruckOn;
    /// <summary>
    /// Start fills one slot per ParkingManager vehicle by index, so the scene's vehicle list must
    /// have at most six entries.
    /// </summary>
    Vector3[] resetPos = new Vector3[6];
    Quaternion[] resetRots = new Quaternion[6];
    public Sprite[] starSprites;
    public Sprite[] coinsAndPackSprites;
    GameObject coinOrPack;
    public Transform livesParent;
    GameObject directionalLight;
    IAPManager iapValue; //To track the golden life and reset the level

    private RCC_Settings RCCSettings { get { return RCC_Settings.Instance; } }

    void Awake()
    {
        RCCSettings.controllerType = RCC_Settings.ControllerType.Mobile; //This is to set the mobile controls by default
        GameObject steer = GameObject.Find("Steering Wheel");
        steer.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.75f); //This is to set the UI opacity default

        // The label shows the scene's build index, so the scene at build position 4 shows "4".
        currentLevel.text = SceneManager.GetActiveScene().buildIndex.ToString(); //This is to set the current level text

        iapValue = GameObject.Find("IAP Listener").GetComponent<IAPManager>(); //This is to communicate with the IAP script
        callero = FindObjectOfType<CalleroSixWheel>(); //Find the 6 wheeler
        coinOrPack = GameObject.Find("GoldCoin");

        if (FindObjectOfType<RotateCoin>()) //If coins are present in the scene, show the coin icon on the final panel
        {
            coinOrPack.GetComponent<Image>().sprite = coinsAndPackSprites[0];
        }
        else
        {
            coinOrPack.GetComponent<Image>().sprite = coinsAndPackSprites[1]; //Otherwise show the pack icon
        }

        if (callero)
        {
            steer.GetComponent<RCC_UISteeringWheelController>().steeringWheelMaximumsteerAngle = 360;
        } //If 6 wheeler is found, then change the maximum steering angle
    }

    void Start()
    {
        parkManager = FindObjectOfType<ParkingManager>();

        // PlayerPrefs.GetInt returns 0 when the key is absent, so a new player sees a balance of
        // 0.
        steerValueText.text = PlayerPrefs.GetInt("StoreTotalValue").ToString();

        numCoinText.text = parkManager.numCoin.ToString();

        // The base is 1 life with a six-wheeler and 3 otherwise, plus the saved ExtraLives, so
        // ExtraLives 2 without a six-wheeler gives 5. Each loop stops at childCount - 1 so the
        // last child, the golden life icon, is left alone. Icons with an index below the life
        // count are shown.
        if (PlayerPrefs.HasKey("ExtraLives"))
        {
            int storeExtraLives = PlayerPrefs.GetInt("ExtraLives");
            if (callero)
            {
                lives = 1 + storeExtraLives;
                for (int i = 0; i < livesParent.childCount - 1; i++)
                {
                    if (i < lives)
                        livesParent.GetChild(i).gameObject.SetActive(true);
                    else
                        livesParent.GetChild(i).gameObject.SetActive(false);
                }
            }
            else
            {
                lives = 3 + storeExtraLives;
                for (int i = 0; i < livesParent.childCount - 1; i++)
                {
                    if (i < lives)
                        livesParent.GetChild(i).gameObject.SetActive(true);
                    else
                        livesParent.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // With no saved extra lives, a vehicle other than a six-wheeler gets 3 lives and its
            // icons stay as the scene has them.
            if (callero)
            {
                lives = 1;
                for (int i = 0; i < livesParent.childCount - 1; i++)
                {
                    if (i < lives)
                        livesParent.GetChild(i).gameObject.SetActive(true);
                    else
                        livesParent.GetChild(i).gameObject.SetActive(false);
                }
            }
            else
            lives = 3;
        }
        
        // Poses are stored by index so that ResetVehicle can match resetPos[i] to vehicles[i].
        for (int i = 0; i < parkManager.vehicles.Length; i++)
        {
            resetPos[i] = parkManager.vehicles[i].position;
            resetRots[i] = parkManager.vehicles[i].rotation;
        }
        parkManager.nLife = lives;

        // A golden life hides every life icon and shows only the last child.
        if (iapValue.goldenLive)
        {
            foreach (Transform live in livesParent)
            {
                live.gameObject.SetActive(false);
            }
            livesParent.GetChild(livesParent.childCount - 1).gameObject.SetActive(true);
        }

        // GameObject.Find only returns active objects, so the help panel must be active when Start
        // runs or CloseHelpPanel will fail.
        helpPanel = GameObject.Find("Help_Panel");
    }

    /// <summary>
    /// The cases are checked in order. With more than one life and no golden life, a wall hit is
    /// counted and the vehicles are reset. With a golden life, and vehicle 0 not a three-wheeler,
    /// they are reset without counting a hit. A three-wheeler at index 0 opens pause-panel child 5.
    /// Anything else, such as one life left on a car, opens child 4.
    /// </summary>
    public void CheckReadyToReset()
    {
        if (parkManager.nLife > 1 && !iapValue.goldenLive)
        {
            parkManager.wallHitCount++;
            ResetVehicle();
        }
        else if (iapValue.goldenLive && !parkManager.vehicles[0].GetComponent<CalleroThreeWheel>())
            ResetVehicle();
        else if (parkManager.vehicles[0].GetComponent<CalleroThreeWheel>())
            pausePanel.transform.GetChild(5).gameObject.SetActive(true);
        else
            pausePanel.transform.GetChild(4).gameObject.SetActive(true);
    }

    /// <summary>
    /// Only vehicles whose controller has canControl set are moved back. HitDelay and
    /// ResumeTheScene are then called once, whatever the number of vehicles.
    /// </summary>
    void ResetVehicle()
    {
        for (int i = 0; i < parkManager.vehicles.Length; i++)
        {
            if (parkManager.vehicles[i].GetComponent<RCC_CarControllerV3>().canControl)
            {
                parkManager.vehicles[i].position = resetPos[i];
                parkManager.vehicles[i].rotation = resetRots[i];
            }
        }
        parkManager.HitDelay();
        parkManager.ResumeTheScene();
    }

    public void NextScene()
    {
        LogLevelCompletedEvent(SceneManager.GetActiveScene().name);

        // From build index 3 this stores 4 under StoreSceneIndex and loads LoadingScene rather
        // than the level itself.
        int nextScene = SceneManager.GetActiveScene().buildIndex + 1;
        PlayerPrefs.SetInt("StoreSceneIndex", nextScene);
        SceneManager.LoadScene("LoadingScene");
        // Time.timeScale goes back to 1 so that a pause does not carry into the next scene.
        Time.timeScale = 1;
    }

    /// <summary>
    /// Logs the "_Restarted" event. RestartYes logs "_Forced_Restart" and also unpauses the
    /// AudioListener.
    /// </summary>
    public void RestartScene() //For Restart button
    {
        LogLevelEventRestart(SceneManager.GetActiveScene().name);
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Hides the main buttons and pause-panel child 3 while the warning is up. RestartNo undoes
    /// exactly these steps.
    /// </summary>
    public void RestartSceneWarning()
    {
        mainButtons.SetActive(false);
        warningRestart.SetActive(true);
        pausePanel.transform.GetChild(3).gameObject.SetActive(false);
    }

    public void RestartNo()
    {
        warningRestart.SetActive(false);
        mainButtons.SetActive(true);
        pausePanel.transform.GetChild(3).gameObject.SetActive(true);
    }

    public void RestartYes()
    {
        LogLevelForceRestartEvent(SceneManager.GetActiveScene().name);
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        AudioListener.pause = false;
    }

    /// <summary>
    /// Clears the stored level index and stores "Home" as the scene name before loading
    /// LoadingScene. MenuYes does the same and also unpauses the AudioListener.
    /// </summary>
    public void Menu() //For Menu button
    {
        Time.timeScale = 1;
        PlayerPrefs.DeleteKey("StoreSceneIndex");
        PlayerPrefs.SetString("StoreSceneName", "Home");
        SceneManager.LoadScene("LoadingScene");
    }

    /// <summary>
    /// Works like RestartSceneWarning, but shows warningMenu, which MenuNo hides again.
    /// </summary>
    public void MenuWarning() //For Menu button
    {
        mainButtons.SetActive(false);
        warningMenu.SetActive(true);
        pausePanel.transform.GetChild(3).gameObject.SetActive(false);
    }

    public void MenuNo() //For Menu button
    {
        warningMenu.SetActive(false);
        mainButtons.SetActive(true);
        pausePanel.transform.GetChild(3).gameObject.SetActive(true);
    }

    public void MenuYes() //For Menu button
    {
        Time.timeScale = 1;
        PlayerPrefs.DeleteKey("StoreSceneIndex");
        PlayerPrefs.SetString("StoreSceneName", "Home");
        SceneManager.LoadScene("LoadingScene");
        AudioListener.pause = false;
    }

    public void Paused()
    {
        parkManager.PauseTheScene();
    }

    /// <summary>
    /// ParkingManager resumes first, and then the time scale is forced to 1 here.
    /// </summary>
    public void Resume()
    {
        parkManager.ResumeTheScene();
        Time.timeScale = 1;
    }

    public void ThreeLives()
    {
        // The price is 30000 coins, taken from StoreTotalValue. A balance of 45000 saves and shows
        // 15000. Below the price only notEnoughCoins appears and nothing is spent. The lives are
        // activated before the new balance is saved.
        int buySteer = 30000;
        int currentBalanceValue = PlayerPrefs.GetInt("StoreTotalValue");
        if (currentBalanceValue >= buySteer)
        {
            parkManager.TempLivesActive();

            parkManager.currentBalanceValue = currentBalanceValue - buySteer;
            PlayerPrefs.SetInt("StoreTotalValue", parkManager.currentBalanceValue);
            steerValueText.text = PlayerPrefs.GetInt("StoreTotalValue").ToString();
            LogBoughLives();
        }
        else
            notEnoughCoins.SetActive(true);
    }

    /// <summary>
    /// OneLife and TwoLives do not check or spend the coin balance; they only call their
    /// ParkingManager activators.
    /// </summary>
    public void OneLife()
    {
        parkManager.TempLifeOneActive();
    }
    public void TwoLives()
    {
        parkManager.TempLivesTwoActive();
    }

    /// <summary>
    /// Stops the end panel's Animator and swaps the sub-panel for the confirm panel.
    /// CloseThreeLivesPanel swaps them back and hides notEnoughCoins, but leaves the Animator off.
    /// </summary>
    public void ThreeLivesPanel()
    {
        endPanel.GetComponent<Animator>().enabled = false;
        endSubPanel.SetActive(false);
        confirmPanel.SetActive(true);
    }

    public void CloseThreeLivesPanel()
    {
        confirmPanel.SetActive(false);
        endSubPanel.SetActive(true);
        notEnoughCoins.SetActive(false);
    }

    /// <summary>
    /// Stops the end panel's Animator and hides the sub-panel; CloseBuyPanel only shows the
    /// sub-panel again.
    /// </summary>
    public void BuyGoldeTruckPanel()
    {
        endPanel.GetComponent<Animator>().enabled = false;
        endSubPanel.SetActive(false);
    }

    public void CloseBuyPanel()
    {
        endSubPanel.SetActive(true);
    }

    public void CloseHelpPanel()
    {
        helpPanel.SetActive(false);
    }

    /// <summary>
    /// The event name is the scene name plus a suffix, so scene "Level3" logs "Level3_Completed".
    /// </summary>
    public void LogLevelCompletedEvent(string level)
    {
        level += "_Completed";
        FB.LogAppEvent(level);
    }

    public void LogLevelEventRestart(string level)
    {
        level += "_Restarted";
        FB.LogAppEvent(level);
    }

    public void LogLevelForceRestartEvent(string level)
    {
        level += "_Forced_Restart";
        FB.LogAppEvent(level);
    }

    /// <summary>
    /// Uses a fixed event name and is logged only after a successful ThreeLives purchase.
    /// </summary>
    public void LogBoughLives()
    {
        string eventName = "Bough_3_Lives";
        FB.LogAppEvent(eventName);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
