/*
 * Passes any collision with a Wall-tagged collider on to the first car controller found in the
 * scene.
 */
using UnityEngine;

public class RigidHit : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.tag == "Wall")
		{
			Object.FindObjectOfType<RCC_CarControllerV3>().OnCollisionEnter(collision);
		}
	}

	private void Update()
	{
	}
}
