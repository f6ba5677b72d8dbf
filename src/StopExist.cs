/*
 * While anything stays in this trigger, the parent's BarryGateController is enabled and crossed is
 * false. On exit the parent's box collider turns solid, crossed is set, and the controller is
 * disabled one second later.
 */
using UnityEngine;

public class StopExist : MonoBehaviour
{
	public bool crossed;

	private void Start()
	{
		crossed = true;
	}

	private void OnTriggerExit(Collider col)
	{
		base.transform.parent.GetComponent<BoxCollider>().isTrigger = false;
		crossed = true;
		Invoke("Delay", 1f);
	}

	private void Delay()
	{
		base.transform.parent.GetComponent<BarryGateController>().enabled = false;
	}

	private void OnTriggerStay(Collider other)
	{
		base.transform.parent.GetComponent<BarryGateController>().enabled = true;
		crossed = false;
	}
}
