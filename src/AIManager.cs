/*
 * Spawns AI vehicles at spawn points while a controllable vehicle is inside this object's trigger,
 * and removes cars that stall. The trigger callbacks set spawnAI, Update sets trafficJammed from
 * the child count, and a repeating AISpawn stores a spawn-point index in randomNum before calling
 * ChooseSpawnLocation. Each spawned car is parented under this transform, and both the jam test
 * and the stall sweep in DelayCheck work from that child list. carLiveCount goes up with each
 * spawn and down with each removal.
 */
using UnityEngine;

public class AIManager : MonoBehaviour
{
    public Transform[] spawnPonits;   
    public GameObject[] AIVehicles;
    public Transform[] wayPoints;
    GameObject aiVehicle;

    public float spawnRadius;
    public float spawnDelay;

    /// <summary>
    /// This is the spawn-point index shared by AISpawn and ChooseSpawnLocation. ChooseSpawnLocation
    /// reads whatever value is stored here, so an outside caller must set it first.
    /// </summary>
    [HideInInspector]
    public int randomNum;
    [HideInInspector]
    public int carLiveCount;

    public bool spawnAI;
    bool trafficJammed;

    /// <summary>
    /// With childCollider set, AISpawn draws from startNum up to endNum - 1, so this pair limits
    /// spawning to a subset of spawnPonits.
    /// </summary>
    [HideInInspector]
    public int startNum;
    [HideInInspector]
    public int endNum;

    public bool childCollider;

    void Start ()
    {
        // The first call runs at once and then repeats every spawnDelay seconds. Spawning is
        // switched on and off by the flags checked inside AISpawn, not by cancelling this invoke.
        InvokeRepeating("AISpawn",0,spawnDelay);
        
    }

