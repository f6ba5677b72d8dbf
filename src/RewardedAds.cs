/*
 * Drives a rewarded-video button that grants one life. Each frame the button is interactable only
 * while the rewardedVideo placement is ready. A fully watched ad calls MySceneManager.OneLife and
 * logs Ad_Rewarded, and after that justOnce stops the per-frame updates, leaving the button in its
 * last state.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Monetization;
using Facebook.Unity;

[RequireComponent(typeof(Button))]
public class RewardedAds : MonoBehaviour
{

    Button adButton;
    MySceneManager sceneManager;

    public string placementId = "rewardedVideo";
    bool testMode = true;

    string gameId = "YOUR_UNITY_GAME_ID";

    bool justOnce;

    void Awake()
    {
       
    }

    void Start()
    {
        adButton = GetComponent<Button>();
        if (adButton)
            adButton.onClick.AddListener(ShowAd);

        if (Monetization.isSupported)
        {
            Monetization.Initialize(gameId, testMode);
        }

        sceneManager = FindObjectOfType<MySceneManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (adButton && !justOnce)
        {
            adButton.interactable = Monetization.IsReady(placementId);
        }

    }

    void ShowAd()
    {
       ShowAdCallbacks options = new ShowAdCallbacks();
            options.finishCallback = HandleShowResult;
            ShowAdPlacementContent ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent; 
            ad.Show(options);  
    }

    /// <summary>
    /// A skipped or failed ad grants nothing and leaves justOnce false, so the button keeps
    /// following readiness.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            sceneManager.OneLife();   
            LogRewardedEvent();
            justOnce = true;
        }
   
    }

    public void LogRewardedEvent()
	{
		string eventString = "Ad_Rewarded";

        FB.LogAppEvent(eventString);
	}
}
