/*
 * Couples and uncouples a free-standing Rigidbody from the main body as this object touches
 * things. Touching anything tagged Dock cuts the free stand's ConfigurableJoint loose. Touching
 * anything else, or leaving any contact, reattaches it to mainBody with no constraints.
 */
using UnityEngine;

public class FixHydraulicLift : MonoBehaviour
{
	public Rigidbody mainBody;

	public Rigidbody freeStand;

	public Rigidbody erector;

	private void Start()
	{
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.transform.tag == "Dock")
		{
			freeStand.GetComponent<ConfigurableJoint>().connectedBody = null;
			// Assigning constraints replaces every flag, so only Z position is frozen and rotation
			// stays free.
			freeStand.constraints = RigidbodyConstraints.FreezePositionZ;
		}
		else
		{
			freeStand.constraints = RigidbodyConstraints.None;
			freeStand.GetComponent<ConfigurableJoint>().connectedBody = mainBody;
		}
	}

	private void OnCollisionExit(Collision collision)
	{
		if (collision.transform.tag == "Dock")
		{
			freeStand.constraints = RigidbodyConstraints.None;
			freeStand.GetComponent<ConfigurableJoint>().connectedBody = mainBody;
			freeStand.collisionDetectionMode = CollisionDetectionMode.Continuous;
			freeStand.collisionDetectionMode = CollisionDetectionMode.Discrete;
		}
		else
		{
			freeStand.constraints = RigidbodyConstraints.None;
			freeStand.GetComponent<ConfigurableJoint>().connectedBody = mainBody;
			freeStand.collisionDetectionMode = CollisionDetectionMode.Continuous;
			freeStand.collisionDetectionMode = CollisionDetectionMode.Discrete;
		}
	}

	private void Update()
	{
	}
}
