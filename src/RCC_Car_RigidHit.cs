/*
 * Forwards Wall or AI hits to the scene's car controller, retagging the hit object as Wall first.
 */
using UnityEngine;

public class RCC_Car_RigidHit : MonoBehaviour
{
	private void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Wall" || collision.gameObject.tag == "AI")
		{
			collision.gameObject.tag = "Wall";
			Object.FindObjectOfType<RCC_CarControllerV3>().OnCollisionEnter(collision);
		}
	}
}
