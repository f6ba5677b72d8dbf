/*
 * Update has an empty body, so this component does nothing each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreValues : MonoBehaviour
{
    [HideInInspector]

    void Update()
	{
		
	}
}
