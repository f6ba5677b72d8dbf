// Stand-in for the car controller asset (RCC): only the members the game's scripts call. No
// driving simulation; speed follows the car's Rigidbody velocity.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
    public bool engineRunning;
    public float brakeInput;
    public float gasInput;
    public float handbrakeInput;
    public float steerInput;

    /// <summary>Speed in km/h.</summary>
    public float speed
    {
        get
        {
            var body = GetComponent<Rigidbody>();
            return body ? body.velocity.magnitude * 3.6f : 0f;
        }
    }

    /// <summary>Hands a hit to the scene's ParkingManager while it is ready for one.</summary>
    public void OnCollisionEnter(Collision collision)
    {
        var parkingManager = FindObjectOfType<ParkingManager>();
        if (parkingManager && parkingManager.readyForHit)
        {
            parkingManager.readyForHit = false;
            parkingManager.GetCollision(collision);
        }
    }
}

public class RCC_Settings : ScriptableObject
{
    public enum ControllerType { Keyboard, Mobile }

    static RCC_Settings instance;

    static RCC_Settings()
    {
        Host.Resetting += () => instance = null;
    }

    public static RCC_Settings Instance => instance ? instance : instance = new RCC_Settings();

    public bool useSteeringWheelForSteering;
    public bool useAccelerometerForSteering;
    public ControllerType controllerType;
}

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
    public float TPSDistance = 6f;
    public float TPSHeight = 2f;

    public void SetPlayerCar(GameObject player)
    {
        playerCar = player.transform;
    }
}

/// <summary>The car's own camera distance and height, handed to the scene's RCC_Camera.</summary>
public class RCC_CameraConfig : MonoBehaviour
{
    public float distance = 6f;
    public float height = 2f;

    public void SetCameraSettings()
    {
        var camera = FindObjectOfType<RCC_Camera>();
        if (!camera) return;
        camera.TPSDistance = distance;
        camera.TPSHeight = height;
    }
}

public class RCC_AICarController : MonoBehaviour
{
    public bool carHit;

    void OnCollisionEnter(Collision collision)
    {
        carHit = true;
    }
}

public class RCC_UISteeringWheelController : MonoBehaviour
{
    public float steeringWheelMaximumsteerAngle = 270f;
}
