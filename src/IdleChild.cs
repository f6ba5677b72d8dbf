using UnityEngine;

/// <summary>
/// Keeps a fixed world rotation whatever the parent does afterwards.
/// </summary>
public class IdleChild : MonoBehaviour
{
    Quaternion rotation;
    // Start is called before the first frame update
    void Awake()
    {
        // The parent's rotation is read only once, in Awake.
        rotation = Quaternion.Euler(-90, 0, transform.parent.eulerAngles.z);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Set in LateUpdate so it overrides any rotation applied earlier in the frame.
        transform.rotation = rotation;
    }
}