    /// <summary>
    /// This runs on each physics step while the vehicle stays inside, so spawning pauses whenever
    /// that vehicle's canControl goes false and resumes when it turns true again.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Vehicle" && other.transform.parent.GetComponent<RCC_CarControllerV3>())
        {
            if(!other.transform.parent.GetComponent<RCC_CarControllerV3>().canControl)
            {
                spawnAI = false;
            }
            else
            {
                spawnAI = true;
            }
        }
    }

    /// <summary>
    /// Leaving the trigger stops spawning. Another vehicle still inside turns spawning back on at
    /// its next stay callback.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Vehicle" && other.transform.parent.GetComponent<RCC_CarControllerV3>())
        {
            spawnAI = false;         
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Vehicle"  && other.transform.parent.GetComponent<RCC_CarControllerV3>())
        {
            spawnAI = true;
        }
    }

    void AISpawn ()
    {
        // Both gates must pass: a vehicle is in the trigger, and fewer than four cars are parented
        // here.
        if (spawnAI && !trafficJammed)
        {
            if(childCollider)
            {
                // The int overload of Random.Range excludes its upper bound, so startNum 2 and
                // endNum 4 give 2 or 3.
                randomNum = Random.Range(startNum, endNum);
                // For an endNum of 2, 4, 6 or 8 the result is capped at endNum - 1; any other
                // endNum leaves it unchanged.
                switch(endNum)
                {
                    case 2:
                        if(randomNum > 1)
                        {
                            randomNum = 1;
                        }
                        break;                  

                    case 4:
                        if (randomNum > 3)
                        {
                            randomNum = 3;
                        }
                        break;

                    case 6:
                        if (randomNum > 5)
                        {
                            randomNum = 5;
                        }
                        break;

                    case 8:
                        if (randomNum > 7)
                        {
                            randomNum = 7;
                        }
                        break;
                }             
                ChooseSpawnLocation();
            }
            else
            {
                // Without childCollider, every index from 0 to spawnPonits.Length - 1 is a
                // candidate.
                randomNum = Random.Range(0, spawnPonits.Length);
                ChooseSpawnLocation(); 
            }  
        }
    }

    public void ChooseSpawnLocation ()
    {
        Vector3 offset = new Vector3(0f, 0.8f, 0f);

        // The sphere is centred 0.8 units above the spawn point and tests all layers but ignores
        // triggers, so this object's own trigger does not block it. Any solid overlap within
        // spawnRadius skips this spawn until the next AISpawn tick.
        if (Physics.CheckSphere(spawnPonits[randomNum].position + offset, spawnRadius, ~0, QueryTriggerInteraction.Ignore))
        {          
        }
        else
        {
            // Every case does the same work with its own index. A randomNum above 7 spawns nothing
            // and leaves carLiveCount unchanged.
            switch (randomNum)
            {               
                case 0:                  
                    aiVehicle = Instantiate(AIVehicles[Random.Range(0, AIVehicles.Length)],spawnPonits[0].position, spawnPonits[0].rotation) as GameObject;
                    // Parenting makes the car count toward the child total in Update and puts it
                    // in the DelayCheck sweep.
                    aiVehicle.transform.SetParent(transform);
                    // The stall check runs at two thirds of the spawn interval, e.g. a spawnDelay
                    // of 3 gives a check after 2 seconds.
                    Invoke("DelayCheck", spawnDelay/1.5f);
                    carLiveCount++;
                    break;

                case 1:
                    aiVehicle = Instantiate(AIVehicles[Random.Range(0, AIVehicles.Length)], spawnPonits[1].position, spawnPonits[1].rotation) as GameObject;
                    aiVehicle.transform.SetParent(transform);
                    Invoke("DelayCheck", spawnDelay / 1.5f);
                    carLiveCount++;
                    break;

                case 2:
                    aiVehicle = Instantiate(AIVehicles[Random.Range(0, AIVehicles.Length)], spawnPonits[2].position, spawnPonits[2].rotation) as GameObject;
                    aiVehicle.transform.SetParent(transform);
                    Invoke("DelayCheck", spawnDelay / 1.5f);
                    carLiveCount++;
                    break;

                case 3:
                    aiVehicle = Instantiate(AIVehicles[Random.Range(0, AIVehicles.Length)], spawnPonits[3].position, spawnPonits[3].rotation) as GameObject;
                    aiVehicle.transform.SetParent(transform);
                    Invoke("DelayCheck", spawnDelay / 1.5f);
                    carLiveCount++;
                    break;

                case 4:
                    aiVehicle = Instantiate(AIVehicles[Random.Range(0, AIVehicles.Length)], spawnPonits[4].position, spawnPonits[4].rotation) as GameObject;
                    aiVehicle.transform.SetParent( transform);
                    Invoke("DelayCheck", spawnDelay / 1.5f);
                    carLiveCount++;
                    break;

                case 5:
                    aiVehicle = Instantiate(AIVehicles[Random.Range(0, AIVehicles.Length)], spawnPonits[5].position, spawnPonits[5].rotation) as GameObject;
                    aiVehicle.transform.SetParent(transform);
                    Invoke("DelayCheck", spawnDelay / 1.5f);
                    carLiveCount++;
                    break;

                case 6:
                    aiVehicle = Instantiate(AIVehicles[Random.Range(0, AIVehicles.Length)], spawnPonits[6].position, spawnPonits[6].rotation) as GameObject;
                    aiVehicle.transform.SetParent(transform);
                    Invoke("DelayCheck", spawnDelay / 1.5f);
                    carLiveCount++;
                    break;             

                case 7:
                    aiVehicle = Instantiate(AIVehicles[Random.Range(0, AIVehicles.Length)], spawnPonits[7].position, spawnPonits[7].rotation) as GameObject;
                    aiVehicle.transform.SetParent(transform);
                    Invoke("DelayCheck", spawnDelay / 1.5f);
                    carLiveCount++;
                    break;
            }           
        }
    }           

    void DelayCheck ()
    {
        // This sweeps every child, not only the car that scheduled the check, so each spawn causes
        // all live cars to be checked.
        foreach (Transform car in transform)
        {
            // Unity's Vector3 equality is approximate, so a nearly still car counts as stopped.
            // Cars flagged carHit are kept. Each child needs a Rigidbody, an RCC_AICarController
            // and an RCC_CarControllerV3.
            if (car.GetComponent<Rigidbody>().velocity == Vector3.zero && !car.GetComponent<RCC_AICarController>().carHit)
            {
                if(car.GetComponent<RCC_CarControllerV3>().canControl)
                {
                    // Destroy takes effect at the end of the frame, so the child count seen by
                    // Update drops after that.
                    Destroy(car.gameObject);
                    carLiveCount--;
                }
            }
        }            
    }

    void Update ()
    {
        // Four or more children block spawning until cars are destroyed.
        if (transform.childCount >= 4)
        {
            trafficJammed = true;
        }
        else
        {
            trafficJammed = false;
        }   
    }
}
