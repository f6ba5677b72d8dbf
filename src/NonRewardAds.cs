/*
 * Wires a button that restarts the current scene and shows a Unity Ads placement first when ads
 * apply. In Start, if IAPManager has not removed ads and the build index is above 3, clicks go to
 * ShowAd and Monetization is initialized. Otherwise clicks restart directly. ShowAd restarts at
 * once when the placement is not ready, and otherwise restarts from the finish callback.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Monetization;

[RequireComponent(typeof(Button))]
public class NonRewardAds : MonoBehaviour
{

    Button adButton;
    MySceneManager sceneManager;

    public string placementId = "video";
    int sceneIndexNum;

    private string gameId = "YOUR_UNITY_GAME_ID";
    IAPManager iapValue;
    bool testMode = false;

    void Awake()
    {
        iapValue = GameObject.Find ("IAP Listener").GetComponent<IAPManager>();
        sceneManager = FindObjectOfType<MySceneManager>();
        sceneIndexNum = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
    }

    void Start()
    {
        // Scenes with build index 0 to 3 always get the direct restart, whatever removeAds says.
        if (!iapValue.removeAds && (sceneIndexNum > 3))
        {
        adButton = GetComponent<Button>();
        if (adButton)
            adButton.onClick.AddListener(ShowAd);

        if (Monetization.isSupported)
        {
            Monetization.Initialize(gameId, testMode);
        }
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
        // Check if Unity Ad is ready
        if (!Monetization.IsReady(placementId))
        {
            ShowRestartScene();
            return;
        } else
        {
            ShowAdCallbacks options = new ShowAdCallbacks();
            options.finishCallback = HandleShowResult;
            ShowAdPlacementContent ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent; 
            ad.Show(options);   
        }
    }

    /// <summary>
    /// Only Finished and Skipped restart; any other result leaves the scene as it is.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
           sceneManager.RestartScene();     
        }
        else if (result == ShowResult.Skipped)
        {
            sceneManager.RestartScene();     
        }
    }
}
