/*
 * Scores a PackTray that hits this object while its Docking marker reports dock. The tray is made
 * kinematic, its fourth child and the marker are hidden, and CallOnce plays its sound, adds one
 * coin and asks for a completion check, once per instance. A CarTray hit instead shows notAPack,
 * which HideAnimationUI hides 1.2 seconds later.
 */
using _1EasyParking.Scripts;
using UnityEngine;

public class PackDocked : MonoBehaviour
{
	public GameObject docking;

	private ParkingManager parkingManager;

	private MySceneManager sceneManager;

	private AudioSource dockedSound;

	public GameObject notAPack;

	private bool once = true;

	private void Start()
	{
		parkingManager = Object.FindObjectOfType<ParkingManager>();
		sceneManager = Object.FindObjectOfType<MySceneManager>();
	}

	private void OnCollisionEnter(Collision pack)
	{
		if (pack.collider.tag == "PackTray" && docking.GetComponent<Docking>().dock)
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
		if (pack.collider.tag == "CarTray")
		{
			notAPack.SetActive(value: true);
			Invoke("HideAnimationUI", 1.2f);
		}
	}

	private void HideAnimationUI()
	{
		notAPack.SetActive(value: false);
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
