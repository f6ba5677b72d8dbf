/*
 * Docks a Container-tagged body that touches this object while the linked Docking marker reports
 * dock. With loadOn, the container's own ConfigurableJoint is connected to this object's parent
 * Rigidbody, fully locked, and the container is reparented beside this object; without loadOn, the
 * container is made kinematic. In both cases its fourth child and the marker are hidden. The first
 * dock per instance runs CallOnce, which plays the container's sound and then, unless moreToLoad
 * holds it back, adds a coin, refreshes the coin text and asks ParkingManager to check completion.
 */
using _1EasyParking.Scripts;
using UnityEngine;

public class ContainerDocked : MonoBehaviour
{
	public GameObject docking;

	private ParkingManager parkingManager;

	private MySceneManager sceneManager;

	private AudioSource dockedSound;

	private ConfigurableJoint containerJoint;

	public bool loadOn;

	public bool moreToLoad;

	/// <summary>
	/// Shared by every ContainerDocked instance of one attempt; it counts from 0 again when a new
	/// ParkingManager, a new load of the level, docks its first container.
	/// </summary>
	private static int loadedCount;

	/// <summary>
	/// Compared by reference in CallOnce with the current ParkingManager to decide whether
	/// loadedCount must restart.
	/// </summary>
	private static ParkingManager countedFor;

	/// <summary>
	/// Cleared by the first CallOnce. Later contacts still rerun the joint, parent and hiding
	/// steps; only scoring is gated.
	/// </summary>
	private bool once = true;

	private void Start()
	{
		parkingManager = Object.FindObjectOfType<ParkingManager>();
		sceneManager = Object.FindObjectOfType<MySceneManager>();
	}

	private void OnCollisionEnter(Collision pack)
	{
		if (pack.collider.tag == "Container" && docking.GetComponent<Docking>().dock)
		{
			if (loadOn)
			{
				containerJoint = pack.transform.GetComponent<ConfigurableJoint>();
				containerJoint.connectedBody = base.transform.GetComponentInParent<Rigidbody>();
				pack.transform.GetComponentInParent<Rigidbody>().mass = 100f;
				pack.transform.parent = base.transform.parent;
				LimitJoints();
				// GetChild(3) needs the container to have at least four children.
				pack.transform.GetChild(3).gameObject.SetActive(value: false);
				docking.SetActive(value: false);
				dockedSound = pack.transform.GetComponent<AudioSource>();
				if (once)
				{
					CallOnce();
				}
			}
			else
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
	}

	/// <summary>
	/// Repeats the Enter handling on each physics step of contact, so a container that is already
	/// touching when dock becomes true still docks.
	/// </summary>
	private void OnCollisionStay(Collision pack)
	{
		if (pack.collider.tag == "Container" && docking.GetComponent<Docking>().dock)
		{
			if (loadOn)
			{
				containerJoint = pack.transform.GetComponent<ConfigurableJoint>();
				containerJoint.connectedBody = base.transform.GetComponentInParent<Rigidbody>();
				pack.transform.GetComponentInParent<Rigidbody>().mass = 100f;
				pack.transform.parent = base.transform.parent;
				LimitJoints();
				pack.transform.GetChild(3).gameObject.SetActive(value: false);
				docking.SetActive(value: false);
				dockedSound = pack.transform.GetComponent<AudioSource>();
				if (once)
				{
					CallOnce();
				}
			}
			else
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
	}

	private void LimitJoints()
	{
		containerJoint.xMotion = ConfigurableJointMotion.Locked;
		containerJoint.yMotion = ConfigurableJointMotion.Locked;
		containerJoint.zMotion = ConfigurableJointMotion.Locked;
		containerJoint.angularXMotion = ConfigurableJointMotion.Locked;
		containerJoint.angularYMotion = ConfigurableJointMotion.Locked;
		containerJoint.angularZMotion = ConfigurableJointMotion.Locked;
	}

	private void CallOnce()
	{
		once = false;
		// Example: on the first dock after a reload, countedFor still holds the earlier manager,
		// so loadedCount restarts at 0 and this dock makes it 1.
		if (countedFor != parkingManager)
		{
			countedFor = parkingManager;
			loadedCount = 0;
		}
		if (moreToLoad)
		{
			loadedCount++;
			dockedSound.Play();
			// With moreToLoad, points come only on the third docked container across all
			// instances of the attempt, e.g. counts 1 and 2 score nothing.
			if (loadedCount == 3)
			{
				parkingManager.collectedCoin++;
				sceneManager.collectedCoinText.text = parkingManager.collectedCoin.ToString();
				parkingManager.CheckDockCompleted();
			}
		}
		else
		{
			dockedSound.Play();
			parkingManager.collectedCoin++;
			sceneManager.collectedCoinText.text = parkingManager.collectedCoin.ToString();
			parkingManager.CheckDockCompleted();
		}
	}
}
