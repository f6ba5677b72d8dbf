/*
 * Shows a daily reward offer at most once a day. Awake reads the saved PlayDate. If a full day has
 * passed, it saves the current time and resets ExtraLives to 0; otherwise it hides this object.
 * Start also hides it once the golden truck was bought. GotoSpinnerScene saves the current scene
 * index and the claim time, loads the spinner scene and logs a Facebook app event.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DailyReward : MonoBehaviour
{
    private System.DateTime newDate;
    private string newStringDate;

    private void Awake()
    {
        // With no PlayDate saved yet, the offer stays shown and nothing is saved until
        // GotoSpinnerScene runs.
        if (PlayerPrefs.HasKey("PlayDate"))
        {
            var stringDate = PlayerPrefs.GetString("PlayDate");
            // The date is written and parsed in the invariant culture, so a change of device
            // language or region still reads it.
            System.DateTime oldDate = System.Convert.ToDateTime(stringDate, System.Globalization.CultureInfo.InvariantCulture);
            newDate = System.DateTime.Now;
            System.TimeSpan difference = newDate.Subtract(oldDate);
            // Days counts whole days only. 23 hours after the last claim gives 0 and hides the
            // offer; 25 hours gives 1 and shows it.
            if (difference.Days >= 1)
            {
                newStringDate = System.Convert.ToString(newDate, System.Globalization.CultureInfo.InvariantCulture);
                PlayerPrefs.SetString("PlayDate", newStringDate);
                PlayerPrefs.SetInt("ExtraLives", 0);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        if (PrefCrypt.GetBool("BuyGoldenTruck"))
        {
            gameObject.SetActive(false);
        }
    }

    public void GotoSpinnerScene()
    {
        int sceneIndex = SceneManager.GetActiveScene().buildIndex;
        PlayerPrefs.SetInt("StoreSceneIndex", sceneIndex);
        newDate = System.DateTime.Now;
        newStringDate = System.Convert.ToString(newDate, System.Globalization.CultureInfo.InvariantCulture);
        PlayerPrefs.SetString("PlayDate", newStringDate);
        SceneManager.LoadScene("SpinnerScene");
        LogDailyRewardedEvent();
    }

    public void LogDailyRewardedEvent()
    {       
        string EVENT_NAME = "Daily_Rewarded";
        FB.LogAppEvent(
            EVENT_NAME
        );
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
