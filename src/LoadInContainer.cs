/*
 * Marker that turns red and clears dock while a Barrel-tagged collider stays in its trigger, and
 * turns green and sets dock when it leaves.
 */
using UnityEngine;

public class LoadInContainer : MonoBehaviour
{
	public Material mat_green;

	public Material mat_red;

	public bool dock;

	private void OnTriggerStay(Collider container)
	{
		if (container.tag == "Barrel")
		{
			GetComponent<Renderer>().material = mat_red;
			dock = false;
		}
	}

	private void OnTriggerExit(Collider container)
	{
		if (container.tag == "Barrel")
		{
			GetComponent<Renderer>().material = mat_green;
			dock = true;
		}
	}
}
