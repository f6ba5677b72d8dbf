using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Initializes the Facebook SDK once and records an app activation on each Awake.
/// </summary>
public class FaceBookInit : MonoBehaviour
{
    void Awake()
    {
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        // Pauses game time while Facebook UI hides the game and resumes it when shown.
        Time.timeScale = (!isGameShown) ? 0 : 1;
    }
}
