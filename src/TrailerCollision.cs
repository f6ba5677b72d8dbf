/*
 * Gates the main hydraulic's lowering by contact with the rod. A Rod hit while the rod is going
 * down and the scene's Docking marker is not clear stops it. Leaving a Rod contact, or ending any
 * contact while the rod is not going down, allows it again. MountContainer also toggles
 * releaseContainer.
 */
using _1EasyParking.Scripts;
using UnityEngine;

public class TrailerCollision : MonoBehaviour
{
	private HydraulicLimit hydraulicMain;

	private Docking docking;

	public SpriteTouchPanelV rodMove;

	public bool releaseContainer;

	public static int loadedObjs;

	public GameObject highLightObj;

	private void Start()
	{
		hydraulicMain = Object.FindObjectOfType<HydraulicLimit>();
		releaseContainer = true;
		docking = Object.FindObjectOfType<Docking>();
	}

	private void OnCollisionEnter(Collision trailer)
	{
		if (trailer.collider.tag == "Rod" && rodMove.rodGoingDown && !docking.dock && hydraulicMain)
		{
			hydraulicMain.mainDown = false;
		}
	}

	private void OnCollisionExit(Collision container)
	{
		if ((container.collider.tag == "Rod" || !rodMove.rodGoingDown) && hydraulicMain)
		{
			hydraulicMain.mainDown = true;
		}
	}
}
