/*
 * A child trigger that works with its parent's collider. A Vehicle or Rod entering makes the
 * parent collider solid, and leaving turns it back into a trigger. When the parent has no
 * collider, a vehicle that stays inside is passed on each physics step to GetTrigger on the
 * ParkingManager found on this object or above it.
 */
using UnityEngine.UI;
using UnityEngine;

public class ChildTrigger : MonoBehaviour
{
    

    void OnTriggerStay(Collider col)
    {
        if (col.tag == "Vehicle")
        {
            if (!transform.parent.gameObject.GetComponent<Collider>())
            {
                GetComponentInParent<ParkingManager>().GetTrigger(col);
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Vehicle" || col.tag == "Rod")
        {
            if (transform.parent.gameObject.GetComponent<Collider>())
            {
              transform.parent.gameObject.GetComponent<Collider>().isTrigger = false;
            }
        }   
    }

     void OnTriggerExit(Collider col)
    {
        if (col.tag == "Vehicle" || col.tag == "Rod")
        {
            if (transform.parent.gameObject.GetComponent<Collider>())
            {
               transform.parent.gameObject.GetComponent<Collider>().isTrigger = true;
            }
        }   
    }
}
