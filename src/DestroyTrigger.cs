/*
 * Destroys AI-tagged objects that reach it: the object itself on a collision, or the entering
 * collider's parent on a trigger.
 */
using UnityEngine;

public class DestroyTrigger : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnCollisionEnter(Collision col)
	{
		if (col.collider.tag == "AI")
		{
			Object.Destroy(col.gameObject);
		}
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.tag == "AI" && col.transform.parent.gameObject)
		{
			Object.Destroy(col.transform.parent.gameObject);
		}
	}
}
