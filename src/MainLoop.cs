/*
 * Sets screen-sleep, frame-rate and quality options at start, then calls ScoreManager.OnSecond
 * whenever accumulated frame time passes GameSettings.pointUpdateInterval. Holding T saves a
 * screenshot on every frame.
 */
using UnityEngine;

public class MainLoop : MonoBehaviour
{
    private float secondCounter = 0;

    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;
        QualitySettings.antiAliasing = 0;
    }

    // Update is called once per frame
    void Update()
    {
        secondCounter += Time.deltaTime;
        if (secondCounter > GameSettings.pointUpdateInterval)
        {
            // The modulo keeps the overshoot, so an interval of 1 with a counter of 1.3 leaves
            // 0.3; only one tick fires per frame, even after a long frame.
            secondCounter %= GameSettings.pointUpdateInterval;
            OnSecond();
        }
        if (Input.GetKey("t"))
        {
            ScreenCapture.CaptureScreenshot(UnityEngine.Random.Range(1, 190000000) + "_ss.png");
        }
    }

    void OnSecond()
    {
        ManagerHelper.ScoreManager.OnSecond();
    }
}
