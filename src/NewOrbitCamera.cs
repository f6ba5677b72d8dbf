/*
 * Orbits the camera around a target with touch input, but only while IgnoreUI reports a pointer
 * held down. Two fingers pinch to zoom and one moving finger turns yaw and pitch. Each LateUpdate
 * then eases the rotation and distance toward those goals and places the camera behind the target.
 */
using UnityEngine;

public class NewOrbitCamera : MonoBehaviour
{



    public Transform target;
    public Vector3 targetOffset;
    public float distance = 5.0f;
    public float minDistance = 0.6f;
    public float maxDistance = 20f;
    public float xSpeed = 5f;
    public float ySpeed = 5f;
    public int yMinLimit = -80;
    public int yMaxLimit = 80;
    public float zoomRate = 10f;
    public float panSpeed = 0.3f;
    public float zoomDampening = 5.0f;

    private float x = 0.0f;
    private float y = 0.0f;

    private float xDeg = 0.0f;
    private float yDeg = 30.0f;
    private float currentDistance;
    private float desiredDistance;
    private Quaternion currentRotation;
    private Quaternion desiredRotation;
    private Quaternion rotation;
    private Vector3 position;


    private Vector3 FirstPosition;
    private Vector3 SecondPosition;
    private Vector3 delta;

     private Vector3 lastOffset;
     private Vector3 lastOffsettemp;

    IgnoreUI ingnoreUI;


    void Start()
    {
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;
        currentDistance = distance;
        desiredDistance = distance;

        ingnoreUI = FindObjectOfType<IgnoreUI>();
    }

    void LateUpdate()
    {

        if (ingnoreUI.notUI)
        {

            if (Input.touchCount == 2) {
			
        Touch touchZero = Input.GetTouch(0);
        Touch touchOne = Input.GetTouch(1);

        Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
        Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

        float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
        float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

        // This is positive when the fingers move closer, so pinching in raises desiredDistance and
        // moves the camera out.
        float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
			
		// The step grows with the current distance: at distance 10, a 20-pixel pinch at 60 fps
		// with zoomRate 10 adds 20 * (1/60) * 10 * 0.0025 * 10, about 0.083.
		desiredDistance += deltaMagnitudeDiff * Time.deltaTime * zoomRate*0.0025f*Mathf.Abs(desiredDistance);
		
			
		}

		if (Input.touchCount == 1)
		{ 
			if (Input.GetTouch(0).phase == TouchPhase.Moved) {

                Vector2 turnValue = Input.GetTouch (0).deltaPosition;
				
                   
                        

                        // 0.002 scales pixels to degrees, so a 100-pixel horizontal drag at xSpeed
                        // 5 turns yaw by 1 degree.
                        xDeg += turnValue.x * xSpeed*0.002f;
                        yDeg -= turnValue.y * ySpeed*0.002f;

                        yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);
                    }

         }

        desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
        currentRotation = transform.rotation;

        // At 60 fps with zoomDampening 5, each frame closes about 0.083 of the remaining gap, so
        // the turn eases out rather than snapping.
        rotation = Quaternion.Lerp(currentRotation, desiredRotation, Time.deltaTime * zoomDampening);
        transform.rotation = rotation;

        desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
        currentDistance = Mathf.Lerp(currentDistance, desiredDistance, Time.deltaTime * zoomDampening);

        // Sets the camera back along the eased rotation's forward, so it keeps facing the target.
        position = target.position - (rotation * Vector3.forward * currentDistance);
            
        transform.position = position;

        }

    }

    /// <summary>
    /// Removes one full turn from angles past ±360 before clamping, so 370 becomes 10.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }


}
