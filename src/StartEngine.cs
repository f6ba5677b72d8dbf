/*
 * Gives control back to the parent car when a Rod-tagged collider leaves this trigger, but only
 * after a TrailerCollision has been found under that car.
 */
using UnityEngine;

public class StartEngine : MonoBehaviour
{
	private bool docked;

	private void Start()
	{
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "Rod" && docked)
		{
			base.transform.GetComponentInParent<RCC_CarControllerV3>().canControl = true;
		}
	}

	private void Update()
	{
		if (base.transform.GetComponentInParent<RCC_CarControllerV3>().GetComponentInChildren<TrailerCollision>())
		{
			docked = true;
		}
	}
}
