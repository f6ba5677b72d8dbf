/*
 * Tracks whether a Container-tagged collider is inside this trigger; GirderCheck reads it through
 * rightTouched.
 */
using UnityEngine;

public class RightGirder : MonoBehaviour
{
	[HideInInspector]
	public bool rightTouched;

	private void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "Container")
		{
			rightTouched = true;
		}
	}

	private void OnTriggerExit(Collider collider)
	{
		if (collider.tag == "Container")
		{
			rightTouched = false;
		}
	}
}
