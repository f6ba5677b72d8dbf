/*
 * Wires a button whose every path ends in MySceneManager.Menu. When ads are not removed, clicks
 * try the placement and go to the menu after it finishes or is skipped, or at once if it is not
 * ready. When ads are removed, clicks go straight to the menu. No build index condition applies
 * here.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Monetization;

[RequireComponent(typeof(Button))]
public class NonRewardAdsMenu : MonoBehaviour
{

    Button adButton;
    MySceneManager sceneManager;

    public string placementId = "video";

    private string gameId = "YOUR_UNITY_GAME_ID";
    bool testMode = false;
    IAPManager iapValue;

    void Awake()
    {
        iapValue = GameObject.Find ("IAP Listener").GetComponent<IAPManager>();
        sceneManager = FindObjectOfType<MySceneManager>();
    }

    void Start()
    {
        // removeAds is read once here, so a purchase made while this button exists does not change
        // which listener it has.
        if (!iapValue.removeAds)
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
        // This goes to the menu, not to a restart of the scene.
        sceneManager.Menu();   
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

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            sceneManager.Menu();     
        }
        else if (result == ShowResult.Skipped)
        {
            sceneManager.Menu();     
        }
    }
}
