/*
 * Turns the vehicle's rear wheel steering on or off from a UI toggle. With straight direction on,
 * it removes RearWheelControl from every child of wcParent. Otherwise it adds RearWheelControl to
 * the children from index 6 on. Either way it then plays a toggle sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalleroThreeWheel : MonoBehaviour
{
    public Toggle toggleSteering;
    public bool wheelFullRotation;
    public Transform wcParent;
    void Start()
    {
        wheelFullRotation = true;
    }

    public void OnValueChanged(bool directionStraight)
    {
        if (directionStraight == true)
        {
            foreach (Transform child in wcParent)
            {
                if (child.GetComponent<RearWheelControl>())
                {
                    Destroy(child.GetComponent<RearWheelControl>());
                }
            }
        }
        else
        {
            // Children 0 to 5 never get RearWheelControl; with 8 children, only indices 6 and 7
            // get one.
            for (int i = 6; i < wcParent.childCount; i++)
            {
                wcParent.GetChild(i).gameObject.AddComponent<RearWheelControl>();
            }
        }

        var audioSource = GetComponents<AudioSource>();
        // Needs at least four AudioSource components on this object; the fourth one is used.
        var toggleSound = audioSource[3];
        toggleSound.Play();
    }

    void Update()
    {
        
    }
}
