/*
 * Spins a coin at 30 degrees per second around its local Z. When a collider tagged Vehicle enters
 * it, it adds one to ParkingManager.collectedCoin, shows the new count, plays the parent's sound
 * and deactivates the coin, so each coin counts once.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotateCoin : MonoBehaviour
{
    ParkingManager parkManager;
    MySceneManager sceneManager;
    AudioSource coinCollected;
    /// <summary>
    /// Needs a ParkingManager and a MySceneManager in the scene and an AudioSource on the parent.
    /// Because the sound plays on the parent, it keeps playing after this coin is deactivated.
    /// </summary>
    void Start()
    {
        parkManager = FindObjectOfType<ParkingManager>();
        sceneManager = FindObjectOfType<MySceneManager>();
        coinCollected = this.transform.parent.GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider Vehicle)
    {
        if(Vehicle.tag == "Vehicle")
        {
            parkManager.collectedCoin ++;
            sceneManager.collectedCoinText.text = parkManager.collectedCoin.ToString();
            coinCollected.Play();
            this.transform.gameObject.SetActive(false);
        }
    }

	// Update is called once per frame
	void Update ()
	{
		transform.Rotate(0, 0, 30 * Time.deltaTime);	
	}
}
