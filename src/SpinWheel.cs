/*
 * Spins a prize wheel and pays out the result. SpinNow picks a number of full turns and a segment,
 * hides the first child of parent, and starts a coroutine. The coroutine rotates the wheel along a
 * randomly chosen animation curve, then snaps it to the end angle. The value stored in prize for
 * the chosen segment decides which result panel under parent is shown, and whether coins are added
 * to StoreTotalValue or ExtraLives is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SpinWheel : MonoBehaviour
{
    public List<int> prize;
    public List<AnimationCurve> animationCurves;

    bool spinning;
    float anglePerItem;
    int randomTime;
    int itemNumber;

    public Transform parent;

    void Start()
    {
        spinning = false;
        // This is integer division: 6 prizes give 60 degrees, but 7 give 51 rather than 51.43.
        anglePerItem = 360 / prize.Count;
    }

    public void SpinNow()
    {
            randomTime = Random.Range(1, 4);
            itemNumber = Random.Range(0, prize.Count);
            // Example: randomTime 2, itemNumber 3 and anglePerItem 60 give 720 + 180 = 900 degrees
            // over 10 seconds.
            float maxAngle = (360 * randomTime + (itemNumber * anglePerItem));
            StartCoroutine(SpinTheWheel(5 * randomTime, maxAngle));
        parent.GetChild(0).gameObject.SetActive(false);

    }

    IEnumerator SpinTheWheel(float time, float maxAngle)
    {
        spinning = true;

        float timer = 0.0f;
        float startAngle = transform.eulerAngles.z;
        // The angle is negated so the wheel turns clockwise; starting from 0, the 900 example ends
        // at -900. The final snap applies the full angle, matching a curve that ends at 1.
        maxAngle = startAngle - maxAngle;

        int animationCurveNumber = Random.Range(0, animationCurves.Count);

        while (timer < time)
        {
            //to calculate rotation
            float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
            transform.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);
            timer += Time.deltaTime;

            yield return 0;
        }

        transform.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);
        spinning = false;

        int currentCoins = PlayerPrefs.GetInt("StoreTotalValue");

        // A prize value with no case, such as 0, shows no panel and gives nothing. ExtraLives is
        // set rather than added to, so it replaces any stored count.
        switch (prize[itemNumber])
        {
            case 60:
                parent.GetChild(1).gameObject.SetActive(true);
                // Coins 1000
                currentCoins = PlayerPrefs.GetInt("StoreTotalValue");
                currentCoins += 1000;
                PlayerPrefs.SetInt("StoreTotalValue", currentCoins);

                break;
            case 120:
                parent.GetChild(2).gameObject.SetActive(true);
                // 2 lives						
                PlayerPrefs.SetInt("ExtraLives", 2);
                break;
            case 180:
                parent.GetChild(3).gameObject.SetActive(true);
                // coins 5000
                currentCoins = PlayerPrefs.GetInt("StoreTotalValue");
                currentCoins += 5000;
                PlayerPrefs.SetInt("StoreTotalValue", currentCoins);
                break;
            case 240:
                parent.GetChild(4).gameObject.SetActive(true);
                // 1 Live
                PlayerPrefs.SetInt("ExtraLives", 1);
                break;
            case 300:
                parent.GetChild(5).gameObject.SetActive(true);
                // coins 3000
                currentCoins = PlayerPrefs.GetInt("StoreTotalValue");
                currentCoins += 3000;
                PlayerPrefs.SetInt("StoreTotalValue", currentCoins);
                break;
            case 360:
                parent.GetChild(6).gameObject.SetActive(true);
                // no luck
                break;
        }
    }

   public void MainMenu()
    {
        SceneManager.LoadScene("LoadingScene");       
    }
}
