/*
 * Sets mounted while a Vehicle-tagged collider is in this trigger. While that vehicle is not under
 * player control, it also lightens it: the parent body to 500, children 2 and 3 to 10. On exit the
 * masses return to 2000 and 50 regardless of control state.
 */
using UnityEngine;

public class ReduceMass : MonoBehaviour
{
	public bool mounted;

	private void Start()
	{
	}

	private void OnTriggerStay(Collider other)
	{
		if (other.tag == "Vehicle" && !other.transform.parent.GetComponent<RCC_CarControllerV3>().canControl)
		{
			other.transform.parent.GetComponent<Rigidbody>().mass = 500f;
			other.transform.parent.GetChild(2).GetComponent<Rigidbody>().mass = 10f;
			other.transform.parent.GetChild(3).GetComponent<Rigidbody>().mass = 10f;
		}
		if (other.tag == "Vehicle")
		{
			mounted = true;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "Vehicle")
		{
			other.transform.parent.GetComponent<Rigidbody>().mass = 2000f;
			other.transform.parent.GetChild(2).GetComponent<Rigidbody>().mass = 50f;
			other.transform.parent.GetChild(3).GetComponent<Rigidbody>().mass = 50f;
		}
		if (other.tag == "Vehicle")
		{
			mounted = false;
		}
	}

	private void Update()
	{
	}
}
