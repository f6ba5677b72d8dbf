/*
 * On Awake, shows the saved star rating of a level button. It reads the PlayerPrefs int keyed by
 * this object's name and sets the second child's Image to LevelMenu's one, two or three star
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarRatingLabour : MonoBehaviour
{
    private void Awake()
    {
        // ParkingManager saves ratings under the scene name, so this object's name must match it;
        // 0 or any other value leaves the sprite unchanged.
        if (PlayerPrefs.GetInt(transform.name) == 1)
            transform.GetChild(1).GetComponent<Image>().sprite = GetComponentInParent<LevelMenu>().star01;
        else if (PlayerPrefs.GetInt(transform.name) == 2)
            transform.GetChild(1).GetComponent<Image>().sprite = GetComponentInParent<LevelMenu>().star02;
        else if (PlayerPrefs.GetInt(transform.name) == 3)
            transform.GetChild(1).GetComponent<Image>().sprite = GetComponentInParent<LevelMenu>().star03;
        else
        {
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
