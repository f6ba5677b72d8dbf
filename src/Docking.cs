/*
 * Docking marker that turns red and clears dock while a blocking collider stays in its trigger,
 * and turns green and sets dock when that collider leaves. The blocking tag is Area when
 * packInsideTheContainer is set, and Pack otherwise. Start attaches a TargetIndicator that points
 * at the target camera and places a spawned SpotIndicator icon.
 */
using _1EasyParking.Scripts;
using UnityEngine;

public class Docking : MonoBehaviour
{
	public Material mat_green;

	public Material mat_red;

	public bool dock;

	public bool packInsideTheContainer;

	private GameObject icon;

	private ParkingManager parkingManager;

	private void Start()
	{
		parkingManager = Object.FindObjectOfType<ParkingManager>();
		base.transform.gameObject.AddComponent<TargetIndicator>();
		icon = Object.Instantiate(Resources.Load("SpotIndicator")) as GameObject;
		// The icon sits under an empty holder child rather than directly under this object.
		GameObject iconHolder = new GameObject();
		iconHolder.transform.SetParent(base.transform);
		icon.transform.SetParent(iconHolder.transform);
		base.transform.GetComponent<TargetIndicator>().iconLocation = icon.transform;
		base.transform.GetComponent<TargetIndicator>().target = parkingManager.targetCamera.transform;
	}

	private void OnTriggerStay(Collider container)
	{
		if (packInsideTheContainer)
		{
			if (container.tag == "Area")
			{
				GetComponent<Renderer>().material = mat_red;
				dock = false;
			}
		}
		else if (container.tag == "Pack")
		{
			GetComponent<Renderer>().material = mat_red;
			dock = false;
		}
	}

	private void OnTriggerExit(Collider container)
	{
		if (packInsideTheContainer)
		{
			if (container.tag == "Area")
			{
				GetComponent<Renderer>().material = mat_green;
				dock = true;
			}
		}
		else if (container.tag == "Pack")
		{
			GetComponent<Renderer>().material = mat_green;
			dock = true;
		}
	}

	/// <summary>
	/// Shows the marker mesh only while the parent car is not under player control. It also clears
	/// dock whenever the renderer's material compares equal to mat_red.
	/// </summary>
	private void Update()
	{
		if (GetComponentInParent<RCC_CarControllerV3>())
		{
			if (GetComponentInParent<RCC_CarControllerV3>().canControl)
			{
				GetComponent<MeshRenderer>().enabled = false;
			}
			else
			{
				GetComponent<MeshRenderer>().enabled = true;
			}
		}
		if (GetComponent<Renderer>().material == mat_red)
		{
			dock = false;
		}
	}
}
