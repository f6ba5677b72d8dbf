/*
 * Marks a spot on a route for AI traffic. When a Vehicle-tagged collider whose parent has an
 * RCC_CarControllerV3 enters, stays in or leaves this trigger, it writes a spawn window into the
 * shared AIManager and switches its spawnAI flag. Entry sets spawnAI after a one-second delay, a
 * stay sets it at once while the car can be controlled, and exit clears it.
 */
using UnityEngine.UI;
using UnityEngine;

public class AITrigger : MonoBehaviour
{

    AIManager aiManager;
    // Start is called before the first frame update
    void Start()
    {
        aiManager = FindObjectOfType<AIManager>();
    }

    private void OnTriggerEnter(Collider col) {
        if (col.tag == "Vehicle")
        {
            if (col.transform.parent.GetComponent<RCC_CarControllerV3>())
            {     
                // The window is derived from this object's order among its siblings: a trigger at
                // sibling index 3 sets startNum 3 and endNum 5.
                aiManager.startNum = transform.GetSiblingIndex();
                aiManager.endNum = transform.GetSiblingIndex() + 2;

                Invoke ("DelayCall", 1f);
            }
          
        }
    }

    void DelayCall()
    {
        aiManager.spawnAI = true;
    }

    private void OnTriggerStay(Collider other) {
        if (other.tag == "Vehicle")
        {
            if (other.transform.parent.GetComponent<RCC_CarControllerV3>())
            {
                if (other.transform.parent.GetComponent<RCC_CarControllerV3>().canControl)
                {
                    aiManager.startNum = transform.GetSiblingIndex();
                    aiManager.endNum = transform.GetSiblingIndex() + 2;
                    aiManager.spawnAI = true;
                }
            }
        
        }
        
    }

    void OnTriggerExit(Collider other) {
        if (other.tag == "Vehicle")
        {
            if (other.transform.parent.GetComponent<RCC_CarControllerV3>())
            {     
                aiManager.spawnAI = false;
            }
        
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
