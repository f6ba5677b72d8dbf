/*
 * Offers a skip-level button that is paid for by watching the video placement. It stays active
 * when ads are not removed or the build index is below 11, and otherwise hides itself. While
 * active, it is interactable only when the placement is ready. A finished or skipped ad stores an
 * unlock flag in PlayerPrefs, advances to the next scene and logs Ad_SkipBtn.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Monetization;
using Facebook.Unity;

public class SkipNonRewardedAd : MonoBehaviour
{

    Button adButton;
    MySceneManager sceneManager;

    public string placementId = "video";

    bool testMode = true;
    string gameId = "YOUR_UNITY_GAME_ID";
    IAPManager iapValue;

    void Awake()
    {
        iapValue = GameObject.Find ("IAP Listener").GetComponent<IAPManager>();
        sceneManager = FindObjectOfType<MySceneManager>();
    }

    void Start()
    {
        // Because of the OR, scenes below index 11 keep the button even after ads are removed.
        if (!iapValue.removeAds || UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex < 11)
        {
        adButton = GetComponent<Button>();
        if (adButton)
            adButton.onClick.AddListener(ShowAd);

        if (Monetization.isSupported)
        {
            Monetization.Initialize(gameId, testMode);
        }

        } else
        {
            transform.gameObject.SetActive(false);
        }
        
    }

    void Update()
    {
        if (adButton)
        {
            adButton.interactable = Monetization.IsReady(placementId);

        } 
    }

    void SkipThisLevel()
    {
        // The key is the active scene's name plus "+1_Unlock", so a scene named Level3 writes
        // Level3+1_Unlock = 1.
        string levelString = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "+1_Unlock";
        PlayerPrefs.SetInt(levelString, 1);
        sceneManager.NextScene();
    }

    void ShowAd()
    {
        ShowAdCallbacks options = new ShowAdCallbacks();
            options.finishCallback = HandleShowResult;
            ShowAdPlacementContent ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent; 
            ad.Show(options);  
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            SkipThisLevel();   
            LogSkipNonRewardedEvent();
        }
        else if (result == ShowResult.Skipped)
        {
            SkipThisLevel();   
            LogSkipNonRewardedEvent();
        }
    }

    public void LogSkipNonRewardedEvent()
	{
		string eventString = "Ad_SkipBtn";

        FB.LogAppEvent(eventString);
	}
}
