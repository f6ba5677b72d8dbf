/*
 * Loads the level chosen in the menu. Start uses StoreSceneIndex if that key exists and otherwise
 * loads the scene named by StoreSceneName, asynchronously and in Single mode. The coroutine checks
 * the load once per frame until it is done, then deletes the key it used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
    public Text loadingText;
    public GameObject iosPanel;
    public GameObject androidPanel;

    // Use this for initialization
    void Awake()
    {
       
        androidPanel.SetActive(true);

    }

    void Start()
    {
        // The menu clears StoreSceneIndex before any level button sets a name, so the name path is
        // taken for level loads started from the menu.
        if (!PlayerPrefs.HasKey("StoreSceneIndex"))
        {
            StartCoroutine(LoadMyLevelName());
        }
        else
        {
            StartCoroutine(LoadMyLevelIndex());
        }
    }

    IEnumerator LoadMyLevelName()                   // Loading level by scene Name
    {

       AsyncOperation async = SceneManager.LoadSceneAsync(PlayerPrefs.GetString("StoreSceneName"), LoadSceneMode.Single);
       
        while (!async.isDone)
        {
            yield return null;
        }
        
        PlayerPrefs.DeleteKey("StoreSceneName");
    }

    IEnumerator LoadMyLevelIndex()                          // Loading Scene by Scene Index
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(PlayerPrefs.GetInt("StoreSceneIndex"), LoadSceneMode.Single);

        while (!async.isDone)
        {
            yield return null;
        }

        PlayerPrefs.DeleteKey("StoreSceneIndex");
    }
}
