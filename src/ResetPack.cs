/*
 * Every frame, while the z angle lies strictly between 60 and 300 degrees, time is added to
 * resetTime. Once the total passes 3 seconds, the object snaps to identity rotation and the timer
 * restarts.
 */
using UnityEngine;

public class ResetPack : MonoBehaviour
{

    /// <summary>
    /// This timer is not cleared when the object rights itself, so separate tilted spells add up
    /// toward the 3 seconds.
    /// </summary>
    float resetTime = 0.0f;
	// Use this for initialization
	void Start ()
	{

	
	}

    public void ResetThisObject()
    {
        if (this.transform.eulerAngles.z < 300.0f)
        {
            if (this.transform.eulerAngles.z > 60.0f)
            {
                resetTime += Time.deltaTime;

                if (resetTime > 3.0f)
                {
                    this.transform.rotation = Quaternion.identity;

                    resetTime = 0.0f;  
                }
            }
        }
    }

    void Update()
	{
        ResetThisObject();
    }
}
