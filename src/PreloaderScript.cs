/*
 * Shows a loading screen while the main scene loads asynchronously: Start resets the bar and
 * begins the load, and Update animates the percentage and the trailing dots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PreloaderScript : MonoBehaviour
{

    [SerializeField]
    Text loadingText;

    [SerializeField]
    TaskProgressBar ProgressBar;

    [SerializeField]
    Text ProgressText;

    int dotCount = 0;

    float dotTimer = 0.5f; //second

    int currentValue = 0;
    float secondCounter = 0;

    void Start()
    {
        // set progressbar
        ProgressBar.SetCapacity(100);
        ProgressBar.SetValue(currentValue);


        // START LOAD Main Scene
        SceneManager.LoadSceneAsync("main");

    }

    private void Update()
    {

        // UPDATE PERCENTAGE each second
        secondCounter += Time.deltaTime;

        if (secondCounter > 1)
        {
            // Adds a random 0 to 30 each second, unrelated to the load's real progress; the cap at
            // 99 keeps the bar short of full until the scene switches.
            currentValue += (int)(Random.value * 30);
            currentValue = Mathf.Min(currentValue, 99);

            ProgressBar.SetValue(currentValue);
            ProgressText.text = "%" + currentValue;


            secondCounter = 0;
        }


        // DOT animation
        dotTimer -= Time.deltaTime;

        if (dotTimer < 0)
        {
            // After three dots, the last three characters are cut and one dot is appended, so a
            // text ending in three dots goes back to one.
            if (dotCount == 3)
            {
                dotCount = 0;
                // remove three dot
                loadingText.text = loadingText.text.Remove(loadingText.text.Length - 3);
            }

            loadingText.text += ".";
            dotCount++;

            dotTimer = 0.5f;
        }

    }
}
