/*
 * Removes its object once about five seconds of frame time have passed.
 */
using UnityEngine;
using UnityEngine.UI;


public class OfflineNotifier : MonoBehaviour
{
    private float countdownSeconds = 5;

    void Update()
    {        
        countdownSeconds -= Time.deltaTime;
        if (countdownSeconds < 0)
        {
            Destroy(this.gameObject);
        }
    }
}
