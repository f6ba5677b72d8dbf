using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Monetization;
using Facebook.Unity;

/// <summary>
/// Has no behaviour of its own, because Start and Update are both empty.
/// </summary>
public class NextAdButton : MonoBehaviour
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
