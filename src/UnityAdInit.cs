/*
 * In Awake, initializes Unity Ads Monetization with testMode on, only when the platform supports
 * it and it is not already initialized.
 */
using UnityEngine;
using UnityEngine.Monetization;

public class UnityAdInit : MonoBehaviour
{
    bool testMode = true;
    private string gameId = "YOUR_UNITY_GAME_ID";

    void Awake()
    {
        
        if (Monetization.isSupported)
        {
            if (!Monetization.isInitialized)
            {
                Monetization.Initialize(gameId, testMode);
            }
        }

    }
}
