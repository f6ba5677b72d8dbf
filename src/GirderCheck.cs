/*
 * Awards a coin once a container is inside both girder triggers at the same time. Start takes the
 * left girder from child 0 and the right from child 1, and Update polls their flags. CallOnce
 * hides the bridge's second child, plays its sound, scores, asks for a completion check and
 * deactivates this object, which stops Update.
 */
using _1EasyParking.Scripts;
using UnityEngine;

public class GirderCheck : MonoBehaviour
{
	private LeftGirder lHit;

	private RightGirder rHit;

	public GameObject bridge;

	private ParkingManager parkingManager;

	private MySceneManager sceneManager;

	private bool once = true;

	private void Start()
	{
		lHit = base.transform.GetChild(0).GetComponent<LeftGirder>();
		rHit = base.transform.GetChild(1).GetComponent<RightGirder>();
		parkingManager = Object.FindObjectOfType<ParkingManager>();
		sceneManager = Object.FindObjectOfType<MySceneManager>();
		once = true;
	}

	private void CallOnce()
	{
		bridge.transform.GetChild(1).gameObject.SetActive(value: false);
		bridge.GetComponent<AudioSource>().Play();
		parkingManager.collectedCoin++;
		sceneManager.collectedCoinText.text = parkingManager.collectedCoin.ToString();
		parkingManager.CheckDockCompleted();
		once = false;
		base.transform.gameObject.SetActive(value: false);
	}

	private void Update()
	{
		if (once && lHit.leftTouched && rHit.rightTouched)
		{
			CallOnce();
		}
	}
}
