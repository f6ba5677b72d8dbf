/*
 * Tracks three one-time purchases and a coin pack. For each purchase it keeps a PrefCrypt flag, a
 * matching public bool and the interactable state of a buy button in step. Awake restores the
 * flags into the bools and buttons. The success methods set them and log an analytics event, the
 * failure methods clear them, and OnPurchaseCompleted maps a store product id onto the same
 * changes. Coins are added to a plain PlayerPrefs total, and the shown label is refreshed through
 * MySceneManager when one exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Facebook.Unity;

public class IAPManager : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the remove-ads button, 1 is unlock-all and 2 is the golden truck. The checks only
    /// test for an empty array, so a non-empty array needs all three entries.
    /// </summary>
    public Button[] buyButtons;
    [HideInInspector]
    public bool goldenLive;
    [HideInInspector]
    public bool unlockLevels;
    [HideInInspector]
    public bool removeAds;

    MySceneManager sceneManager;

    void Awake()
    {     
        sceneManager = FindObjectOfType<MySceneManager>();
        // Restored in Awake, before any Start, as ParkingManager reads goldenLive in its Awake.
        RestorePurchases();
    }

    void RestorePurchases()
    {
        // The BuyLevels key backs removeAds, not level unlocking; BuyUnlockAll backs unlockLevels.
        if(PrefCrypt.GetBool("BuyLevels"))
        {
            if(buyButtons.Length > 0)
            {
                buyButtons[0].interactable = false;
            }          
            removeAds = true;
        }
              
        if(PrefCrypt.GetBool("BuyUnlockAll"))
        {
            if (buyButtons.Length > 0)
            {
                buyButtons[1].interactable = false;
            }
            unlockLevels = true;
        }

        if (PrefCrypt.GetBool("BuyGoldenTruck"))
        {
            if (buyButtons.Length > 0)
            {
                buyButtons[2].interactable = false;
            }
            goldenLive = true;
        }
    }

    public void OnRemoveAds()
    {
        PrefCrypt.SetBool("BuyLevels", true);

        if (buyButtons.Length > 0)
        {
            buyButtons[0].interactable = false;
        }           
        removeAds = true;

        LogNoAdsBought();
    }

    /// <summary>
    /// A failure also writes the stored flag as false, so a failed attempt undoes an earlier
    /// success for this item.
    /// </summary>
    public void OnRemoveAdsFailed()
    {
        PrefCrypt.SetBool("BuyLevels", false);

        if (buyButtons.Length > 0)
        {
            buyButtons[0].interactable = true;
        }
        removeAds = false;
    }

    public void UnlockAllLevels()
    {
        PrefCrypt.SetBool("BuyUnlockAll", true);

        if (buyButtons.Length > 0)
        {
            buyButtons[1].interactable = false;
        }        
        unlockLevels = true;

        LogUnlockLevels();
    }

    public void UnlockAllLevelsFailed()
    {
        PrefCrypt.SetBool("BuyUnlockAll", false);

        if (buyButtons.Length > 0)
        {
            buyButtons[1].interactable = true;
        }
        unlockLevels = false;
    }

    public void BuyGoldenSuccess()
    {
        PrefCrypt.SetBool("BuyGoldenTruck", true);

        if (buyButtons.Length > 0)
        {
            buyButtons[2].interactable = false;
        }        
        goldenLive = true;

        LogBoughtTruck();
    }

    public void BuyGoldenFailed()
    {
        PrefCrypt.SetBool("BuyGoldenTruck", false);

        if (buyButtons.Length > 0)
        {
            buyButtons[2].interactable = true;
        }
        goldenLive = false;
    }

    public void BuyCoins()
    {
        // A missing key reads as 0, so the first purchase sets the total to 60000; a total of 1500
        // becomes 61500.
        int tempTotalValue = PlayerPrefs.GetInt("StoreTotalValue");
        tempTotalValue += 60000;
        PlayerPrefs.SetInt("StoreTotalValue", tempTotalValue);

        // sceneManager is null when no MySceneManager was found during Awake.
        if (sceneManager)
        {
            sceneManager.steerValueText.text = PlayerPrefs.GetInt("StoreTotalValue").ToString();
        }
    }

    public void BuyCoinFailed()
    {
    }

    void Update()
    {
        // Escape, which is also the Android back button, quits the application.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void OnPurchaseCompleted(Product product)
    {
        // Products without a receipt are ignored. These branches repeat the success methods' state
        // changes but send no analytics event.
        if (product != null && product.hasReceipt)
        {
            switch (product.definition.id)
            {
                case "com.renvitra.supertruck_city.levels":
                    PrefCrypt.SetBool("BuyLevels", true);

                    if (buyButtons.Length > 0)
                    {
                        buyButtons[0].interactable = false;
                    }                      
                    removeAds = true;
                    break;

                case "com.renvitra.supertruck_city.unlock":
                    PrefCrypt.SetBool("BuyUnlockAll", true);

                    if (buyButtons.Length > 0)
                    {
                        buyButtons[1].interactable = false;
                    }
                    unlockLevels = true;
                    break;

                case "com.renvitra.supertruck_city.goldentruck":
                    PrefCrypt.SetBool("BuyGoldenTruck", true);

                    if (buyButtons.Length > 0)
                    {
                        buyButtons[2].interactable = false;
                    }
                    goldenLive = true;
                    break;

                case "com.renvitra.supertruck_city.60000coins":
                    int tempTotalValue = PlayerPrefs.GetInt("StoreTotalValue");
                    tempTotalValue += 60000;
                    PlayerPrefs.SetInt("StoreTotalValue", tempTotalValue);

                    if (sceneManager)
                    {
                        sceneManager.steerValueText.text = PlayerPrefs.GetInt("StoreTotalValue").ToString();
                    }

                    break;

                default:
                    // An unknown id only prints a message and changes nothing.
                    print("Sorry this product not defined : (");
                    break;
            }
        }
    }

    public void LogBoughtTruck()
    {
        // Each Log method sends one named app event, with no parameters, through the Facebook
        // SDK's FB.LogAppEvent.
        string logEvent = "Bought_Truck";
        FB.LogAppEvent(logEvent);
    }
    public void LogUnlockLevels()
    {
        string logEvent = "Bought_Unlock_Levels";
        FB.LogAppEvent(logEvent);
    }

    public void LogNoAdsBought()
    {
        string logEvent = "Bought_No_Ads";
        FB.LogAppEvent(logEvent);
    }
}
