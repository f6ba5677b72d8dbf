using UnityEngine;

public class TargetIndicator : MonoBehaviour
{
    public Transform target;					//	the target we want to point two
    public Transform iconLocation;				//	where we want to place the icon
    public float minimumDistance = 30.0f;		//	the limits of where the icon can be placed
    // Use this for initialization
    void Start()
    {

    }

    // This is where most of the magic happens
    void FixedUpdate()
    {
        // Keeps the icon at most minimumDistance from the target, on the line toward this object.
        float distance = Vector3.Distance(transform.position, target.position);		            // getting the distance between us and the target
        // For example, 100 units away with a limit of 30, the icon sits 30 units from the target
        // on this object's side.
        if (distance > minimumDistance)											                // if the distance is more than the minimum distance
            iconLocation.position = (transform.position - target.position).normalized * minimumDistance + target.position;	// we want to place the icon at our minimumDistance;
        else
            iconLocation.position = transform.position;																	    // otherwise place it at our own position

        // Move and rotatter the icon however we want. This part could be modified in a ton of ways,
        // As it is, it will just match the targets rotation. You could also make it
        // spin, bounce, or do pretty much whatever you would want an icon to do in an MMORPG
        iconLocation.rotation = target.rotation;
        // Height is always forced to 25, whatever the heights of this object and the target.
        iconLocation.position = new Vector3(iconLocation.position.x, 25f, iconLocation.position.z);
    }
}
