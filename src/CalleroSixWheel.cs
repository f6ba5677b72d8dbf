using UnityEngine;

/// <summary>
/// Has no behaviour; it only marks a vehicle by its presence.
/// </summary>
public class CalleroSixWheel : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
