/*
 * Tracks whether a Container-tagged collider is inside this trigger; GirderCheck polls it through
 * leftTouched.
 */
using UnityEngine;

public class LeftGirder : MonoBehaviour
{
	[HideInInspector]
	public bool leftTouched;

	private void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "Container")
		{
			leftTouched = true;
		}
	}

	private void OnTriggerExit(Collider collider)
	{
		if (collider.tag == "Container")
		{
			leftTouched = false;
		}
	}
}
