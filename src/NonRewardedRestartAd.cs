/*
 * Wires a restart button that may first show the PersonalizedAd placement and logs the outcome as
 * Facebook app events. Monetization is initialized in Awake when supported, and again in Start for
 * scenes that get ads. Clicks then go to ShowAd, which restarts from the finish callback on
 * Finished or Skipped and logs Ad_Restart. Scenes where ads are removed, or whose index is too
 * low, restart directly with no logging.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Monetization;
using Facebook.Unity;

public partial class NonRewardedRestartAd : MonoBehaviour
{

    Button adButton;
    MySceneManager sceneManager;

    /// <summary>
    /// This field is public, so each button can set its placement in the Inspector.
    /// </summary>
    public string placementId = "PersonalizedAd";
    int sceneIndexNum;
    bool testMode = false;
    string gameId = "YOUR_UNITY_GAME_ID";
    IAPManager iapValue;

    void Awake()
    {
        iapValue = GameObject.Find ("IAP Listener").GetComponent<IAPManager>();
        sceneManager = FindObjectOfType<MySceneManager>();
        sceneIndexNum = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
        if (Monetization.isSupported)
        {
            Monetization.Initialize(gameId, testMode);
        }

    }

    void Start()
    {
       // Like the other ad buttons, this gate uses removeAds, and needs a build index above 4.
       if (!iapValue.removeAds && (sceneIndexNum > 4))
       {
        if (Monetization.isSupported)
        {
            Monetization.Initialize(gameId, testMode);
        }
        

        adButton = GetComponent<Button>();
        if (adButton)
            adButton.onClick.AddListener(ShowAd);
       }

       else
        {
             adButton = GetComponent<Button>();
        if (adButton)
            adButton.onClick.AddListener(ShowRestartScene);
        }
    }

    void ShowRestartScene()
    {
        sceneManager.RestartScene();
    }

    void ShowAd()
    {
        if (Monetization.IsReady(placementId))
        {
            ShowAdCallbacks options = new ShowAdCallbacks();
            options.finishCallback = HandleShowResult;
            ShowAdPlacementContent ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;
            ad.Show(options);
        }
        else
        {
            // With no ad ready the restart still happens, and the miss is logged.
            ShowRestartScene();
            LogRestartAdFailed();
        }
    }

    /// <summary>
    /// On Failed or any other result there is neither a restart nor a log, so the player stays on
    /// this screen.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
           sceneManager.RestartScene();   
           LogRestartAdEvent();
        }
        else if (result == ShowResult.Skipped)
        {
            sceneManager.RestartScene();   
             LogRestartAdEvent();
        }
    }

    public void LogRestartAdEvent()
	{
		string eventString = "Ad_Restart";

        FB.LogAppEvent(eventString);
	}

    public void LogRestartAdFailed()
	{
		string eventString = "Ad_Restart_Failed";

        FB.LogAppEvent(eventString);
	}

    /// <summary>
    /// It is public so it can be hooked to an event from outside; it only logs A_Promo.
    /// </summary>
    public void LogPromoTruck()
	{
		string eventString = "A_Promo";

        FB.LogAppEvent(eventString);
	}
}
