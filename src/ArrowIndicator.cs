/*
 * On start, attaches a TargetIndicator to the parent object, spawns the PackIndicator prefab from
 * Resources under that parent, and aims the indicator from that icon at ParkingManager's target
 * camera.
 */
using UnityEngine;

public class ArrowIndicator : MonoBehaviour
{
    private GameObject icon;
    private ParkingManager parkingManager;

    private void Awake()
    {
        
    }

    void Start()
    {
        parkingManager = FindObjectOfType<ParkingManager>();
        transform.parent.gameObject.AddComponent<TargetIndicator>();
        icon = Instantiate(Resources.Load("PackIndicator")) as GameObject;
        icon.transform.SetParent(transform.parent.transform);
        transform.parent.GetComponent<TargetIndicator>().iconLocation = icon.transform;
        // ParkingManager.Awake creates targetCamera, and Awake runs before Start, so it is already
        // set here.
        transform.parent.GetComponent<TargetIndicator>().target = parkingManager.targetCamera.transform;
    }
}
