/*
 * Wires a next-level button that can show the NextAd placement before advancing. When ads are not
 * removed and the build index is above 3, clicks go to ShowAd and the button stays locked for 1.5
 * seconds after Start. Otherwise clicks advance directly. ShowAd advances at once and logs
 * Ad_Next_Failed when the placement is not ready, and otherwise advances and logs Ad_Next from the
 * finish callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Monetization;
using Facebook.Unity;

[RequireComponent(typeof(Button))]
public class NonRewardedNext : MonoBehaviour
{

    Button adButton;
    MySceneManager sceneManager;

    public string placementId = "NextAd";
    int sceneIndexNum;
    IAPManager iapValue;

    void Awake()
    {
        iapValue = GameObject.Find ("IAP Listener").GetComponent<IAPManager>();
        sceneManager = FindObjectOfType<MySceneManager>();
        sceneIndexNum = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
    }

    void Start()
    {
        if (!iapValue.removeAds && (sceneIndexNum > 3))
        {
            adButton = GetComponent<Button>();
        if (adButton)
            adButton.onClick.AddListener(ShowAd);     

        StartCoroutine (ShowAdWhenReady ());

        }
        else
        {
             adButton = GetComponent<Button>();
        if (adButton)
            adButton.onClick.AddListener(ShowNextScene);
        }
    }

    IEnumerator ShowAdWhenReady()
    {
        // Disabling first keeps an early tap from reaching ShowAd. WaitForSeconds runs on scaled
        // time, so with timeScale at zero the button stays locked.
        adButton.interactable = false;
        yield return new WaitForSeconds(1.5f);
        adButton.interactable = true;
    }

    void ShowNextScene()
    {
        sceneManager.NextScene();   
    }

    void ShowAd()
    {
        // Check if Unity Ad is ready
        if (Monetization.IsReady(placementId))
        {
            ShowAdCallbacks options = new ShowAdCallbacks();
            options.finishCallback = HandleShowResult;
            ShowAdPlacementContent ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent; 
            ad.Show(options);   
        } else
        {
            ShowNextScene();
            LogAdNextFailedEvent 	();
        }
    }

    /// <summary>
    /// Other results, such as Failed, neither advance nor log.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
           sceneManager.NextScene();   
           LogAdNextShownEvent();
        }
        else if (result == ShowResult.Skipped)
        {
            sceneManager.NextScene();   
             LogAdNextShownEvent();
        }
    }

    public void LogAdNextShownEvent()
	{
		string eventString = "Ad_Next";

        FB.LogAppEvent(eventString);
	}

    public void LogAdNextFailedEvent()
	{
		string eventString = "Ad_Next_Failed";

        FB.LogAppEvent(eventString);
	}
}
