using UnityEngine;

public class RearWheelControl : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		
	}
}
