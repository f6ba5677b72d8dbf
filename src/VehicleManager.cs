/*
 * Hands control from the current vehicle to the next one in ParkingManager's vehicles array, by
 * button or by the V key. No switch happens while gateOpened is true. If the current vehicle's
 * speed is 0.1 or more, a stop notice shows for 1.2 seconds instead. Otherwise the vehicle is
 * braked and shut down, its slider entry is hidden, and carInt advances, wrapping to 0. Half a
 * second later, StartVehicle gives the camera, the shadow target and the controls to the new
 * vehicle.
 */
using UnityEngine;
using UnityEngine.UI;
using taecg.tools.mobileFastShadow;

public class VehicleManager : MonoBehaviour //This script switches between the vehicles of a scene
{
    private MobileFastShadow followTargetObject;
    /// <summary>
    /// Kept apart from ParkingManager's own vehicle index; it starts at 0 and wraps back to 0 past
    /// the last vehicle.
    /// </summary>
    private int carInt;
    /// <summary>
    /// Needs one child per vehicle, in the same order as ParkingManager.vehicles, because carInt
    /// indexes both.
    /// </summary>
    public Transform parentSlider;
    private ParkingManager parkManager;
    public bool gateOpened;
    public GameObject stopNotify;

    void Start()
    {
        followTargetObject = FindObjectOfType<MobileFastShadow>();
        parkManager = FindObjectOfType<ParkingManager>();
    }
    public void SwitchVehicleButton()
    {
        if(gateOpened == false)
        {
            if (parkManager.vehicles[carInt].GetComponent<RCC_CarControllerV3>().speed < 0.1)
            {
                parkManager.vehicles[carInt].GetComponent<RCC_CarControllerV3>().brakeInput = 1f;
                parkManager.vehicles[carInt].GetComponent<RCC_CarControllerV3>().canControl = false;
                parkManager.vehicles[carInt].GetComponent<RCC_CarControllerV3>().engineRunning = false;
                parkManager.vehicles[carInt].GetComponent<RCC_CarControllerV3>().gasInput = 0;

                parkManager.engineStop.Play();
                parentSlider.GetChild(carInt).transform.gameObject.SetActive(false);
                SwitchVehicle();
            }
            else
            {
                stopNotify.SetActive(true);
                Invoke("HideAnimationUI", 1.2f);
            }
            
        }
        


    }


    private void HideAnimationUI()
    {
        stopNotify.SetActive(false);
    }

    private void SwitchVehicle()
    {
        carInt++;
        // With 3 vehicles, carInt 2 becomes 3, fails this test and is reset to 0.
        if (parkManager.vehicles.Length > carInt)
        {
            parentSlider.GetChild(carInt).transform.gameObject.SetActive(true);
            parkManager.targetCamera.transform.SetParent(parkManager.vehicles[carInt].transform, false);
            Invoke("StartVehicle", 0.5f);
        } 
        else
        {
            carInt = 0;
            parentSlider.GetChild(carInt).transform.gameObject.SetActive(true);
            parkManager.targetCamera.transform.SetParent(parkManager.vehicles[carInt].transform, false);
            Invoke("StartVehicle", 0.5f);
        }
    }
    private void StartVehicle()
    {
        parkManager.vehicles[carInt].GetComponent<RCC_CarControllerV3>().enabled = true;
        parkManager.cameraObj.GetComponent<RCC_Camera>().SetPlayerCar(parkManager.vehicles[carInt].gameObject);
        parkManager.cameraObj.GetComponent<RCC_Camera>().playerCar = parkManager.vehicles[carInt].transform;
        parkManager.vehicles[carInt].GetComponent<RCC_CameraConfig>().SetCameraSettings();
        Vector3 newRotation;
        // The camera offset depends on which side of x = 35 the vehicle is. At x 20 the camera
        // sits 3 to the right, at x 50 it sits 2 to the left, and in both cases 3 up.
        if (parkManager.vehicles[carInt].transform.position.x < 35)
        {
            newRotation = parkManager.vehicles[carInt].transform.position + new Vector3(3, 3, 0);
        }
        else
        {
            newRotation = parkManager.vehicles[carInt].transform.position + new Vector3(-2, 3, 0);
        }

        parkManager.cameraObj.GetComponent<RCC_Camera>().transform.position = newRotation;

        followTargetObject.FollowTarget = parkManager.vehicles[carInt].transform.gameObject;
        parkManager.vehicles[carInt].GetComponent<RCC_CarControllerV3>().canControl = true;
        parkManager.vehicles[carInt].GetComponent<RCC_CarControllerV3>().engineRunning = true;
    }

    private void Update()
    {
        // GetKeyDown fires once per press, so holding the key switches only once.
        if (Input.GetKeyDown("v"))
        {
            SwitchVehicleButton();
        }

    }

}
