/*
 * Scores items that hit this object while their marker is clear. A SemiTray is checked against a
 * LoadInContainer marker and pinned with a new FixedJoint to the Rigidbody of the TrailerCollision
 * above this object. A Container is checked against a Docking marker and made kinematic. Both
 * cases hide the item's fourth child and the marker. CallOnce then counts the dock in the shared
 * counter, plays the sound and adds a coin to the displayed total.
 */
using _1EasyParking.Scripts;
using UnityEngine;

/// <summary>
/// Scores a SemiTray or Container docked into the container, counted across all instances of
/// one attempt.
/// </summary>
public class LoadedInContainer : MonoBehaviour
{
	public GameObject docking;

	private ParkingManager parkingManager;

	private MySceneManager sceneManager;

	private AudioSource dockedSound;

	public bool extraDock;

	private static int loadedCount;

	private static ParkingManager countedFor;

	private bool once = true;

	private void Start()
	{
		parkingManager = Object.FindObjectOfType<ParkingManager>();
		sceneManager = Object.FindObjectOfType<MySceneManager>();
	}

	private void OnCollisionEnter(Collision pack)
	{
		if (pack.collider.tag == "SemiTray" && docking.GetComponent<LoadInContainer>().dock)
		{
			pack.transform.GetChild(3).gameObject.SetActive(value: false);
			docking.SetActive(value: false);
			dockedSound = pack.transform.GetComponent<AudioSource>();
			pack.gameObject.AddComponent<FixedJoint>().connectedBody = base.GetComponentInParent<TrailerCollision>().GetComponent<Rigidbody>();
			if (once)
			{
				CallOnce();
			}
		}
		if (pack.collider.tag == "Container" && docking.GetComponent<Docking>().dock)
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
		once = false;
		// A new ParkingManager means a new load of the level, which counts from 0.
		if (countedFor != parkingManager)
		{
			countedFor = parkingManager;
			loadedCount = 0;
		}
		loadedCount++;
		dockedSound.Play();
		parkingManager.collectedCoin++;
		sceneManager.collectedCoinText.text = parkingManager.collectedCoin.ToString();
		// Example: with numCoin 4, the trailer's highlight turns on when the shared count reaches
		// 3.
		if (loadedCount == parkingManager.numCoin - 1)
		{
			base.GetComponentInParent<TrailerCollision>().highLightObj.SetActive(value: true);
		}
		// Only instances flagged extraDock ask ParkingManager to check completion; the others just
		// score.
		if (extraDock)
		{
			parkingManager.CheckDockCompleted();
		}
	}
}
