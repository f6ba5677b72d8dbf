/*
 * Attaches a touching object tagged Home to this vehicle by locking its ConfigurableJoint to this
 * Rigidbody and making it heavier, and releases it later. OnCollisionStay re-locks the joint on
 * every contact step while canControl is true, and frees it when canControl is false.
 * OnCollisionExit starts a three-second wait that releases the load only if no further contact has
 * set inLoad again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TruckJoint : MonoBehaviour
{
    /// <summary>
    /// Holds the last joint that was locked. FreeJoints acts on this joint, whichever object caused
    /// the exit.
    /// </summary>
    ConfigurableJoint refCollideObjJoint;
    ConfigurableJoint refExitCollideObjJoint;
    Collision refCollideObj;

    bool inLoad;

    void OnCollisionStay(Collision collideObj)
    {
        if(collideObj.gameObject.tag == "Home" && GetComponent<RCC_CarControllerV3>().canControl )
        {
            if (collideObj.gameObject.GetComponent<ConfigurableJoint>())
            {
                // Mass rises to 100 while the object is carried and returns to 5 when it is
                // released.
                collideObj.rigidbody.mass = 100;
                refCollideObjJoint = collideObj.gameObject.GetComponent<ConfigurableJoint>();
                inLoad = true;
                LimitJoints();
                refCollideObjJoint.connectedBody = transform.GetComponent<Rigidbody>();
            }
        }

        if(collideObj.gameObject.tag == "Home" && !GetComponent<RCC_CarControllerV3>().canControl)
        {
            // This frees motion and resets mass but leaves connectedBody set.
            FreeJoints();
            collideObj.rigidbody.mass = 5;
        }

    }

    void LimitJoints()
    {
        refCollideObjJoint.xMotion = ConfigurableJointMotion.Locked;
        refCollideObjJoint.yMotion = ConfigurableJointMotion.Locked;
        refCollideObjJoint.zMotion = ConfigurableJointMotion.Locked;
        refCollideObjJoint.angularXMotion = ConfigurableJointMotion.Locked;
        refCollideObjJoint.angularYMotion = ConfigurableJointMotion.Locked;
        refCollideObjJoint.angularZMotion = ConfigurableJointMotion.Locked;
    }

    void FreeJoints()
    {
        if (refCollideObjJoint)
        {
            refCollideObjJoint.xMotion = ConfigurableJointMotion.Free;
            refCollideObjJoint.yMotion = ConfigurableJointMotion.Free;
            refCollideObjJoint.zMotion = ConfigurableJointMotion.Free;
            refCollideObjJoint.angularXMotion = ConfigurableJointMotion.Free;
            refCollideObjJoint.angularYMotion = ConfigurableJointMotion.Free;
            refCollideObjJoint.angularZMotion = ConfigurableJointMotion.Free;
        }
    }

    void OnCollisionExit(Collision collideObj)
    {
        if (collideObj.gameObject.tag == "Home" && GetComponent<RCC_CarControllerV3>().canControl)
        {
            refCollideObj = collideObj;
            inLoad = false;
            StartCoroutine(Wait());
            print("Exits");
        }  
    }

    IEnumerator Wait()
    {
        // Renewed contact within these three seconds sets inLoad true and cancels the release.
        yield return new WaitForSeconds(3);

        if(!inLoad)
        {
            refCollideObj.rigidbody.mass = 5;

            if (refCollideObj.gameObject.GetComponent<ConfigurableJoint>())
            {
                refCollideObj.gameObject.GetComponent<ConfigurableJoint>().connectedBody = null;
            }

            FreeJoints();
        }
    }
}
