/*
 * Drives a barrier gate from this object's BoxCollider. Each frame, a trigger collider sets the
 * gate Animator's Open bool and VehicleManager.gateOpened to true, and a solid one sets both to
 * false. Any stay switches the collider to trigger mode, so the gate closes only when another
 * script clears isTrigger.
 */
using UnityEngine.UI;
using UnityEngine;

public class BarryGateController : MonoBehaviour
{

    public GameObject barryGate;
    // Start is called before the first frame update

    VehicleManager vehicleManager;
    void Start()
    {
        vehicleManager = FindObjectOfType<VehicleManager>();
    }

    void OnTriggerStay(Collider other) {
        GetComponent<BoxCollider>().isTrigger = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (GetComponent<BoxCollider>().isTrigger)
        {
            barryGate.GetComponent<Animator>().SetBool("Open", true);
            vehicleManager.gateOpened = true;
        } else
        {
            barryGate.GetComponent<Animator>().SetBool("Open", false);
            vehicleManager.gateOpened = false;   
        }
    }
}
