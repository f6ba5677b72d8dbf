/*
 * Scores a SemiTray that hits this object while its Docking marker reports dock. The tray is made
 * kinematic, and its fourth child and the docking marker are hidden. CallOnce plays the tray's
 * sound, adds a coin, refreshes the coin text and asks ParkingManager to check completion. The
 * once flag limits scoring to the first dock per instance.
 */
using _1EasyParking.Scripts;
using UnityEngine;

public class SemiPackDocked : MonoBehaviour
{
	public GameObject docking;

	private ParkingManager parkingManager;

	private MySceneManager sceneManager;

	private AudioSource dockedSound;

	public bool moreToLoad;

	private static int loadedCount;

	public bool twoNewPack;

	private bool once = true;

	private void Start()
	{
		parkingManager = Object.FindObjectOfType<ParkingManager>();
		sceneManager = Object.FindObjectOfType<MySceneManager>();
	}

	private void OnCollisionEnter(Collision pack)
	{
		if (pack.collider.tag == "SemiTray" && docking.GetComponent<Docking>().dock)
		{
			pack.transform.GetComponent<Rigidbody>().isKinematic = true;
			pack.transform.GetChild(3).gameObject.SetActive(value: false);
			docking.SetActive(value: false);
			dockedSound = pack.transform.GetComponent<AudioSource>();
			if (once)
			{
				CallOnce();
			}
		}
	}

	private void CallOnce()
	{
		dockedSound.Play();
		parkingManager.collectedCoin++;
		sceneManager.collectedCoinText.text = parkingManager.collectedCoin.ToString();
		parkingManager.CheckDockCompleted();
		once = false;
	}
}
