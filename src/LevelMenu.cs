/*
 * Main menu controller. It switches which panel is visible, keeps the music mute state and the
 * steering mode in PlayerPrefs, and starts level loads. Start first clears the StoreSceneName and
 * StoreSceneIndex keys, then restores the mute buttons and the saved steering mode. Level buttons
 * call GoToLoading, which stores the button's name and opens LoadingScene; that scene then loads
 * by name, because the index key was cleared here. Navigation runs home, parking, operating,
 * advanced, and each back button steps one level up. HomeButton and JumpToShop hide every panel
 * before showing their target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelMenu : MonoBehaviour
{

    public GameObject homePanel;
    public GameObject musicBtn;
    public GameObject muteBtn;
    public GameObject bgm;
    public GameObject shopPanel;
    public GameObject controlPanel;
    public GameObject creditPanel;
    public GameObject helpPanel;
    public GameObject parkingMenu;
    public GameObject operatingMenu;
    public GameObject advancedMenu;
    public Sprite star01;
    public Sprite star02;
    public Sprite star03;
    public Sprite unlockSprite;
    public Sprite playSprite;

    // Controller_______________________________
    public Button[] controllerButtons;
      
   public GameObject restore;
    void Awake()
    {

    }
    void Start()
    {

        // Clearing StoreSceneIndex matters because LoadingScene loads by index whenever that key
        // exists. A leftover index would override the name that GoToLoading sets later.
        PlayerPrefs.DeleteKey("StoreSceneName");       //store scene Name
        PlayerPrefs.DeleteKey("StoreSceneIndex");

        // A missing Mute key reads as 0, so on a first launch the music button is shown and the
        // background music object is switched on.
        if (PlayerPrefs.GetInt("Mute") == 1)
        {
            musicBtn.SetActive(false);
            muteBtn.SetActive(true);
        }
        else
        {
            muteBtn.SetActive(false);
            musicBtn.SetActive(true);
            bgm.SetActive(true);
        }

        // Controller
        if (PlayerPrefs.GetInt("Controller") == 1)
        {
            // Values 1, 2 and 3 select accelerometer, steering wheel and arrows. A missing key
            // reads 0, so no setter runs and the buttons and RCC settings stay as they are.
            SetAccelerometer();
        }
        else if (PlayerPrefs.GetInt("Controller") == 2)
        {
            SetSteering();
        }
        else if (PlayerPrefs.GetInt("Controller") == 3)
        {
            SetArrow();
        }
    }
   
    RCC_Settings RCCSettings { get { return RCC_Settings.Instance; } }
    /// <summary>
    /// Each setter writes both RCC steering flags, disables the chosen mode's button to mark it as
    /// selected, re-enables the other two, and saves the mode. Indexes 0, 1 and 2 of
    /// controllerButtons must match accelerometer, steering wheel and arrows, so the array needs at
    /// least three entries.
    /// </summary>
    public void SetAccelerometer()
    {
        RCC_Settings.Instance.useSteeringWheelForSteering = false;
        RCC_Settings.Instance.useAccelerometerForSteering = true;

        controllerButtons[0].GetComponent<Button>().interactable = false;
        controllerButtons[1].GetComponent<Button>().interactable = true;
        controllerButtons[2].GetComponent<Button>().interactable = true;

        PlayerPrefs.SetInt("Controller", 1);
    }

    public void SetSteering()
    {
        RCC_Settings.Instance.useAccelerometerForSteering = false;
        RCC_Settings.Instance.useSteeringWheelForSteering = true;

        controllerButtons[1].GetComponent<Button>().interactable = false;
        controllerButtons[0].GetComponent<Button>().interactable = true;
        controllerButtons[2].GetComponent<Button>().interactable = true;
        PlayerPrefs.SetInt("Controller", 2);
    }

    /// <summary>
    /// Arrow mode is the case where both steering flags are false.
    /// </summary>
    public void SetArrow()
    {
        RCC_Settings.Instance.useSteeringWheelForSteering = false;
        RCC_Settings.Instance.useAccelerometerForSteering = false;

        controllerButtons[2].GetComponent<Button>().interactable = false;
        controllerButtons[0].GetComponent<Button>().interactable = true;
        controllerButtons[1].GetComponent<Button>().interactable = true;
        PlayerPrefs.SetInt("Controller", 3);

    }


    /// <summary>
    /// The button's GameObject name must equal a scene name, because LoadingScene passes the stored
    /// string to SceneManager.LoadSceneAsync.
    /// </summary>
    public void GoToLoading(Button button)                      // Used at slider menu Button while pressing goes to store scene
    {
        PlayerPrefs.SetString("StoreSceneName", button.name);
        SceneManager.LoadScene("LoadingScene");
    }

    /// <summary>
    /// Switching bgm off stops the music, and the Mute key keeps this state across restarts.
    /// </summary>
    public void MuteMusic()
    {
        PlayerPrefs.SetInt("Mute", 1);
        musicBtn.SetActive(false);
        muteBtn.SetActive(true);
        bgm.SetActive(false);
    }
    public void UnMuteMusic()
    {
        PlayerPrefs.SetInt("Mute", 0);
        muteBtn.SetActive(false);
        musicBtn.SetActive(true);
        bgm.SetActive(true);
        // Called by hand: Unity runs Start only once per component, and it has run by now.
        bgm.GetComponent<MusicManager>().Start();
    }

    /// <summary>
    /// Enters the level-select chain. Operating, Advanced and the two Back methods each swap
    /// exactly two panels.
    /// </summary>
    public void PlayButton()
    {
        homePanel.SetActive(false);
        parkingMenu.SetActive(true);
    }

    public void Operating()
    {
        parkingMenu.SetActive(false);
        operatingMenu.SetActive(true);

    }

    public void Advanced()
    {

        operatingMenu.SetActive(false);
        advancedMenu.SetActive(true);

    }

    public void BackToOperating()
    {
        advancedMenu.SetActive(false);
        operatingMenu.SetActive(true);
    }
    
    public void BackToParking()
    {
        operatingMenu.SetActive(false);
        parkingMenu.SetActive(true);
    }

    public void ShopButton()
    {
        homePanel.SetActive(false);
        shopPanel.SetActive(true);
    }

    public void ControlButton()
    {
          homePanel.SetActive(false);
         controlPanel.SetActive(true);
    }
    public void CreditsButton()
    {
         homePanel.SetActive(false);
          creditPanel.SetActive(true);
    }

    public void HelpButton()
    {
        homePanel.SetActive(false);
        helpPanel.SetActive(true);
    }

    /// <summary>
    /// Unlike ShopButton, this can be called from any panel, so it hides all of them, the level
    /// menus included, before showing the shop.
    /// </summary>
    public void JumpToShop()
    {
        operatingMenu.SetActive(false);
        parkingMenu.SetActive(false);
        advancedMenu.SetActive(false);
        controlPanel.SetActive(false);
        creditPanel.SetActive(false);
        helpPanel.SetActive(false);
        homePanel.SetActive(false);
        shopPanel.SetActive(true);
    }
    public void HomeButton()
    {
        operatingMenu.SetActive(false);
        parkingMenu.SetActive(false);
        advancedMenu.SetActive(false);
        shopPanel.SetActive(false);
        controlPanel.SetActive(false);
        creditPanel.SetActive(false);
        helpPanel.SetActive(false);
        homePanel.SetActive(true);
    }
}
