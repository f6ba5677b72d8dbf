/*
 * Sets one level button's lock state in Awake. If the IAPManager on the object named IAP Listener
 * has unlockLevels set, the button is playable. Otherwise it is playable only when the PlayerPrefs
 * key named after its first child holds 1. The sprites come from the nearest LevelMenu in the
 * parent chain.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUnlockSystem : MonoBehaviour
{
    IAPManager iapValue;

    void Awake()
    {
        iapValue = GameObject.Find("IAP Listener").GetComponent<IAPManager>();

        if (!iapValue.unlockLevels)                       // All Locked
        {
            // A missing key reads 0, so the level stays locked until 1 is stored under the child's
            // name.
            if (PlayerPrefs.GetInt(transform.GetChild(0).name) == 1)     // unlocked until "gull" button
            {
                transform.GetChild(0).GetComponent<Image>().sprite = GetComponentInParent<LevelMenu>().playSprite;
                transform.GetComponent<Button>().interactable = true;
            }
            else
            {
                transform.GetChild(0).GetComponent<Image>().sprite = GetComponentInParent<LevelMenu>().unlockSprite;
                transform.GetComponent<Button>().interactable = false;
            }
        }
        else                                                 // All Unlocked
        {
            transform.GetChild(0).GetComponent<Image>().sprite = GetComponentInParent<LevelMenu>().playSprite;
            transform.GetComponent<Button>().interactable = true;
        }
    }


    void Update()
    {

    }
}
