/*
 * While anything stays inside, it enables the parent's BarryGateController and makes the parent's
 * BoxCollider a trigger, which opens the gate. On exit it makes that collider solid again, but
 * only once the parent's second child reports crossed.
 */
using UnityEngine.UI;
using UnityEngine;

public class AllowEntery : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {   
        
    }

    void OnTriggerStay(Collider col)
    {
        transform.parent.GetComponent<BarryGateController>().enabled = true;
        transform.parent.GetComponent<BoxCollider>().isTrigger = true;
    }

    void OnTriggerExit(Collider col)
    {
      
        if (transform.parent.GetChild(1).GetComponent<StopExist>().crossed)
        {
         transform.parent.GetComponent<BoxCollider>().isTrigger = false;   
        }
        
    }
}
