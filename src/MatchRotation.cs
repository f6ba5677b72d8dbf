/*
 * Each physics step sets this object's local rotation to a pure yaw equal to the steerAngle of the
 * WheelCollider on wheel.
 */
using UnityEngine;

public class MatchRotation : MonoBehaviour{


	public Transform wheel;
	
	// Use this for initialization
	void Start () {
		
	}

	void FixedUpdate(){
		float ang=this.wheel.GetComponent<WheelCollider>().steerAngle;
		Quaternion rot=Quaternion.Euler(0f,ang,0f);
		this.transform.localRotation=rot;
	}
}
