/*
 * Passes Wall or AI collisions to the car controller this object sits under.
 */
using UnityEngine;

public class TrailerHit : MonoBehaviour
{
	private void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Wall" || collision.gameObject.tag == "AI")
		{
			GetComponentInParent<RCC_CarControllerV3>().OnCollisionEnter(collision);
		}
	}
}
