/*
 * Reacts to a load touching this object. A CarTray that arrives while Docking reports dock is made
 * kinematic, has its fourth child hidden and hides the docking object. On the first docking it
 * plays the tray's sound, adds one collected coin, updates the coin text and asks ParkingManager
 * to check completion. A PackTray instead shows notACar for 1.2 seconds.
 */
using UnityEngine.UI;
using UnityEngine;

public class CarDocked : MonoBehaviour
{

    public GameObject docking;
    ParkingManager parkingManager;
    MySceneManager sceneManager;
    AudioSource dockedSound;
    bool once = true;
    public bool loadMore;
    static int countLoading;
    public GameObject notACar;
    // Start is called before the first frame update
    void Start()
    {
        parkingManager = FindObjectOfType<ParkingManager>();
        sceneManager = FindObjectOfType<MySceneManager>();
    }

    void OnCollisionEnter(Collision pack)
    {
        if (pack.collider.tag == "CarTray")
        {
            if (docking.GetComponent<Docking>().dock)
            {
                pack.transform.GetComponent<Rigidbody>().isKinematic = true;
                pack.transform.GetChild(3).gameObject.SetActive(false);
                docking.SetActive(false);
                dockedSound = pack.transform.GetComponent<AudioSource>();
                // once belongs to this component, so a later docking on this same object counts no
                // further coin.
                if (once)
                {
                    CallOnce();
                }
            }

        } 
        if (pack.collider.tag == "PackTray")
       {
           notACar.SetActive(true);
           Invoke ("HideAnimationUI", 1.2f);
       }
    }

    void HideAnimationUI()
    {
        notACar.SetActive(false);
    }

    void CallOnce()
    {
        once = false;
        dockedSound.Play();
        parkingManager.collectedCoin ++;
        sceneManager.collectedCoinText.text = parkingManager.collectedCoin.ToString();
        parkingManager.CheckDockCompleted();
    }



}
