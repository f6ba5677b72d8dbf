/*
 * Shows a randomly chosen sprite from screens on this object's Image at start. Random.Range
 * excludes Length, so the index is always in range when the array is not empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoBgLoading : MonoBehaviour
{
    public Sprite[] screens;

    void Awake()
    {

    }

    void Start()
    {
        int myIndex = Random.Range(0, screens.Length);
        transform.GetComponent<Image>().sprite = screens[myIndex];

    }

    // Update is called once per frame
    void Update()
    {

    }
}
