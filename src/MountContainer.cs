/*
 * Marker over the trailer. While an Area-tagged collider stays in its trigger, it turns red, stops
 * the main hydraulic from lowering and blocks container release; when the Area leaves, it turns
 * green and allows both again. HydraulicLimit may be absent, so it is checked before use.
 */
using _1EasyParking.Scripts;
using UnityEngine;

public class MountContainer : MonoBehaviour
{
	public Material mat_Green;

	public Material mat_Red;

	private HydraulicLimit hydraulicMain;

	private TrailerCollision trailerCol;

	private void Start()
	{
		hydraulicMain = Object.FindObjectOfType<HydraulicLimit>();
		trailerCol = Object.FindObjectOfType<TrailerCollision>();
	}

	private void OnTriggerStay(Collider container)
	{
		if (container.tag == "Area")
		{
			if (hydraulicMain)
			{
				hydraulicMain.mainDown = false;
			}
			GetComponent<Renderer>().material = mat_Red;
			trailerCol.releaseContainer = false;
		}
	}

	private void OnTriggerExit(Collider container)
	{
		if (container.tag == "Area")
		{
			if (hydraulicMain)
			{
				hydraulicMain.mainDown = true;
			}
			GetComponent<Renderer>().material = mat_Green;
			trailerCol.releaseContainer = true;
		}
	}
}
